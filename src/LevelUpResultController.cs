/*
 * Fills a level-up panel with the user portrait, the previous and new player levels and a
 * localized hint for the new level. It then waits for the current animation to finish before
 * calling the supplied callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelUpResultController : MonoBehaviour {
	public Image userPortrait;
	public Text oldLevelLabel;
	public Text newLevelLabel;
	public Text messageLabel;
	//Animations
	public Animator animator;
	public string idleState;

	private System.Action cb;

	public void Init(System.Action _cb) {
		cb = _cb;
		AssetInstantiatorHelper.instance.ConfigureUserPicture(userPortrait, false);
        UserProfile userProfile = Singleton<UserProfileManager>.instance.userProfile;
		oldLevelLabel.text = userProfile.lastPlayerLevel.ToString();
		int playerLevel = userProfile.basicUserData.level;
		newLevelLabel.text = playerLevel.ToString();
		PlayerLevelExpRequirementDM expReq = null;
		// Linear scan: the first entry with a matching level wins, and no match leaves the message
		// empty.
		foreach (PlayerLevelExpRequirementDM item in ClientDataModel.current.playerLevelExpRequirementDM) {
			if (item.level == playerLevel) {
				expReq = item;
				break;
			}
		}
		if (expReq == null) {
			Log.Warning("No hint message found for player level {0}", playerLevel);
			messageLabel.text = string.Empty;
		} else {
			messageLabel.text = AppLocalization.instance.Get(expReq.hintMessage);
		}
        // Stored so the next level-up shows this level as the old one.
        userProfile.lastPlayerLevel = playerLevel;
        StartCoroutine(WaitForAnimation());
	}

	IEnumerator WaitForAnimation() {
		//Wait one frame for animations to start correctly
		yield return null;
		//Get the animation length for the current animator controller
		yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
		SkipAnimation();
	}

	/// <summary>
	/// Also the end of WaitForAnimation; stopping coroutines first means a manual skip cancels the
	/// pending timer before cb runs.
	/// </summary>
	public void SkipAnimation() {
		StopAllCoroutines();
		animator.CrossFade(idleState, 0);
		if (cb != null) {
			cb();
		}
	}
}
