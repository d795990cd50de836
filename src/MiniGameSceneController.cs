/*
 * Runs a mini-game scene: Start waits for online initialization, initializes the minigame manager
 * and, for wave battles, the dialog manager, hides the loading curtain, sets up music and tower
 * UI, then kicks off the battle. isGamePausedByUI and MiniGameRealTime.timeScale together hold the
 * pause state that Start, PauseMiniGame, QuitMiniGame and the popup actions they create all read
 * or change. Back presses and app backgrounding lead to quit and pause popups, gated by
 * IsAbleToPauseOrQuitMinigame. ShowScreenFilter flashes a coloured overlay.
 */
using System;
using System.Collections;
using Fab.Attributes;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Holoville.HOTween;

public class MiniGameSceneController : SceneController
{
    /// <summary>
    /// Seconds Start waits after configuring the level before it kicks off the battle.
    /// </summary>
    const float TIME_TO_START_COROUTINE = 1;

    #region debug methods for setting the stageId on editor

    public string debugStageId = "W01A01S01";
    public string debugArenaStageId = "W02A01S01";
    public GameType debuggameType = GameType.PLAYER_VS_WAVE;
    public List<string> debugPowers = new List<string>() { "POWER001" };
    public string[] debugLoots = new string[] { "LOOT0001", "LOOT0002", "LOOT0003" };
    #endregion

    #region references to Unity scene elements already configured in Slate UI

    public TowerHpBarController playerTowerHpBar;
	public TowerHpBarController enemyTowerHpBar;

    public GameObject playerProfileImgObject;
    public GameObject enemyProfileImgObject;

	public Transform MiniGameUICanvasTransform;

    public Image groundScenarioImage;
	public Camera minigameCamera;
	public ObjectShaker minigameCameraShaker;
	public Image powersCurtain;
	public Animator powersCurtainAnimator;

    #endregion

    /// <summary>
    /// True while a pause popup or the opening dialog holds the game; Start will not kick off while
    /// it is set, and PauseMiniGame refuses to pause again.
    /// </summary>
    private bool isGamePausedByUI = false;

    /// <summary>
    /// Guards ShowScreenFilter so overlapping flashes are skipped rather than queued.
    /// </summary>
    private bool isDoingFlash = false;

    private static Action agc;

    IEnumerator Start()
	{
        MiniGameSceneModel model = this.sceneModel as MiniGameSceneModel;

        // Without a MiniGameSceneModel the scene stops here and never kicks off.
        if (model == null)
        {
            Log.Error("Error: Null MinigameSceneModel");
            yield break;
        }

        // Polls once per frame until the initialization manager reaches OnlineReady.
        while (Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady)
        {
            yield return null;
        }

        yield return StartCoroutine(DisposableSingleton<MinigameManager>.instance.Init(model));

        // initialize DIALOG manager only when playing WAVEBASE game (need to define a best place to place this, should be in the minigame Manager)
        if (model.gameType == GameType.PLAYER_VS_WAVE)
        {
            yield return StartCoroutine(DisposableSingleton<PveDialogMessageManager>.instance.Init());
        }

        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());

        DisposableSingleton<LevelManager>.instance.PlayStageMusic();
        DisposableSingleton<LevelManager>.instance.ConfigureTowerUIElements(playerTowerHpBar, enemyTowerHpBar, playerProfileImgObject, enemyProfileImgObject);

        //this WaitForSeconds is to wait until stuff are charged on the level, because of that wait, it could take time until play!
        yield return new WaitForSeconds(TIME_TO_START_COROUTINE);

        //Checks before kicking off
        while (isGamePausedByUI) 
        {
			// A pause requested during the start delay holds the kickoff until its popup resumes
			// the game.
			yield return null;
		}

        //Kick off the Mini Game 
        DisposableSingleton<MinigameManager>.instance.KickOff();

        //First EVER Battle tutorial
        if( model.gameType == GameType.PLAYER_VS_WAVE )
        {
			// Time is frozen and pausing blocked while the opening dialog shows, then both are
			// restored.
			isGamePausedByUI = true;
			Singleton<MiniGameRealTime>.instance.timeScale = 0f;
			yield return StartCoroutine(DisposableSingleton<PveDialogMessageManager>.instance.ShowBeginMessagesRoutine());
			isGamePausedByUI = false;

            Singleton<MiniGameRealTime>.instance.timeScale = 1f;
        }
    }

    // ------------------------------------------------------------------------------------------------------------
    //  PAUSE LOGIC
    // ------------------------------------------------------------------------------------------------------------

    /// <summary>
    /// Set this as button logic for clicking the pause button on minigame scene
    /// </summary>
    public void OnPauseButton()
    {
        PauseMiniGame();
    }

    /// <summary>
    /// True when there is no minigame manager; otherwise only once boot is DONE and before the
    /// battle has ended.
    /// </summary>
    public bool IsAbleToPauseOrQuitMinigame()
    {
        if (DisposableSingleton<MinigameManager>.instance != null)
        {
            if (DisposableSingleton<MinigameManager>.instance.bootStatus != MinigameManager.MinigameBootStatus.DONE)
            {
                return false;
            }
            else if(DisposableSingleton<MinigameManager>.instance.battleEnded)
            {
                return false;
            }
        }
        return true;
    }

    // detects when the apps are moved to background
    public void OnApplicationPause(bool pauseStatus)
    {
        // detect if they were moved to background
        if (pauseStatus)
        {
            // Backgrounding the app opens the pause popup, so play resumes only through that
            // popup.
            PauseMiniGame();
        }
    }

    void PauseMiniGame()
    {
        // A second pause is refused while one is active or while the opening dialog runs.
        if (!IsAbleToPauseOrQuitMinigame() || isGamePausedByUI)
        {
            Log.Debug("PauseMiniGame: can't pause the game now");
            return;
        }

        Singleton<AudioFactory>.instance.PlaySfx("SND1122");

        isGamePausedByUI = true;
        Singleton<MiniGameRealTime>.instance.timeScale = 0f;

        string title = Singleton<AppLocalization>.instance.Get("minigame_pause_title");
        string message = Singleton<AppLocalization>.instance.Get("minigame_pause_message");
        string leftLabel = Singleton<AppLocalization>.instance.Get("minigame_pause_resume");
        string rightLabel = Singleton<AppLocalization>.instance.Get("minigame_pause_quit");

        // Resume clears the pause flag and restores normal time.
        Action leftAction = () =>
        {
            Singleton<MiniGameRealTime>.instance.timeScale = 1f;
            isGamePausedByUI = false;
        };

        // Quit goes through the back-button path, with its popup-count, debounce, tutorial and
        // dialog checks.
        Action rightAction = () =>
        {
            OnBackButton();
        };

        // Resume is passed as the left button and quit as the right.
        PopupManager.ShowPopup(PopupModelBuilder.Full(title, message,
            rightLabel, rightAction, leftLabel, leftAction, false, false, 
                PopupSceneRegistry.InfoTestPopup, false, true));

    }

    public override void OnBackButton()
    {
        Log.Debug("SceneController OnBackButton");
        // Any open popup takes the back press, so the scene ignores it.
        if (PopupManager.TotalPopupCount > 0)
        {
            return;
        }

        if (Time.time - lastClickTime < 0.75f)
        {
            return;
        }
        lastClickTime = Time.time;

        // A forced tutorial shows its leave message and an optional one is hidden; either way the
        // press ends here.
        if (Singleton<TutorialManager>.instance.CurrentTutorialExists())
        {
            if (Singleton<TutorialManager>.instance.CurrentTutorialIsForced())
            {
                Singleton<TutorialManager>.instance.CurrentTutorialShowLeaveMessage();
                return;
            }
            else
            {
                Singleton<TutorialManager>.instance.ForceTutorialHide();
                return;
            }
        }

        #region PVE
        // The dialog manager returns whether it consumed the press.
        bool isPve = DisposableSingleton<PveDialogMessageManager>.instance.OnBackbuttonEvent();
        if (isPve)
        {
            return;
        }
        #endregion

        QuitMiniGame();
    }

    void QuitMiniGame()
    {
        if (!IsAbleToPauseOrQuitMinigame())
        {
            Log.Debug("QuitMiniGame: can't quit the game now");
            return;
        }
        
        // Freezes time without setting isGamePausedByUI; cancelling clears that flag too, which
        // also ends a pause that reached this through the pause popup's quit action.
        Singleton<MiniGameRealTime>.instance.timeScale = 0f;

        string title = Singleton<AppLocalization>.instance.Get("minigame_quit_title");
        string message = Singleton<AppLocalization>.instance.Get("minigame_quit_message");

        Action leftAction = () =>
        {
            isGamePausedByUI = false;
            Singleton<MiniGameRealTime>.instance.timeScale = 1f;
        };

        Action rightAction = () =>
		{
            // Confirming marks the run as a surrender in the report gatherer, then calls Die on
            // the hero tower.
            DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.isSurrender = true;
            DisposableSingleton<LevelManager>.instance.heroPlayer.tower.Die();
        };


		InfoPopupDataModel modelToUse = PopupModelBuilder.CancelOk(title, message,
            rightAction, leftAction);
        modelToUse.allowsNewPopups = true;
        PopupManager.ShowPopup(modelToUse);
    }

    /// <summary>
    /// Coroutine: fade in to the colour, hold for activeDuration through MiniGameRealTime.Wait,
    /// fade out, then hide the curtain. The defaults give 0.1 seconds per phase, 0.3 seconds plus
    /// frame waits in total.
    /// </summary>
    public IEnumerator ShowScreenFilter(Color color, float fadeInDuration = 0.1f, float activeDuration = 0.1f, float fadeOutDuration = 0.1f)
    {
        if (isDoingFlash)
        {
            yield break;
        }

        isDoingFlash = true;


        // Starts fully transparent and waits one frame after activation before tweening.
        powersCurtain.color = new Color(255, 255, 255, 0);
        powersCurtain.gameObject.SetActive(true);
        yield return null;

        Tweener fadeInTween = HOTween.To(powersCurtain, fadeInDuration, "color", color);
        fadeInTween.easeType = EaseType.Linear;
        yield return StartCoroutine(fadeInTween.WaitForCompletion());

        powersCurtain.color = color;

        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(activeDuration));

        Tweener fadeOutTween = HOTween.To(powersCurtain, fadeOutDuration, "color", new Color(255, 255, 255, 0));
        fadeOutTween.easeType = EaseType.Linear;
        yield return StartCoroutine(fadeOutTween.WaitForCompletion());

        yield return null;

        // The curtain is hidden and the guard cleared only after the fade-out completes.
        powersCurtain.gameObject.SetActive(false);

        isDoingFlash = false;
    }

    private IEnumerator BackToWorldScene()
    {
        // show loadingcurtain
        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew());

        // load next scene
        Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
    }
}
