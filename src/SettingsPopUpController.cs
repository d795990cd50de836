/*
 * Runs the settings popup. Start registers Initialize to run at the OnlineReady state, and
 * Initialize reads the model and shows the Game Center section only when it is enabled.
 * Link-account and load-account share one busy flag, so only one request runs at a time, with the
 * loading icon shown until its callback. Close plays a sound, closes the popup and then runs the
 * model's closeAction.
 */
using UnityEngine;
using System.Collections;

public class SettingsPopUpController : PopupController
{
    public GameObject gameCenterContainer;
	public GameObject loadingIconGameObject;

    protected SettingsPopUpModel model;
	private bool flagLnkLdAccount = false;

	private void Start()
	{
		Init();
		Singleton<InitializationManager>.instance.ExecuteOnState(InitializationManager.State.OnlineReady, Initialize);
	}

	private void Initialize()
	{
		model = popUpModel as SettingsPopUpModel;
        gameCenterContainer.SetActive(Singleton<GameCenterController>.instance.IsGameCenterEnabled());
	}

	public override void Close (bool fromBackButton = false)
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2606");

		// Close can run before Initialize has set the model, so the model is resolved here as
		// well.
		if(model == null)
		{
			model = popUpModel as SettingsPopUpModel;
		}

		PopupManager.ClosePopup(model);
		if(model != null && model.closeAction != null)
		{
			model.closeAction();
		}
	}

    public void OnGameCenterButtonTap()
    {
		Singleton<AudioFactory>.instance.PlaySfx("SND2603");

		EnableLoadingIcon(true);
		// The loading icon is hidden from the leaderboard call's completion callback.
		Singleton<GameCenterController>.instance.ShowLeaderboardUI(true, () => EnableLoadingIcon(false));
    }

	public void OnSupportButtonTap()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2605");

		StartCoroutine(OnSupportCoroutine());
    }

	/// <summary>
	/// Opens the support page after a 0.75 second delay.
	/// </summary>
	private IEnumerator OnSupportCoroutine()
	{
		yield return new WaitForSeconds(0.75f);
		
		SupportUtility.GoToSupportUrl();
	}

	public void OnLinkAccountButton()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2605");

		// The shared flag drops taps while a link or load request is pending; the tap sound still
		// plays.
		if(flagLnkLdAccount) return;
		flagLnkLdAccount = true;

		EnableLoadingIcon(true);

		Singleton<LCDController>.instance.LinkAccount((AsyncResult<string> asyncResult) => 
		{
		    if (asyncResult.error)
		    {
		        Log.Error("Link Account Error: " + asyncResult.value);
				PopupManager.ShowPopup(PopupModelBuilder.Ok(Singleton<AppLocalization>.instance.Get("settings_linkaccount_title"), 
                		Singleton<AppLocalization>.instance.Get("popup_loadaccount_loaderror"), PopupSceneRegistry.InfoTestPopup));
		    } 
			// The flag and icon are reset on success and on error, so the buttons work again after
			// any result.
			flagLnkLdAccount = false;
			EnableLoadingIcon(false);
		});
	} 

	public void OnLoadAccountButton()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2605");

		if(flagLnkLdAccount) return;
		flagLnkLdAccount = true;
		
		EnableLoadingIcon(true);

		Singleton<LCDController>.instance.LoadExistingGameData((AsyncResult<string> asyncResult) => 
		{
		    if (asyncResult.error)
		    {
		        Log.Error("Load Account Error: " + asyncResult.value);
				PopupManager.ShowPopup(PopupModelBuilder.Ok(Singleton<AppLocalization>.instance.Get("popup_loadaccount_title"), 
                		Singleton<AppLocalization>.instance.Get("popup_loadaccount_loaderror"), PopupSceneRegistry.InfoTestPopup));
		    } 
			flagLnkLdAccount = false;
			EnableLoadingIcon(false);
		});
	}
		
	private void EnableLoadingIcon(bool b)
	{
		loadingIconGameObject.SetActive(b);
	}
}
