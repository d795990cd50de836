/*
 * Drives the top bar: back button, avatar, rank badge, level text, league icon, currency group and
 * menu button. Start waits for OnlineReady, then fills in profile data and records the two
 * rank-badge positions that later animations move between. Opening and closing the leaderboard
 * swap the bar's layout. Each swap restarts two coroutines that slide the rank badge and fade the
 * currency and menu groups over TRANSITIONS_DURATION. The back button can carry a one-shot custom
 * action that replaces the default previous-screen navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Anjin.UI;
using System.Collections;
using BridaFen.Anjin.Utilities;
using UnityEngine.UI;
using LCDSDK;

public class TopBarController : DisposableSingleton<TopBarController> {

	public GameObject backButton;
	public Image backButtonImg;
	public GameObject menuButton;
	public GameObject userAvatar;
	public Image userAvatarImage;
	public GameObject userRank;
	public Transform userAvatarRightTransform;
	public Transform userRankRightTransform;
	public CanvasGroup menuButtonCanvasGroup;

	public Text userLevelText;
	public Image userLeagueIcon;

	public Text userArenaPlaceText;

	public GameObject currencyButtonGroup;

	/// <summary>
	/// Shared by the rank-badge slide and the currency and menu fade, so the two animations finish
	/// together.
	/// </summary>
	const float TRANSITIONS_DURATION = 0.5f;

	/// <summary>
	/// Captured at the end of Start; the slide lerps between this position and targetURankPosition.
	/// </summary>
	private Vector2 originalUserRankPos;
	private Vector2 targetURankPosition;

	/// <summary>
	/// Handles kept so a new open or close can stop a running animation before starting its own,
	/// which stops two coroutines writing the same position or alpha.
	/// </summary>
	private Coroutine MoveURankToScreenBorderCR, FadeInOutCurrencyAndMenuButtonCR;

	public enum LeaderboardSections{
		UserRank,
		Rewards
	}

	/// <summary>
	/// One-shot back action, cleared when BackButtonHandler runs it or when HideBackButton is
	/// called.
	/// </summary>
	private OnClickDelegate onBackButtonTapCustomAction;


	/// <summary>
	/// Runs as a coroutine so it can wait until initialization reaches OnlineReady before reading
	/// the avatar, league and profile.
	/// </summary>
	IEnumerator Start(){

		backButton.SetActive(false);

		// Polls once per frame; State is compared with < as an ordered enum, so any state at or
		// past OnlineReady ends the wait.
		while(Singleton<InitializationManager>.instance.CurrentState < InitializationManager.State.OnlineReady){
			yield return null;
		}

		Singleton<AssetInstantiatorHelper>.instance.ConfigureUserPicture(userAvatarImage, true);
		ArenaLeaguesDM currentArenaLeague = Singleton<ArenaLeagueLevelsManager>.instance.GetPlayerCurrentArenaLeague();

		if (currentArenaLeague!= null)
		{
			// The league texture loads asynchronously through a proxy; the sprite spans the whole
			// texture with a bottom-left pivot.
			Texture2DProxy tp = userLeagueIcon.gameObject.AddComponent<Texture2DProxy>();
			yield return StartCoroutine( tp.ChangeAssetCoroutine(currentArenaLeague.assetPath, currentArenaLeague.bundleId) );
			userLeagueIcon.sprite = Sprite.Create(tp.texture, new Rect(0, 0,tp.texture.width,tp.texture.height), Vector2.zero);
		}

		userLevelText.text = Singleton<UserProfileManager>.instance.userProfile.basicUserData.level.ToString();

		int place = Singleton<UserProfileManager>.instance.userProfile.basicUserData.currentRank;
		SetUserRankingPlace( place );

		originalUserRankPos = userRank.transform.localPosition;
		// The slide target keeps the badge's y and takes only the x of the right-edge marker.
		targetURankPosition = new Vector2(userRankRightTransform.localPosition.x, originalUserRankPos.y);
	}

	public void ShowBackButton( bool hideAvatarButton = true ){

		backButton.SetActive(true);
		// Full opacity is restored only when the image was faded almost out (alpha at most 0.1);
		// any higher alpha is kept.
		if(backButtonImg.color.a <= 0.1f){
			backButtonImg.color = new Color(
				backButtonImg.color.r,
				backButtonImg.color.g,
				backButtonImg.color.b,
				1);
		}

		if(hideAvatarButton){
			userAvatar.SetActive(false);
		}
	}

	public void ShowBackButton(OnClickDelegate onBackButtonTapCustomAction, bool hideAvatarButton = true){
		this.onBackButtonTapCustomAction = onBackButtonTapCustomAction;

		ShowBackButton(hideAvatarButton);
	}

	public void HideBackButton(bool showAvatarButton = true){

		if(onBackButtonTapCustomAction != null){
			onBackButtonTapCustomAction = null;
		}

		backButton.SetActive(false);
		userAvatar.SetActive(showAvatarButton);
	}

	public void ShowUserRankButton( bool force = false ){
		// Outside the world map scene the badge stays hidden unless force is true.
		if( SceneTransitionManager.currentSceneModel.scene == SceneRegistry.WorldMapScene || force){
			userRank.SetActive(true);
		}
	}

	public void HideUserRankButton(){
		userRank.SetActive(false);
	}

	public void OpenLeaderboard(){
		OpenLeaderboardOnSection(LeaderboardSections.UserRank);
	}

	public void OpenLeaderboardOnSection(LeaderboardSections lCustomSection = LeaderboardSections.UserRank){
		// Only acts while the screen is idle or the leaderboard is already expanded; any other tap
		// is ignored with no sound.
		if(!DisposableSingleton<WorldMapUIManager>.instance.ScreenIdle() && !DisposableSingleton<WorldMapUIManager>.instance.IsLeaderboardExpanded()) return;

		// From closed, the layout swaps: the badge slides right, currency and menu fade out, the
		// back button shows, mailbox and sidebar hide, the background blurs, and then the chosen
		// section opens.
		if(DisposableSingleton<WorldMapUIManager>.instance.IsLeaderboardClosed()){

			if(MoveURankToScreenBorderCR != null) StopCoroutine(MoveURankToScreenBorderCR);
			if(FadeInOutCurrencyAndMenuButtonCR != null) StopCoroutine(FadeInOutCurrencyAndMenuButtonCR);

			MoveURankToScreenBorderCR = StartCoroutine(MoveURankToScreenBorder(false));
			FadeInOutCurrencyAndMenuButtonCR = StartCoroutine(FadeInOutCurrencyAndMenuButton(false));

			bool keepAvatarButton = true;
			ShowBackButton(keepAvatarButton);
			DisposableSingleton<WorldMapUIManager>.instance.ShowMailboxElement(false);
			DisposableSingleton<WorldMapUIManager>.instance.ShowSidebarButtonsElements(false);

			DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();

			if(lCustomSection == LeaderboardSections.UserRank){
				DisposableSingleton<WorldMapUIManager>.instance.OpenLeaderboard();
			} else if (lCustomSection == LeaderboardSections.Rewards){
				DisposableSingleton<WorldMapUIManager>.instance.OpenRewardsLeaderboard();
			}
		}else if(DisposableSingleton<WorldMapUIManager>.instance.IsLeaderboardExpanded()){

			// From expanded, only the view switches to the user-rank section. If the leaderboard
			// is neither closed nor expanded, only the sound plays.
			DisposableSingleton<WorldMapUIManager>.instance.OpenUserRankLeaderboard();
		}

		Singleton<AudioFactory>.instance.PlaySfx( "SND2124" );
	}

	/// <summary>
	/// Returns true when an expanded leaderboard was closed and the reverse animations started, and
	/// false when there was nothing to close.
	/// </summary>
	public bool CloseLeaderboardEffect(){

		if(DisposableSingleton<WorldMapUIManager>.instance.IsLeaderboardExpanded()){
			DisposableSingleton<WorldMapUIManager>.instance.ShowMailboxElement(true);
			DisposableSingleton<WorldMapUIManager>.instance.ShowSidebarButtonsElements(true);
			DisposableSingleton<WorldMapUIManager>.instance.HideBlurBackground();

			HideBackButton(true);

			if(MoveURankToScreenBorderCR != null) StopCoroutine(MoveURankToScreenBorderCR);
			if(FadeInOutCurrencyAndMenuButtonCR != null) StopCoroutine(FadeInOutCurrencyAndMenuButtonCR);

			MoveURankToScreenBorderCR = StartCoroutine(MoveURankToScreenBorder(true));
			FadeInOutCurrencyAndMenuButtonCR = StartCoroutine(FadeInOutCurrencyAndMenuButton(true));
			return true;
		}
		return false;
	}

	IEnumerator FadeInOutCurrencyAndMenuButton( bool fadeIn ){
		float currentTime = 0f;
		// Both groups start from the currency group's current alpha, so an interrupted fade
		// continues from its level rather than snapping.
		float initValue = DisposableSingleton<CurrencyButtonGroupController>.instance.canvasGroup.alpha;
		float finalValue = fadeIn ? 1f : 0f;

		// Time is added before the lerp, so the last pass has t above 1; Mathf.Lerp clamps it, so
		// the final alpha is exactly 0 or 1.
		while (currentTime <= TRANSITIONS_DURATION) {

			currentTime += Time.deltaTime;

			// In LCD sandbox mode the menu button's alpha and active state are left alone.
			if(!AppConfig.LCDSandbox){
				menuButtonCanvasGroup.alpha = Mathf.Lerp(initValue, finalValue, currentTime / TRANSITIONS_DURATION);
			}
			DisposableSingleton<CurrencyButtonGroupController>.instance.canvasGroup.alpha = Mathf.Lerp(initValue, finalValue, currentTime / TRANSITIONS_DURATION);

			yield return null;
		}

		if(!AppConfig.LCDSandbox){
			// Active state follows fadeIn only when the loop ends; an inactive object also gets no
			// input.
			menuButtonCanvasGroup.gameObject.SetActive(fadeIn);
		}
		DisposableSingleton<CurrencyButtonGroupController>.instance.canvasGroup.gameObject.SetActive(fadeIn);

		yield return null;
	}

	IEnumerator MoveURankToScreenBorder( bool toLeft ){
		float currentTime = 0f;

		Vector2 currentURankPosition = userRank.transform.localPosition;
		// toLeft=true returns the badge to its recorded start; false sends it to the right-edge x.
		Vector2 targetPosition = toLeft ? originalUserRankPos : targetURankPosition;

		while (currentTime <= TRANSITIONS_DURATION) {

			currentTime += Time.deltaTime;
			userRank.transform.localPosition = Vector2.Lerp(currentURankPosition, targetPosition , currentTime / TRANSITIONS_DURATION);

			yield return null;
		}

		yield return null;
	}

	public void BackButtonHandler(){

		// The custom action runs once and is then cleared, so the next back tap falls through to
		// previous-screen navigation.
		if(onBackButtonTapCustomAction != null){
			onBackButtonTapCustomAction();
			onBackButtonTapCustomAction = null;
			return;
		}
		DisposableSingleton<WorldMapUIManager>.instance.PreviousButtonOnClick();
	}

	public void HideUp(){
		StartCoroutine( HideUpCoroutine() );
	}


	IEnumerator HideUpCoroutine(){

		float transitionDuration = 0.5f;
		float currentTime = 0f;

		Vector3 currentPosition = transform.localPosition;
		// Offsets all three axes by 100; from (0,0,0) the target is (-100,-100,-100).
		// ShowUpCoroutine applies the mirror offset of +100.
		Vector3 targetPosition = transform.localPosition - Vector3.one*100;

		while(currentTime <= transitionDuration){

			transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, currentTime/transitionDuration);

			yield return null;
			currentTime += Time.deltaTime;
		}
	}

	IEnumerator ShowUpCoroutine(){

		float transitionDuration = 0.5f;
		float currentTime = 0f;

		Vector3 currentPosition = transform.localPosition;
		Vector3 targetPosition = transform.localPosition + Vector3.one*100;

		while(currentTime <= transitionDuration){

			transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, currentTime/transitionDuration);

			yield return null;
			currentTime += Time.deltaTime;
		}
	}

	public void SetUserRankingPlace(int place)
	{
		// A rank of 0 shows "---"; any other value prints as is, so 12 shows "12".
		var text = place == 0 ? "---" : place.ToString();
		userArenaPlaceText.text = text;
	}
}
