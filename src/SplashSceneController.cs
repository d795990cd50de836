/*
 * Runs the splash screen. It first checks that the device supports Google Play Services. A startup
 * coroutine then waits for boot, hides the loading curtain, waits for an access token and fades in
 * the play button. The play handler waits on that coroutine through splashStartDone, brings the
 * app online and loads the world map scene. Meanwhile a counter coroutine shows the seconds passed
 * until the app is online. isConnectingWithFb blocks play taps and repeated Facebook taps while
 * the Facebook login flow runs. A stopwatch started in Awake times the splash for a report sent
 * just before the scene changes.
 */
using UnityEngine.UI;
using System.Collections;
using BridaFen.AssetBundles;
using Valteren.Main;
using Valteren.Game;
using BridaFen.MonoBehaviours.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

using Valteren.Audio;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class SplashSceneController : SceneController
{
    public Text counter;
    public Text userIdText;
    public Text playText;
    public Image playButton;
    public Image loadingIcon;
    public Button facebookButton;
    public Image facebookButtonImage;
    public GameObject facebookButtonGO;
    public Text facebookButtonText;
    public GameObject debugStuff;
    public bool splashStartDone = false;
    public bool isConnectingWithFb = false;

    private Stopwatch stopwatch;

    public override void Awake()
    {
        // On failure an error popup that quits the app is shown. Awake then returns before
        // base.Awake, so no scene model is registered and no coroutine starts.
        if (!CheckRequirements.DeviceMeetGooglePlayServicesRequirement())
        {
            ManageGooglePlayServicesError();
            return;
        }

        base.Awake();

        // The splash is the first scene, so its model records no previous scene. The model is
        // published to SceneTransitionManager, and its destroy event is wired to this object's
        // Destroy.
        this.sceneModel = new SceneModel
        {
            whereIComeFrom = SceneRegistry._NULL,
            scene = SceneRegistry.SplashScene
        };
        this.sceneModel.ModelDestroyEvent += Destroy;

        SceneTransitionManager.currentSceneModel = sceneModel;

        if (AppConfig.DEVELOPMENT)
        {
            debugStuff.SetActive(true);
        }

        // The stopwatch starts before the coroutines, so the reported load time counts from Awake.
        PrepareAnalytics();
        StartCoroutine(CounterCR());
        StartCoroutine(StartUpGame());
        // The play button stays hidden until StartUpGame has an access token and turns it back on.
        playButton.gameObject.SetActive(false);
        facebookButton.gameObject.SetActive(false);
    }

   
    IEnumerator StartUpGame()
    {
        splashStartDone = false;

        // Each of these loops yields one frame at a time until its condition holds.
        while (InitializationManager.instance.CurrentState != InitializationManager.State.BootReady)
        {
            yield return null;
        }

        yield return StartCoroutine(CurtainManager.instance.controller.HideLoadingCurtainCoroutine());

        // Yielding an ordinary value such as true resumes on the next frame, just like null. The
        // token is therefore polled once per frame.
        while (string.IsNullOrEmpty(LCDController.instance.AccessToken))
        {
            yield return true;
        }

        userIdText.text = LCDController.instance.UserId.ToString();
        // The crash reporter username is an MD5 hash of the user id plus a fixed suffix, not the
        // raw id.
        Crittercism.SetUsername(HashUtility.MD5Text(userIdText.text + "rd2"));

        playText.text = AppLocalization.instance.Get("splashscreen_play");
        playButton.gameObject.SetActive(true);

        // Cross-fade over half a second. At 0.25 s the play button has alpha 0.5 and the loading
        // icon 0.5. The icon takes the play button's RGB, not its own.
        float duration = 0.5f;
        float currentTime = 0.0f;
        while (currentTime < duration)
        {
            float alpha = Mathf.Lerp(0, 1, currentTime / duration);
            playButton.color = new Color(playButton.color.r, playButton.color.g, playButton.color.b, alpha);
            loadingIcon.color = new Color(playButton.color.r, playButton.color.g, playButton.color.b, 1-alpha);

            currentTime += Time.deltaTime;
            yield return null;
        }

        loadingIcon.gameObject.SetActive(false);

        // Adjust is started in the sandbox environment when AppConfig.LCDSandbox is set, otherwise
        // in production.
        Adjust.appDidLaunch(AppConfig.adjustAppToken,
            AppConfig.LCDSandbox ? AdjustUtil.AdjustEnvironment.Sandbox : AdjustUtil.AdjustEnvironment.Production,
            AdjustUtil.LogLevel.Info, true);


        playButton.gameObject.SetActive(true);
        // Stopping here fixes the elapsed time. The later Stop in SendAnalytics does not restart
        // it, so the report covers Awake until the play button appears, not until the tap.
        stopwatch.Stop();

        while (currentTime < duration)
        {
            float alpha = Mathf.Lerp(0, 1, currentTime / duration);
            playButton.color = new Color(playButton.color.r, playButton.color.g, playButton.color.b, alpha);
            loadingIcon.color = new Color(playButton.color.r, playButton.color.g, playButton.color.b, 1 - alpha);
            facebookButtonImage.color = new Color(facebookButtonImage.color.r, facebookButtonImage.color.g, facebookButtonImage.color.b, alpha);

            currentTime += Time.deltaTime;
            yield return null;
        }

        loadingIcon.gameObject.SetActive(false);

        // This flag releases PlayButtonHandlerCoroutine. A tap that comes earlier only shows the
        // curtain and waits.
        splashStartDone = true;
    }


	public void PlayButtonHandler()
	{
        // Play taps are ignored while the Facebook flow is running.
        if (isConnectingWithFb)
        {
            return;
        }
        StartCoroutine(PlayButtonHandlerCoroutine());
    }

    /// <summary>
    /// Order: click sound, loading curtain, wait for startup, go online, wait for OnlineReady,
    /// report, then change scene and stop music.
    /// </summary>
    public IEnumerator PlayButtonHandlerCoroutine()
    {
        SoundAssetDM soundAsset = new SoundAssetDM();
        soundAsset.id = "SND0101";
        soundAsset.soundAssetBundleId = -1;
        soundAsset.soundAssetName = "Audio/Sfx/click_ok.wav";
        AsyncResult<ulong> sfxRes = AudioFactory.instance.PlaySfx(soundAsset);

        while (!sfxRes.isDone)
        {
            yield return null;
        }

        // The curtain goes up before the waits, so an early tap hides a splash that is still
        // loading.
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew(false, false));

        while (!splashStartDone)
        {
            yield return null;
        }

        // GoOnline is called only after startup has finished. The scene change waits until the
        // online state is reached.
        InitializationManager.instance.GoOnline();
        while (InitializationManager.instance.CurrentState != InitializationManager.State.OnlineReady)
        {
            yield return null;
        }

        SendAnalytics();
        SceneTransitionManager.instance.GoToScene(SceneRegistry.WorldMapScene);
        AudioManager.instance.StopMusic();
    }

    /// <summary>
    /// Shows the seconds waited until the app is online. "0" shows first, and each value is written
    /// before a one-second wait, so the state is checked about once a second.
    /// </summary>
    IEnumerator CounterCR()
    {
        int counterSec = 0;
        while (InitializationManager.instance.CurrentState != InitializationManager.State.OnlineReady)
        {
            counter.text = "" + counterSec;
            yield return new WaitForSeconds(1);
            counterSec++;
        }
    }

    /// <summary>
    /// Shows a system popup with the message for the connection code. Confirming it quits the app.
    /// </summary>
    private void ManageGooglePlayServicesError()
    {
        string title = "Google Play Services Error";
        string message = CheckRequirements.GetDefaultMessageByConnectionCode();
            
        PopupManager.ShowPopup(
            PopupModelBuilder.SystemOkWithCallback(title, message,()=>QuitUtility.Quit(), PopupSceneRegistry.InfoTestPopup)
        );
    }

    public void FacebookClickHandler()
    {
        if (isConnectingWithFb)
        {
            return;
        }

        // The flag is set before the coroutine starts, so a second tap is rejected even if it
        // arrives in the same frame.
        isConnectingWithFb = true;
        StartCoroutine(FacebookClickHandlerCoroutine());
    }


    IEnumerator FacebookClickHandlerCoroutine()
    {

        // The label is picked from the login state before the login call runs.
        if (FB.IsLoggedIn)
        {
            facebookButtonText.text = "DISCONNECTING...";
        }
        else
        {
            facebookButtonText.text = "CONNECTING...";
        }

        FacebookManager.instance.FacebookLogin();
        yield return StartCoroutine(FacebookManager.instance.FacebookPostLoggingCoroutine(null, false));

        // The label is refreshed after the post-login coroutine finishes. When logged in, the
        // button object is hidden.
        ConfigureFBButtonLabel();

        if (FB.IsLoggedIn)
        {
            // A linked account gets a popup that runs the session restart callback when confirmed.
            PopupManager.ShowPopup(
              PopupModelBuilder.SystemOkWithCallback(AppLocalization.instance.Get("fb_sync_account_title"),AppLocalization.instance.Get("fb_sync_account_msge"),
              SessionManager.instance.restartCallback, PopupSceneRegistry.InfoTestPopup));
            Log.Debug("Facebook Account Linked !");
        }
        // Cleared only here, at the end of the flow, which re-enables play and Facebook taps.
        isConnectingWithFb = false;

    }

    void ConfigureFBButtonLabel()
    {
        if (FB.IsLoggedIn)
        {
            facebookButtonGO.SetActive(false);
            facebookButtonText.text = "DISCONNECT";
        }
        else
        {
            facebookButtonGO.SetActive(true);
            facebookButtonText.text = "CONNECT";
        }
    }

    /// <summary>
    /// Creates the stopwatch on first use, then always resets and restarts it, so repeated calls
    /// measure from the latest call.
    /// </summary>
    void PrepareAnalytics()
    {
        if (stopwatch == null)
        {
            stopwatch = Stopwatch.StartNew();
        }
        stopwatch.Reset();
        stopwatch.Start();
    }

    void SendAnalytics()
    {
        stopwatch.Stop();
        // Integer division truncates to whole seconds, e.g. 2999 ms is reported as 2.
        Reporting.SplashSceneLoad(TimeUtility.DeviceTs, stopwatch.ElapsedMilliseconds / 1000);
	}
}
