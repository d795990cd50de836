/*
 * Drives a one-shot power button. Configure hides the button when the id is null or has no entry
 * in the powers data. Otherwise it attaches a power component, configures it for the hero team,
 * and may queue a tutorial prompt. It then loads the icon texture into a sprite and starts a
 * highlight loop. OnClick fires the power once; after that, the dimmed icon and the used flag stop
 * both further clicks and the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerButtonController : MonoBehaviour {
	private const float timeToShowAnimation = 5f;
	public Image powerIcon;
	public Animator effectAnimator;

	/// <summary>
	/// Static, so it is shared by every instance. Once the tutorial prompt has been shown, OnClick
	/// no longer refuses clicks during a pause.
	/// </summary>
	private static bool tutorialFlag = false;

	private bool used;
	private MinigamePower power;

	/// <summary>
	/// A null id hides the button. An id missing from powersDM also hides the button.
	/// </summary>
	public IEnumerator Configure(string powerId) {
		if (powerId == null) {
			gameObject.SetActive (false);
			yield break;
		}

		PowerDM pdm;
		if(ClientDataModel.current.powersDM.TryGetValue(powerId, out pdm)){
			power = gameObject.AddComponent<SkillMiniGamePower> ();

			// The tutorial is queued only when there is prebattle data and its stage id equals the
			// configured tutorial stage.
			if(Singleton<MissionProgressManager>.instance.currentStagePrebattleData != null &&
				Singleton<MissionProgressManager>.instance.currentStagePrebattleData.pveStageDataId.Equals(ClientDataModel.current.generalConfigDM.powerTutorial_pveStageDataId)){
				StartCoroutine(OnPowerTutorialEvent());
			}

			if(power != null){
				yield return StartCoroutine(power.Configure(pdm, Team.HERO));
			}
		} else {
			gameObject.SetActive (false);
			yield break;
		}

		Texture2DProxy tp = powerIcon.gameObject.AddComponent<Texture2DProxy> ();
		yield return StartCoroutine (
			tp.ChangeAssetCoroutine (
				pdm.assetPath,
				pdm.bundleId)
		);

		// The sprite covers the whole loaded texture, with its pivot at the bottom-left corner.
		powerIcon.sprite = Sprite.Create (tp.texture, new Rect (0, 0, tp.texture.width, tp.texture.height), Vector2.zero);

		StartCoroutine(ShowHighlight());
		yield break;
	}

	IEnumerator OnPowerTutorialEvent(){
		Log.Debug("Waiting for power tutorial!! seconds: " + ClientDataModel.current.generalConfigDM.powerTutorialDelay);
		yield return new WaitForSeconds(ClientDataModel.current.generalConfigDM.powerTutorialDelay);
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.ENDED){
			tutorialFlag = true;
			// The tutorial's callback is OnClick, so confirming the tutorial uses the power
			// through the same checks.
			Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00034",transform.position, false, OnClick);
		}
	}

	public void OnClick(){
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED){
			return;
		}

		// A pause blocks the click unless the tutorial flag is set.
		if(Singleton<MiniGameRealTime>.instance.isInPause &&
			!tutorialFlag){
			return;
		}

		if (used) {
			return;
		}

		Singleton<AudioFactory>.instance.PlaySfx ("SND1115");
		power.Execute ();
		DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countPlayerPower ++;
		used = true;
		powerIcon.color = new Color (1f, 1f, 1f, 0.4f);
	}

	IEnumerator ShowHighlight () {
		// Every 5 seconds while the power is unused, LoopAgain is set for one frame and then
		// cleared, which retriggers the animator effect.
		while (!used) {
			yield return new WaitForSeconds(timeToShowAnimation);
			if (!used) {
				effectAnimator.SetBool ("LoopAgain", true);
				yield return null;
				effectAnimator.SetBool ("LoopAgain", false);
			}
		}
	}
}
