/*
 * Runs the world map UI as a scene singleton. It fades canvas groups in and out and keeps a
 * five-entry copy of the player's deck in step with the slot buttons. It also slides those buttons
 * into and out of the collection view, and sends back, navigation and stage clicks to popups,
 * stores, scenes and battles. Start waits for boot, fills the deck slots, subscribes to deck
 * updates and configures the mailbox, then sets `initialized`; CollectionTransition waits for that
 * flag. `cachedDeckDefinition`, `deckSlotsIsHiredList` and `currentDeckSortedList` are indexed in
 * parallel by slot. `_collectionState` and the two blur coroutine handles act as locks against
 * overlapping transitions. Scene controllers register themselves through the Registration methods,
 * and ScreenIdle reads them to decide whether a button may act.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LCD2.LCDAnalytics;

/// <summary>
/// Derives from DisposableSingleton, so the rest of the game reaches it through
/// DisposableSingleton&lt;WorldMapUIManager&gt;.instance. Several methods here also call back into
/// themselves through that same accessor.
/// </summary>
public class WorldMapUIManager : DisposableSingleton<WorldMapUIManager>
{
	//When the UI logic Goes to collection Mode it creates a black in front of the player, thiss is used to sometimes
    //need to use and allow more mous raycast logic without activatin and de-activating to fast, or just by its
    //logic reason. Remmeber make this true with a deep messured intention, this will make this game break.
	public bool shouldCloseBlurBackground = true;
	
	/// <summary>
	/// Base duration in seconds that the fade coroutines divide: CanvasGroupFadeLogic uses
	/// TRANSITION_TIME / factor and ImageFadeLogic uses TRANSITION_TIME / 3. At the default of 1,
	/// most fades are capped at about a third of a second. It is static and writable, so changing
	/// it alters every fade.
	/// </summary>
	public static float TRANSITION_TIME = 1f;

    /// <summary>
    /// Root group of the whole UI; only ShowAllUI and HideAllUI fade or toggle it.
    /// </summary>
    [SerializeField]
    private CanvasGroup mainCanvasGroup;

	//control string that serves temporary string space for setting hero card flow
    private string lastHeroCardId = string.Empty;

    //control array to know about the incoming/outcoming of sorted deck stuff for setting hero card flow.
    private List<string> cachedDeckDefinition = new List<string>();
    /// <summary>
    /// Parallel to cachedDeckDefinition: true where the slot holds a hired hero. HeroSlotHiring
    /// hires into the first false entry and refuses to leave fewer than one true entry. Start adds
    /// exactly five entries, so a slot index above 4 is out of range.
    /// </summary>
    private List<bool> deckSlotsIsHiredList = new List<bool>();

    /// <summary>
    /// Resting local x of each slot button, recorded once in Start. CollectionTransition slides the
    /// buttons relative to these values, so they must be captured before any transition runs.
    /// </summary>
    private List<float> collectionIconXPositions;

    //An "official" deck slot provider!
    public List<CollectionButtonController> currentDeckSortedList;

    /// <summary>
    /// Image faded in when the collection view opens and faded out when it closes.
    /// </summary>
    public UnityEngine.UI.Image buttonPrevious;

    /// <summary>
    /// Latch that stops repeated store taps. StoreButtonLogic and MailboxStoreButtonLogic clear it,
    /// and in this class only ShowPrebattleLogic sets it back to true.
    /// </summary>
    bool storeButtonEnabled = true;

    //******* Background Blur
    private Coroutine worldmapBackgroundCRShow;
    /// <summary>
    /// Handles of the running blur fades; a non-null value means that fade is still in progress.
    /// Starting either direction stops the other one, and PreviousButtonOnClick ignores back
    /// presses while either handle is set.
    /// </summary>
    private Coroutine worldmapBackgroundCRHide;

    /// <summary>
    /// Raised by ShowBlurBackground just after the fade-in coroutine starts, so listeners run while
    /// the overlay is still transparent. It is not raised when a show is already running.
    /// </summary>
    public delegate void OnShowBlurBackgroundHandler();
    public event OnShowBlurBackgroundHandler OnShowBlurBackground;

    /// <summary>
    /// Raised by HideBlurBackground just after the fade-out starts. It is not raised when
    /// shouldCloseBlurBackground is false or when a hide is already running.
    /// </summary>
    public delegate void OnHideBlurBackgroundHandler();
    public event OnHideBlurBackgroundHandler OnHideBlurBackground;

    /// <summary>
    /// Blur overlay; Start forces its alpha to 0, and the show and hide routines fade it at factor
    /// 3.
    /// </summary>
    public CanvasGroup worldmapBlurBackgroundCG;
    //****** End Background Blur

    //***** Collection Zone Based
    GraphicRaycaster _currentMapGraphicRaycaster;
    /// <summary>
    /// Write-only. It must be assigned before any blur or collection transition runs, because those
    /// routines enable and disable the raycaster without checking for null.
    /// </summary>
    public UnityEngine.UI.GraphicRaycaster currentMapGraphicRaycaster
    { set { _currentMapGraphicRaycaster = value; } }

    /// <summary>
    /// Gate for the collection slide. It holds NORMAL at rest, TRANSITION while
    /// CollectionTransition runs and EXPANDED after a forward slide. PreviousButtonOnClick treats
    /// any value other than NORMAL as being in the collection view.
    /// </summary>
    CollectionViewState _collectionState;
    /// <summary>
    /// Public setter, so outside code can change the value and thereby bypass the TRANSITION lock
    /// or alter how back presses are handled.
    /// </summary>
    public CollectionViewState collectionState
    {
        get { return _collectionState; }
        set { _collectionState = value; }
    }

    public CanvasGroup sidebarButtonsCanvas;
    public CanvasGroup deckCanvas;
    /// <summary>
    /// Made active on entering the collection view and inactive on leaving it.
    /// </summary>
    public GameObject deckBackgroundObject;

    /// <summary>
    /// Set true as soon as a show is requested, even while a show is already running. It is set
    /// false only when a hide fade finishes, so it stays true while a hide is in progress.
    /// </summary>
    [HideInInspector]
    public bool isShowingBlurBackground = false;

    //worldMap scene object references
    Vector3 _stadiumPosition = Vector3.zero;
    /// <summary>
    /// Highlight point for the stage tutorials started from WaitForEndOfCurtain and
    /// ForceStadiumClickTutorial.
    /// </summary>
    public Vector3 stadiumPosition { set { _stadiumPosition = value; } }
    /// <summary>
    /// Filled by CollectionSceneRegistration. While it is non-null, ScreenIdle reports busy and
    /// ShowHeroCard and HeroSlotHiring forward work to it.
    /// </summary>
    CollectionSceneController collectionSceneController;
    /// <summary>
    /// Filled by PlayerProfileSceneRegistration. PreviousButtonOnClick calls it without a null
    /// test.
    /// </summary>
    PlayerProfileController playerProfileSceneController;
    /// <summary>
    /// Filled by LeaderboardSceneRegistration. ScreenIdle and the leaderboard wrappers call it
    /// without a null test, so it must be registered before they are used.
    /// </summary>
    LeaderboardController leaderboardController;
    PreBattlePopupController prebattlePopupController;

    #region Player Profile Monobehaviour References
    public PlayerProfileController playerProfileController;
    public MailboxBarController mailboxBarController;
    public CanvasGroup middleBarGroup;
    /// <summary>
    /// Highlight point used by ActivateAdventureModeTutorial.
    /// </summary>
    public Vector3 missionsButtonPosition;
    public GameObject tokenStoreContainer;
    public GameObject playerTaskNotification;

    #endregion

    // accumulate values for the analytics before each battle
    ReportingUtils.PreBattlePVPReport preBattleGather;
    /// <summary>
    /// Both report objects are created at the end of Start and then reused. Their fields are filled
    /// in BeginPvPStage/BeginPvEStage and by SendAnalytics/SendPVEAnalytics before they are sent.
    /// </summary>
    ReportingUtils.PreBattlePVEReport prePVEBattleGather;

    //control bool to force not interact stuff while moving screens
    bool screenComplexSceneTransitionInProgress;

    #region Public Fields

    /// <summary>
    /// Set true at the very start of HideAllUI. It is set false only after a non-forced ShowAllUI
    /// fade, so a forced show leaves it true.
    /// </summary>
    public bool itsAllUIHidden;

    #endregion

    /// <summary>
    /// CollectionTransition spins on this flag, so a transition requested during boot waits until
    /// Start has finished its setup.
    /// </summary>
    bool initialized = false;

    #region Monobheaviour Cycles:

    /// <summary>
    /// Hides the top bar back button before the first frame, because the world map opens in its
    /// rest state.
    /// </summary>
    public void Awake() 
    {
        DisposableSingleton<TopBarController>.instance.HideBackButton(true);
    }

    /// <summary>
    /// Runs as a coroutine so it can wait for the boot sequence and for each slot animation. The
    /// order matters: the deck cache must exist before the slots are set, and `initialized` is set
    /// last.
    /// </summary>
    IEnumerator Start()
    {
        initialized = false;

        _collectionState = CollectionViewState.NORMAL;
        
        // Subscribed before the boot wait, so a daily login update that arrives during boot still
        // opens its popup.
        SuscribeToDailyLoginManager();
        // Sets the input rate that EventInputSystem allows to 3 actions per second.
        EventInputSystem.instance.SetInputActionsPerSecond(3);
        
        // Polls once per frame until boot is ready. The profile, notification and mailbox calls
        // below depend on it.
        while(InitializationManager.instance.CurrentState < InitializationManager.State.BootReady)
            yield return null;

        // The task badge reflects the state at scene start only.
        playerTaskNotification.SetActive(PlayerTaskNotificationManager.instance.HasNotification());
        
        //Initialize as not active become is hide by default
        if(SceneTransitionManager.currentSceneModel.scene != SceneRegistry.MissionMapScene)
        {
            // The middle bar is only used on the mission map. ShowMiddleBar and HideMiddleBar act
            // only in that scene too.
            middleBarGroup.gameObject.SetActive(false);
        }

        // The token store container is shown only on the world map scene and hidden in every other
        // scene that uses this manager.
        if(SceneTransitionManager.currentSceneModel.scene == SceneRegistry.WorldMapScene)
        {
            tokenStoreContainer.SetActive(true);
        }
        else
        {
            tokenStoreContainer.SetActive(false);
        }

        //Variable to force the render of Blur target alpha value to 0 -> Invisible or Not Present.
        float alphaTarget = 0.0f;

        //Getting alpha value
        worldmapBlurBackgroundCG.alpha = alphaTarget;

        //Getting Collection Icon X Position
        collectionIconXPositions = new List<float>();
        
        //Getting target list according the profile deck!
        //Caching the definition and the char slot buttons!
        UpdateCachedDeckDefinition();
        // One flag per slot, all false at first; SetMainDeckCharacter sets a flag true for each
        // slot whose id is an owned hero.
        deckSlotsIsHiredList.AddRange(new[] { false, false, false, false, false });

        // Set the initial heroes
        for (int i = 0; i < currentDeckSortedList.Count; ++i)
        {
            //Extracting X position of the collection icons for desired interpolation!
            collectionIconXPositions.Add(currentDeckSortedList[i].transform.localPosition.x);
            //It means it is null
            if(cachedDeckDefinition[i] == null)
            {
                // Padding entries from UpdateCachedDeckDefinition are null. Replacing them with
                // string.Empty makes them match the empty-string checks used elsewhere. The loop
                // indexes this five-entry cache by button count, so there must be no more than
                // five slot buttons.
                cachedDeckDefinition[i] = string.Empty;
            }

            // Slots are filled one after another, each waiting for its own button animation.
            yield return StartCoroutine(SetMainDeckCharacter(i));
        }
        
        // Subscribed only after the initial fill, so later deck changes rebuild the slots through
        // CurrentDeckSorting.
        Singleton<UserProfileManager>.instance.OnDeckUpdated += HandleOnDeckUpdated;

        _collectionState = CollectionViewState.NORMAL;
        if(sidebarButtonsCanvas.gameObject != null)
        {
            sidebarButtonsCanvas.gameObject.SetActive(true);
        }

        // Waits until the mailbox manager is configured with this scene's bar controller.
        // ShowMailboxElement and the mailbox buttons rely on its canvas.
        yield return StartCoroutine(Singleton<MailboxManager>.instance.Configure(DisposableSingleton<WorldMapUIManager>.instance.mailboxBarController));

        //Update Tutorial notifications in mailbox 
        if(SceneTransitionManager.currentSceneModel.whereIComeFrom == SceneRegistry.StoreScene)
        {
            // Only when arriving from the store scene are the tutorial notifications rechecked
            // here.
            MailboxManager.instance.mbController.CheckForTutorialNotifications();
        }

        // Starts WaitForEndOfCurtain, which shows the stage tutorial once the loading curtain is
        // hidden.
        ShowCurrencyGroup();
        preBattleGather = new ReportingUtils.PreBattlePVPReport();
        prePVEBattleGather = new ReportingUtils.PreBattlePVEReport();

        // From here CollectionTransition may proceed.
        initialized = true;
    }

    #endregion

    #region Daily Login
    /// <summary>
    /// Also used as the popup's onDismissAction. Each dismissal therefore re-arms the subscription,
    /// and the handler removes it again, so at most one daily popup is pending at a time.
    /// </summary>
    void SuscribeToDailyLoginManager()
    {
        Singleton<DailyLoginManager>.instance.OnDailyLoginUpdated += HandleOnDailyLoginUpdated;
    }

    /// <summary>
    /// Unsubscribes first, so a second update cannot queue another popup before this one is
    /// dismissed.
    /// </summary>
    void HandleOnDailyLoginUpdated(DailyBonusInfoObject dailyInfo)
    {
        Singleton<DailyLoginManager>.instance.OnDailyLoginUpdated -= HandleOnDailyLoginUpdated;
        StartCoroutine(ShowDailyLoginPopupCR(dailyInfo));
    }

    /// <summary>
    /// Builds the popup model. It picks the monthly popup scene when `firstSetEarned` is set and
    /// the daily one otherwise.
    /// </summary>
    IEnumerator ShowDailyLoginPopupCR(DailyBonusInfoObject dailyInfo)
    {
        DailyBonusPopupController.Model model = new DailyBonusPopupController.Model();
        model.dailyInfo = dailyInfo;
        model.allowsNewPopups = true;
        model.onDismissAction = SuscribeToDailyLoginManager;

        if(dailyInfo.firstSetEarned)
        {
            model.scene = PopupSceneRegistry.MonthlyLoginBonusPopup;
        }
        else
        {
            model.scene = PopupSceneRegistry.DailyLoginPopup;
        }

        // On the mission map, it polls every half second until the mission map transition is
        // ready. In any other scene the popup opens at once.
        while(SceneTransitionManager.currentSceneModel.scene == SceneRegistry.MissionMapScene)
        {
            if(MissionProgressManager.instance.missionMapTransitionReady)
                break;

            yield return new WaitForSeconds(0.5f);
        }

        PopupManager.ShowPopup(model);
    }
    #endregion

    #region Scene Registers
    /// <summary>
    /// Scene controllers hand themselves to this manager through these four methods. A later call
    /// replaces the earlier reference.
    /// </summary>
    public void LeaderboardSceneRegistration(LeaderboardController sceneController)
    {
        leaderboardController = sceneController;
    }

    public void PlayerProfileSceneRegistration(PlayerProfileController sceneController)
    {
        playerProfileSceneController = sceneController;
    }

    public void CollectionSceneRegistration(CollectionSceneController sceneController)
    {
        collectionSceneController = sceneController;
    }

    public void PrebattleRegistration(PreBattlePopupController sceneController)
    {
        prebattlePopupController = sceneController;
    }

    #endregion

    #region Hero Card
    /// <summary>
    /// Passing an empty id makes newHeroShow false, which takes the closing path of ShowHeroCard.
    /// </summary>
    public void HideHeroCard()
    {
        ShowHeroCard(string.Empty);
    }

    /// <summary>
    /// Toggles the hero card. If card "A" is open, ShowHeroCard("A") sends A's report, removes A's
    /// highlight, shows the back button and clears lastHeroCardId, which closes the card.
    /// ShowHeroCard("B") while A is open reports A, highlights B, restarts the view timer and
    /// stores B. Every path re-enables input.
    /// </summary>
    public void ShowHeroCard(string heroId)
    {
        // While an upgrade event runs, the call only re-enables input and leaves the card, the
        // highlights and the timer untouched.
        if(collectionSceneController != null && collectionSceneController.heroCardLogic.heroUpgradeEventRunning)
        {
            EnableEventSystem();
            return;
        }
        
        // True only for a non-empty id that differs from the open card.
        bool newHeroShow = (lastHeroCardId != heroId && heroId != string.Empty);
        
        if(newHeroShow)
        {
            DisposableSingleton<TopBarController>.instance.HideBackButton(false);
        }
        else
        {
            DisposableSingleton<TopBarController>.instance.ShowBackButton(true);
        }
        
        if (collectionSceneController != null)
        {
            collectionSceneController.HeroCardLogic(heroId, newHeroShow, lastHeroCardId);
        }
        
        // FindIndex returns the first match. With an empty lastHeroCardId, this matches the first
        // empty slot, if there is one.
        var prevHeroIdx = cachedDeckDefinition.FindIndex(x => x == lastHeroCardId);
        if (prevHeroIdx != -1)
        {
            currentDeckSortedList[prevHeroIdx].ActivateHeroCardHighlight(false);
        }
        
        // A highlight is added only when a different hero opens; closing just removes the old
        // highlight.
        var currHeroIdx = cachedDeckDefinition.FindIndex(x => x == heroId);
        if (currHeroIdx != -1 && newHeroShow)
        {
            currentDeckSortedList[currHeroIdx].ActivateHeroCardHighlight(true);
        }

        // Whenever newHeroShow is true, heroId already differs from lastHeroCardId, so this test
        // always passes. The inner check alone decides, and a report is sent whenever a card was
        // open.
        if (!newHeroShow || (newHeroShow && heroId != lastHeroCardId))
        {
            if (lastHeroCardId != string.Empty)
            {
                ReportOpenHeroCard(lastHeroCardId);
            }
        }
        
        // Restarts the view timer that ReportOpenHeroCard measures against.
        if (newHeroShow)
        {
            PrepareOpenHeroCardAnalytics();
        }
        
        // Opening the card that is already open closes it.
        if(lastHeroCardId == heroId)
        {
            lastHeroCardId = string.Empty;
            EnableEventSystem();
            return;
        }
        lastHeroCardId = heroId;
        EnableEventSystem();
    }
    #endregion

    #region Deck Editing

    /// <summary>
    /// Copies the profile deck and pads it with nulls to exactly five entries; for example, a
    /// 3-hero deck gets two null entries. A deck longer than five gives a negative array size,
    /// which throws.
    /// </summary>
    void UpdateCachedDeckDefinition()
    {
        cachedDeckDefinition.Clear();
        cachedDeckDefinition.AddRange(Singleton<UserProfileManager>.instance.userProfile.deck);
        cachedDeckDefinition.AddRange(new string[5 - Singleton<UserProfileManager>.instance.userProfile.deck.Length]); 
    }

    /// <summary>
    /// Re-reads the profile and rebuilds every slot from that copy; the null padding counts as
    /// empty there through IsNullOrEmpty.
    /// </summary>
    void HandleOnDeckUpdated()
    {
        UpdateCachedDeckDefinition();
        CurrentDeckSorting(null, false);
    }

    /// <summary>
    /// Sets a slot from its cached id. If the id is an owned hero, the slot is marked hired and,
    /// when the button is active, the coroutine waits for its deck-button animation. Otherwise the
    /// button becomes an empty space and the hired flag is left as it was.
    /// </summary>
    IEnumerator SetMainDeckCharacter(int index, bool forceDeckUpdate = false)
    {
        CharacterDefinition def;
        var playerOwnedChars = Singleton<UserProfileManager>.instance.userProfile.ownedCharacters;
        if (playerOwnedChars.TryGetValue(cachedDeckDefinition[index], out def))
        {
            // we'll skip the animation for faster distribution (if the number of heroes changes)
            if(currentDeckSortedList[index].gameObject.activeInHierarchy)
            {
                // Inactive buttons skip the animation coroutine, so a hidden slot fills at once.
                yield return StartCoroutine(currentDeckSortedList[index].SetAsDeckButton(index, cachedDeckDefinition[index], def));
            }
            // Set after the animation, so a slot counts as hired only once its button is ready.
            deckSlotsIsHiredList[index] = true;

            // WARNING: ugly quick fix
            if (forceDeckUpdate)
            {
                // forceDeckUpdate gives the slot the expanded-view look: deck background on and
                // energy icons in their shown state. HeroSlotHiring and CurrentDeckSorting pass it
                // when hiring.
                currentDeckSortedList[index].SetDeckBackground(true);
                currentDeckSortedList[index].HireEnergyIconsLogic(false, true);
            }
        }
        else
        {
            // Reached for empty ids and for ids the player no longer owns.
            currentDeckSortedList[index].SetAsAnEmptySpace();
        }
        yield break;
    }

    #endregion

    #region Collection Control

    /// <summary>
    /// Fire-and-forget form; ActivateCollectionTransitionCR lets a caller wait until the slide and
    /// popup step have finished.
    /// </summary>
    public void ActivateCollectionTransition(bool backTransition = false)
    {
        StartCoroutine(CollectionTransition(backTransition));
    }
    public IEnumerator ActivateCollectionTransitionCR(bool backTransition = false)
    {
        yield return StartCoroutine(CollectionTransition(backTransition));
    }

    #endregion

    #region Background Blur and Logic

    /// <summary>
    /// Sets the flag before the early return, so repeated requests keep it true. A running hide is
    /// stopped, and the sidebar and middle bar fade out while the blur fades in.
    /// </summary>
    public void ShowBlurBackground()
    {
        isShowingBlurBackground = true;

        // A show already in progress absorbs the request, and the event is not raised again.
        if (worldmapBackgroundCRShow != null) return;

        // A hide that is cut short has already re-enabled the map raycaster;
        // DeactivateContentsCoroutine turns it off again once the show ends.
        if (worldmapBackgroundCRHide != null)
        {
            StopCoroutine(worldmapBackgroundCRHide);
            worldmapBackgroundCRHide = null;
        }
        ShowSidebarButtonsElements(false);
        HideMiddleBar();
        worldmapBackgroundCRShow = StartCoroutine(ShowBlurRoutine());
        if(OnShowBlurBackground != null)
        {
            OnShowBlurBackground();
        }
    }

    /// <summary>
    /// Fades the overlay in at factor 3, then turns off the map raycaster in a separate coroutine.
    /// </summary>
    IEnumerator ShowBlurRoutine()
    {
        yield return StartCoroutine(CanvasGroupFadeLogic(worldmapBlurBackgroundCG, true, 3f));
        StartCoroutine(DeactivateContentsCoroutine());
    }


    /// <summary>
    /// Waits one frame before disabling the map raycaster. The show handle stays non-null until
    /// then, so back presses are ignored for the whole show.
    /// </summary>
    IEnumerator DeactivateContentsCoroutine()
    {
        yield return null;
        _currentMapGraphicRaycaster.enabled = false;
        worldmapBackgroundCRShow = null;
    }

    /// <summary>
    /// Does nothing at all while shouldCloseBlurBackground is false: no sidebar, no middle bar and
    /// no event.
    /// </summary>
    public void HideBlurBackground()
    {
        if(!shouldCloseBlurBackground)
        {
            Log.Debug("Avoiding to hide blur background...");
            return;
        }

        // A running show is cancelled, so its deferred raycaster disable never runs.
        if (worldmapBackgroundCRShow != null)
        {
            StopCoroutine(worldmapBackgroundCRShow);
            worldmapBackgroundCRShow = null;
        }

        // A hide already in progress absorbs the request.
        if (worldmapBackgroundCRHide != null) return;

        ShowSidebarButtonsElements(true);
        ShowMiddleBar();
        worldmapBackgroundCRHide = StartCoroutine(HideBlurRoutine());
        if(OnHideBlurBackground != null)
        {
            OnHideBlurBackground();
        }
    }

    /// <summary>
    /// Enables the map raycaster before fading, so the map takes input during the fade-out.
    /// isShowingBlurBackground is cleared only after the fade, and a show that interrupts the hide
    /// leaves it true.
    /// </summary>
    IEnumerator HideBlurRoutine()
    {

        _currentMapGraphicRaycaster.enabled = true;
        yield return StartCoroutine(CanvasGroupFadeLogic(worldmapBlurBackgroundCG, false, 3f));
        worldmapBackgroundCRHide = null;
        
        isShowingBlurBackground = false;
    }

    #endregion

    #region General Logic

    /// <summary>
    /// Slides the deck slots into or out of the collection view. Forward spreads the slots apart
    /// and opens the collection popup. Back closes any hero card, empties non-hired slots, slides
    /// the slots home and closes the collection controller. Input is re-enabled at the end in both
    /// directions.
    /// </summary>
    IEnumerator CollectionTransition(bool backTransition)
    {
        //---------------------------------- LOCK
        while(!initialized)
            yield return null;

        //Check if it isnt in any transition to deploy this
        //Unlock the transisitions when needed
        if (_collectionState == CollectionViewState.TRANSITION) yield break;
        // Claims the lock; a second call made while this one runs returns at once.
        _collectionState = CollectionViewState.TRANSITION;
        
         //Remove CanvasGroup to disable interactions;
        if (backTransition)
        {
            //This is temporary, if we need to remove this control about taking open cards through characters, we
            //need to grab a mind about how imporant is this and how to keep the flow going.
            ShowHeroCard("");
            
            // Every slot is reset. Slots not marked hired on their button also lose their cached
            // id, so the cache matches the hired slots after leaving.
            for (var i = 0; i < currentDeckSortedList.Count; ++i)
            {
                // Resetting slot buttons
                currentDeckSortedList[i].ResetButtonAndHide();
                if (!currentDeckSortedList[i].isHired)
                {
                    cachedDeckDefinition[i] = string.Empty;
                    currentDeckSortedList[i].CleanButtonInstance();
                }
            }
            
            // Going back hides the top bar back button and fades the previous button out; the same
            // fade is also awaited after the slide.
            DisposableSingleton<TopBarController>.instance.HideBackButton(true);
            StartCoroutine(ImageFadeLogic(buttonPrevious, !backTransition));

            AudioFactory.instance.PlaySfx("SND4106");
        }
        else
        {
            // Going forward hides the rank button, the sidebar and the mailbox, shows the blur,
            // disables the map raycaster and shows the back button.
            DisposableSingleton<TopBarController>.instance.HideUserRankButton();
            StartCoroutine(CanvasGroupFadeLogic(sidebarButtonsCanvas, false));
            DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();
            ShowMailboxElement(false);
            _currentMapGraphicRaycaster.enabled = false;
            DisposableSingleton<TopBarController>.instance.ShowBackButton(false);
            deckBackgroundObject.SetActive(true);
        }

        // Forward spreads the slots 70 units apart per index. For example, slot 3 targets its rest
        // x + 210, and the slot group's parent moves to x = 20. Back returns every slot to its
        // rest x and the parent to 0.
        float offset = backTransition ? 0 : 70f;
        float groupOffset = backTransition ? 0 : 20f;
        
        // The slide lasts a quarter second. Each frame moves 20 × deltaTime of the remaining
        // distance. At 60 fps that is about a third per frame, so about 15 frames leave roughly
        // 0.2% of the gap. Mathf.Lerp clamps t at 1, so below 20 fps a slot jumps straight to its
        // target.
        float counter = 0.25f;

        Vector3 newPosition = Vector3.zero;
        Vector3 newGroupPosition = Vector3.zero;

        // The first slot's parent is taken as the group container, so the slot list must not be
        // empty.
        Transform parent = currentDeckSortedList[0].transform.parent;
        
        while (counter > 0f)
        {
            newGroupPosition = parent.localPosition;
            newGroupPosition.x = Mathf.Lerp(parent.localPosition.x, groupOffset, 20f * Time.deltaTime);
            parent.localPosition = newGroupPosition;
            
            for (var i = 0; i < currentDeckSortedList.Count; ++i)
            {
                // Skips slots that have no recorded rest position or whose button is null, and
                // logs a warning.
                if (collectionIconXPositions.Count <= i || currentDeckSortedList[i] == null)
                {
                    //Wont be reached probably, a test is needded.
                    Log.Warning("WorldMapUIManager CollectionTransition: backTransition: true, collectionIconXPositions.Count "+collectionIconXPositions.Count+", i "+i);
                    continue;
                }
                
                newPosition = currentDeckSortedList[i].transform.localPosition;
                newPosition.x = Mathf.Lerp(newPosition.x, collectionIconXPositions[i] + (offset * i), 20f * Time.deltaTime);
                currentDeckSortedList[i].transform.localPosition = newPosition;
            }
            
            // The loop ends on elapsed time, not on arrival, so the slots stop wherever the last
            // frame left them.
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // After the slide, deck backgrounds and energy icons are turned on when entering the view
        // and off when leaving it.
        for (int i = 0; i < currentDeckSortedList.Count; ++i)
        {
            currentDeckSortedList[i].SetDeckBackground(!backTransition);
            currentDeckSortedList[i].HireEnergyIconsLogic(false, !backTransition);
        }
        
        // Waits for the previous-button fade before the popup opens or the controller closes.
        yield return StartCoroutine(ImageFadeLogic(buttonPrevious, !backTransition));

        // Back: the raycaster is re-enabled and the sidebar fades in. The blur is hidden only when
        // that fade finishes, and HideBlurBackground still honors shouldCloseBlurBackground.
        if (backTransition)
        {
            _currentMapGraphicRaycaster.enabled = true;
            Action closeBlurFn = delegate
            {
                DisposableSingleton<WorldMapUIManager>.instance.HideBlurBackground();
            };
            
            StartCoroutine(CanvasGroupFadeLogic(sidebarButtonsCanvas, true, 3f, closeBlurFn));
        }
        
        // Forward opens the collection scene as a popup through the store popup builder.
        if (!backTransition)
        {
            // We are going forward into the collection popup
            PopupManager.ShowPopup(PopupModelBuilder.ShowStore(true, PopupSceneRegistry.CollectionScene, true));
        }
        else
        {
            // Back closes the registered collection controller, if there is one, and hides the
            // deck background and back button.
            if (collectionSceneController != null)
            {
                collectionSceneController.Close();
            }
            
            deckBackgroundObject.SetActive(false);
            DisposableSingleton<TopBarController>.instance.HideBackButton(true);
        }
        
        
        //--------------Unlock and Finish the transition
        _collectionState = (backTransition ? CollectionViewState.NORMAL : CollectionViewState.EXPANDED);
        
        // Input is re-enabled after the state is set to NORMAL or EXPANDED.
        EnableEventSystem();
        yield break;
    }

    /// <summary>
    /// Starts the sidebar fade without waiting for it.
    /// </summary>
    public void ShowSidebarButtonsElements(bool show)
    {
        StartCoroutine(CanvasGroupFadeLogic(sidebarButtonsCanvas, show));
    }


    /// <summary>
    /// Fire-and-forget wrapper around ShowBottomUIElementsCR.
    /// </summary>
    public void ShowBottomUIElements(bool show)
    {
        StartCoroutine(ShowBottomUIElementsCR(show));
    }

    /// <summary>
    /// Fades the mailbox bar. Raycast blocking, and the data refresh when showing, are applied only
    /// in the finish callback. They are therefore skipped when the canvas is already at the target
    /// alpha and no fade runs.
    /// </summary>
    public void ShowMailboxElement(bool show)
    {
        var mailboxCanvas = MailboxManager.instance.GetMailboxBarCanvas();
        if (mailboxCanvas != null)
        {
            Action closeBlurFn = delegate
            {
                mailboxCanvas.blocksRaycasts = show;

                if(show)
                {
                    MailboxManager.instance.GetValuesFromUserProfileAndUpdateBar();
                    MailboxManager.instance.mbController.CheckForTutorialNotifications();
                }
            };

            StartCoroutine(CanvasGroupFadeLogic(mailboxCanvas, show, 3f, closeBlurFn));
        }
        else
        {
            Debug.LogWarning("Trying to manage GetMailboxBarCanvas when its returning null!");
        }
    }

    /// <summary>
    /// The sidebar fade runs alongside the deck fade, which is awaited. The deck canvas is
    /// activated first so its fade is visible, then its active state is set to match show.
    /// </summary>
    IEnumerator ShowBottomUIElementsCR(bool show)
    {
        StartCoroutine(CanvasGroupFadeLogic(sidebarButtonsCanvas, show));

        deckCanvas.gameObject.SetActive(true);
        yield return StartCoroutine(CanvasGroupFadeLogic(deckCanvas, show));
        deckCanvas.gameObject.SetActive(show);        
    }

    #endregion

    #region Buttons

    /// <summary>
    /// Switches straight to the debug scene, with no idle check or curtain.
    /// </summary>
    public void DebugButtonOnClick()
    {
        SceneTransitionManager.instance.GoToScene(SceneRegistry.DebugScene);
    }

    /// <summary>
    /// Starts the back transition without waiting; the mailbox refresh and tutorial check run at
    /// once, before the slide.
    /// </summary>
    public void CollectionPreviousButtonOnClick()
    {
        DisposableSingleton<TopBarController>.instance.ShowUserRankButton(false);
        ActivateCollectionTransition(true);
        MailboxManager.instance.GetValuesFromUserProfileAndUpdateBar(true);
        MailboxManager.instance.mbController.CheckForTutorialNotifications();
    }

    /// <summary>
    /// Handles a back press and returns true when the press was used. The first matching case wins:
    /// loading curtain, blur fade, tutorial, popup, player profile, leaderboard, hero card,
    /// collection view, prebattle. False lets the caller apply its own back behavior.
    /// </summary>
    public bool PreviousButtonOnClick()
    {
        //Check if any curtain is active
        if(DisposableSingleton<LoadingManager>.instance.container.activeInHierarchy == true ) return true;
        //Check if we are in any blur background mouse rays show or hide
        if(worldmapBackgroundCRHide != null || worldmapBackgroundCRShow != null) return true;

        //else
        AudioFactory.instance.PlaySfx("SND2202");
        // A tutorial consumes the press: a forced one shows its leave message, any other is
        // hidden.
        if(Singleton<TutorialManager>.instance.CurrentTutorialExists())
        {
            if(Singleton<TutorialManager>.instance.CurrentTutorialIsForced()){
                Singleton<TutorialManager>.instance.CurrentTutorialShowLeaveMessage();
            }
            else{
                Singleton<TutorialManager>.instance.ForceTutorialHide();
            }
            return true;
        }

        // PopupManager.CloseCurrentPopUpScene's boolean result decides whether this press is
        // consumed here.
        if(PopupManager.CloseCurrentPopUpScene(true))
        {
            return true;
        }
        // Called without a null test, so a player profile controller must be registered before
        // back presses reach this point.
        if(playerProfileSceneController.IsPlayerProfileActive())
        {
            playerProfileSceneController.HandleClick();
            return true;
        }
        // A leaderboard that is open or opening is closed by the press.
        if(IsLeaderboardExpandedOrExpanding())
        {
            CloseLeaderboard();
            return true;
        }

        // An open hero card is closed before the collection view itself.
        if(lastHeroCardId != string.Empty)
        {
            DisposableSingleton<WorldMapUIManager>.instance.HideHeroCard();
            return true;
        }
        // While the collection view is open or moving, a press starts the back transition. It
        // returns false when the scene manager does not allow going back.
        if (_collectionState != CollectionViewState.NORMAL)
        {
            if (!SceneTransitionManager.instance.isAbleToGoBack)
                return false;
            CollectionPreviousButtonOnClick();
            return true;
        }

        // The prebattle reference is not cleared here, so a registered controller takes every
        // later press that reaches this point.
        if (prebattlePopupController != null)
        {
            prebattlePopupController.Close(false);
            return true; 
        }

        return false;
    }

    //This updates the "deck roster definition" by listing the chars slots "index array"
    public void CurrentDeckSorting(List<string> sortedDeckReference = null, bool showEnergyIcons = false)
    {
        // Null means rebuild from the current cache. The copy is needed because the cache is
        // cleared on the next line.
        if (sortedDeckReference == null)
            sortedDeckReference = new List<string>(cachedDeckDefinition);

        cachedDeckDefinition.Clear();
        cachedDeckDefinition.AddRange(sortedDeckReference);

        // Resets every slot named in the reference. The reference may hold at most five entries
        // and no more than there are buttons. Non-empty ids are marked hired before ownership is
        // checked. Each SetMainDeckCharacter is started without waiting, so the slots fill in
        // parallel.
        for (int j = 0; j < sortedDeckReference.Count; j++)
        {
            deckSlotsIsHiredList[j] = false;
            currentDeckSortedList[j].CleanButtonInstance();

            if (!string.IsNullOrEmpty(sortedDeckReference[j]))
            {
                deckSlotsIsHiredList[j] = true;
                StartCoroutine(SetMainDeckCharacter(j, showEnergyIcons));
            }
        }
    }

    /// <summary>
    /// Hires the target Character instance if possible.
    /// </summary>
    /// <returns>Returns true if its was proper to hire/re-hire, the input characterInstance represent</returns>
    /// <param name="characterInstance">Character instance Id find.</param>
    public bool HeroSlotHiring(bool isHiring, string characterInstance, int rank)
    {
        //Check if the controller exist
        if (collectionSceneController != null)
        {
            //here we will need to manage thins according the collection state (upgrade state etc)
            if (isHiring)
            {
                // Hiring always targets the first slot whose flag is false.
                int emptySlotFind = deckSlotsIsHiredList.FindIndex(x => x == false);

                //like new hire or assigning a character to an empty spot
                if (emptySlotFind != -1)
                {
                    // The collection controller decides whether the hire is allowed. The local
                    // cache and flags change only when it agrees.
                    if (collectionSceneController.HireTargetHero(isHiring, characterInstance, rank)) 
                    {
                        //Setting Config by index
                        cachedDeckDefinition[emptySlotFind] = characterInstance;
                        deckSlotsIsHiredList[emptySlotFind] = true;
                        currentDeckSortedList[emptySlotFind].CleanButtonInstance();

                        // Started without waiting; the slot is drawn with background and energy
                        // icons shown.
                        StartCoroutine(SetMainDeckCharacter(emptySlotFind, true));

                        return true;
                    }
                }
                else
                {
                    // With every slot full, a rank-0 hero is confirmed and its card opened. Any
                    // other hero gets the denied animation with the "error_fullDeck" key. Both
                    // return false.
                    if(rank == 0)  //Full deck with character not hired if he is rank 0
                    {
                        collectionSceneController.ConfirmButtonLogic();
                        DisposableSingleton<WorldMapUIManager>.instance.ShowHeroCard(characterInstance);
                        return false;
                    }
                    //This is a new not hired character but the hero list is full so enqueue all the logic in the 
                    //collection scene controller
                    StartCoroutine(collectionSceneController.DeniedMovementLogic(characterInstance, "error_fullDeck"));
                    return false;
                }
            }
            else   //deshire - check if it can be realocated and realocate
            {
                //Avoiding deck less 
                if (deckSlotsIsHiredList.FindAll(x=>x==true).Count <= 1)
                {
                    // Removing a hero is refused while one or fewer slots are hired, so the deck
                    // never drops to empty through this path.
                    Log.Debug("Deck must have at least one element!");
                    return false;
                }

                // Looks up the slot by id; an id not in the cache returns false without asking the
                // controller.
                int currentCachedDeckFind = cachedDeckDefinition.FindIndex(x => x == characterInstance);

                if (currentCachedDeckFind != -1)//just in case
                {
                    // On success the slot is emptied but not compacted, so the next hire reuses
                    // this first free index.
                    if (collectionSceneController.HireTargetHero(isHiring, characterInstance, rank))
                    {
                        //clean character data of the currently deck
                        cachedDeckDefinition[currentCachedDeckFind] = string.Empty;
                        deckSlotsIsHiredList[currentCachedDeckFind] = false;
                        currentDeckSortedList[currentCachedDeckFind].CleanButtonInstance();
                        
                        return true;
                    }
                }
            }
        }

        // Reached when no collection controller is registered or when the controller refused.
        return false;
    }

    /// <summary>
    /// Covers the screen with the loading curtain, then opens the comic scene for the given
    /// chapter.
    /// </summary>
    IEnumerator GotoComicStoreCoroutine(PveChapterDM lastPlayableChapter)
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        SceneTransitionManager.instance.GoToScene(
            new ComicSceneController.Model()
            { 
                chapterDM = lastPlayableChapter 
            }, 
            SceneRegistry.ComicScene);
    }

    /// <summary>
    /// Shows the pre battle.
    /// </summary>
    /// <param name="playAction">Delegate with this params: List Power Ids, Tower Id, flag to show/hide Towers</param>
    public void ShowPreBattle(System.Action<List<string>,string> playAction)
    {
        // Input stays disabled until ShowPrebattleLogic finishes its steps.
        EventInputSystem.instance.DisableEventSystem();

        Log.Debug("Play button...!");
        StartCoroutine(ShowPrebattleLogic(playAction));
    }

    /// <summary>
    /// Hides the blur, mailbox, sidebar and deck, waiting for the deck fade. It then shows the back
    /// button, hides the rank button and opens the prebattle popup with the play action.
    /// </summary>
    IEnumerator ShowPrebattleLogic(System.Action<List<string>,string> playAction)
    {
        DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();
        ShowMailboxElement(false);
        yield return StartCoroutine(ShowBottomUIElementsCR(false));

        DisposableSingleton<TopBarController>.instance.ShowBackButton(false);
        DisposableSingleton<TopBarController>.instance.HideUserRankButton();
        PopupManager.ShowPopup(PopupModelBuilder.PrebattlePopup(playAction));
        // The currency bar uses WorldMap mode when no PvE stage is pending and Adventure mode
        // otherwise; it is skipped when no currency group exists.
        if(DisposableSingleton<CurrencyButtonGroupController>.instance != null){
            if(MissionProgressManager.instance.currentStagePrebattleData == null)
            {
                DisposableSingleton<CurrencyButtonGroupController>.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.WorldMap);
            }else{
                DisposableSingleton<CurrencyButtonGroupController>.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.Adventure);
            }
        }
        // Re-arms the store latch and re-enables input disabled in ShowPreBattle.
        storeButtonEnabled = true;
        EnableEventSystem();
    }
    #endregion

    #region Navigation Button Events
    /// <summary>
    /// Goes through GoToMissionMapScene, so the idle and current-scene checks still apply.
    /// </summary>
    public void ShowCurrentMissionsChapter()
    {
        GoToMissionMapScene();
    }

    /// <summary>
    /// Ignored unless ScreenIdle passes.
    /// </summary>
    public void ShowChapterSelectionPopUp()
    {
        if (ScreenIdle())
        {
            AudioFactory.instance.PlaySfx("SND6002");
            PopupManager.ShowPopup(PopupModelBuilder.ShowChapterSelectionPopUp(string.Empty, PopupSceneRegistry.ChapterSelectionPopUp));
        }
    }

    /// <summary>
    /// Ignored unless ScreenIdle passes; the latch is not used here.
    /// </summary>
    public void TokenStoreButtonLogic()
    {
        if (ScreenIdle())
        {
            Log.Debug("Token Store button pressed!");
            AudioFactory.instance.PlaySfx("SND2003");
            StartCoroutine(TokenStoreButtonLogicRoutine());
        }
    }

    /// <summary>
    /// Ignored unless ScreenIdle passes, and the latch blocks further taps until ShowPrebattleLogic
    /// resets it.
    /// </summary>
    public void StoreButtonLogic()
    {
        if (ScreenIdle() && storeButtonEnabled)
        {
            storeButtonEnabled = false;
            Log.Debug("Store button pressed!");
            AudioFactory.instance.PlaySfx("SND2003");
            StartCoroutine(StoreButtonLogicRoutine());
        }
    }

    /// <summary>
    /// Forwards to StoreRefactorButtonLogicRoutine and waits for it.
    /// </summary>
    IEnumerator StoreButtonLogicRoutine(StoreCardType targetStore = StoreCardType.MAX)
    {
        yield return StartCoroutine(StoreRefactorButtonLogicRoutine());
    }

    /// <summary>
    /// Shows the curtain and destroys the top bar. It then records the current scene as the store's
    /// previous scene, waits for transition locks to clear and opens the store.
    /// </summary>
    IEnumerator TokenStoreButtonLogicRoutine()
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        Destroy(DisposableSingleton<TopBarController>.instance.gameObject);

        var storeModel = new StoreSceneController.StoreSceneModel();
        storeModel.lastScene = SceneTransitionManager.currentSceneModel.scene;
        
        while (SceneTransitionManager.instance.LockTransitions)
        {
            yield return null;
        }
        
        SceneTransitionManager.instance.GoToScene(storeModel, SceneRegistry.StoreScene);
    }

    /// <summary>
    /// Shows the curtain and destroys the top bar. Unity applies Destroy later in the frame, so the
    /// loop also waits until the top bar instance no longer reads as non-null.
    /// </summary>
    IEnumerator StoreRefactorButtonLogicRoutine()
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        Destroy(DisposableSingleton<TopBarController>.instance.gameObject);

        var storeModel = new StoreSceneRefactorController.StoreSceneRefactorModel();
        
        while (SceneTransitionManager.instance.LockTransitions || DisposableSingleton<TopBarController>.instance != null)
        {
            yield return null;
        }

        SceneTransitionManager.instance.GoToScene(storeModel, SceneRegistry.StoreSceneRefactor);
    }

    /// <summary>
    /// Takes the same idle and latch checks as StoreButtonLogic; the arena flag picks which store
    /// card type is passed on.
    /// </summary>
    public void MailboxStoreButtonLogic(bool arena)
    {
        if (ScreenIdle() && storeButtonEnabled)
        {
            storeButtonEnabled = false;
            Log.Debug("Mailbox: Store button pressed!");
            if(!arena)
            {
                StartCoroutine(StoreButtonLogicRoutine(StoreCardType.DAILY));
            }
            else
            {
                StartCoroutine(StoreButtonLogicRoutine(StoreCardType.ARENA));
            }
        }
    }

    /// <summary>
    /// Starts WaitForEndOfCurtain without waiting for it.
    /// </summary>
    public void ShowCurrencyGroup()
    {
        StartCoroutine(WaitForEndOfCurtain());
    }

    /// <summary>
    /// Polls each frame until the curtain is hidden, then shows the stage tutorial at the stadium
    /// position with ClickOnStage as its action.
    /// </summary>
    public IEnumerator WaitForEndOfCurtain()
    {
        while(CurtainManager.instance.curtainStatus != CurtainManager.CurtainStatus.HIDDEN)
        {
            yield return new WaitForEndOfFrame();
        }
        
        Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00001", _stadiumPosition, true, ClickOnStage);
    }

    /// <summary>
    /// Ignored unless ScreenIdle passes.
    /// </summary>
    public void MailboxCollectRewardsButtonLogic()
    {
        if (ScreenIdle())
        {
            Log.Debug("Collect Rewards button pressed!");
            StartCoroutine(ShowCollectRewardsFromMailbox());
        }
    }

    /// <summary>
    /// Hides the mailbox and bottom UI, waits for the deck fade, then shows the back button and
    /// opens the rewards popup.
    /// </summary>
    IEnumerator ShowCollectRewardsFromMailbox()
    {
        ShowMailboxElement(false);
        yield return StartCoroutine(ShowBottomUIElementsCR(false));
        DisposableSingleton<TopBarController>.instance.ShowBackButton(false);
        PopupManager.ShowPopup(PopupModelBuilder.CollectRewardsPopUp(false));
    }

    /// <summary>
    /// Ignored unless ScreenIdle passes.
    /// </summary>
    public void MailboxPromoBannerButtonLogic()
    {
        if (ScreenIdle())
        {
            Log.Debug("Promo Banner button pressed!");
            StartCoroutine(ShowPromoBannerFromMailbox());
        }
    }

    /// <summary>
    /// Hides the mailbox and bottom UI, waits for the deck fade, then opens the promo popup. The
    /// callback refreshes the mailbox bar and restores both the mailbox and the bottom UI.
    /// </summary>
    IEnumerator ShowPromoBannerFromMailbox()
    {
        ShowMailboxElement(false);
        yield return StartCoroutine(ShowBottomUIElementsCR(false));
        
        Action cb = delegate{
            MailboxManager.instance.GetValuesFromUserProfileAndUpdateBar(false);
            MailboxManager.instance.mbController.UpdateDisplayOfPromoIconNotification();
            ShowMailboxElement(true);
            StartCoroutine(ShowBottomUIElementsCR(true));
        };

        PopupManager.ShowPopup(PopupModelBuilder.ShowPromoBannerPopup(cb, true));
    }

    /// <summary>
    /// Stops raycasts on the mailbox at once, because the fade only changes interactable. It then
    /// starts the forward collection transition. An unconfigured mailbox aborts with a warning.
    /// </summary>
    public void MailboxCollectionButtonLogic()
    {
        if (ScreenIdle())
        {
            var mailboxCanvas = MailboxManager.instance.GetMailboxBarCanvas();

            if(mailboxCanvas == null)
            {
                Log.Warning("MailboxCollectionButtonLogic: trying to show mailbox when its controller is null! Probably, MailboxManager it's still not configured.");
                return;
            }

            Log.Debug("Collect Rewards button pressed!");
            StartCoroutine(CanvasGroupFadeLogic(mailboxCanvas, false));
            mailboxCanvas.blocksRaycasts = false;
            ActivateCollectionTransition();
        }
    }
    #endregion

    #region Activate and Dissable group 
    /// <summary>
    /// Every path that ends a UI action in this class re-enables input through here.
    /// </summary>
    void EnableEventSystem()
    {
        EventInputSystem.instance.EnableEventSystem();
    }

    /// <summary>
    /// Fire-and-forget wrappers around ShowAllUI and HideAllUI.
    /// </summary>
    public void HandleShowAllUI(bool force = false)
    {
        StartCoroutine(ShowAllUI(force));
    }

    public void HandleHideAllUI(bool force = false)
    {
        StartCoroutine(HideAllUI(force));
    }
    
    /// <summary>
    /// Activates the root first. A forced show sets it fully visible and interactable at once,
    /// without touching itsAllUIHidden. A normal show fades in and then clears the flag.
    /// </summary>
    public IEnumerator ShowAllUI(bool force = false)
    {
        mainCanvasGroup.gameObject.SetActive(true);

        if (force)
        {
            mainCanvasGroup.interactable = true;
            mainCanvasGroup.alpha = 1f;
            yield break;
        }

        yield return StartCoroutine(CanvasGroupFadeLogic(mainCanvasGroup, true));
        itsAllUIHidden = false;
    }

    /// <summary>
    /// Marks the UI hidden first. A forced hide leaves the root active but invisible and
    /// non-interactive. A normal hide fades out and then deactivates it.
    /// </summary>
    public IEnumerator HideAllUI(bool force = false)
    {
        itsAllUIHidden = true;

        if (force)
        {
            mainCanvasGroup.interactable = false;
            mainCanvasGroup.alpha = 0f;
            yield break;    
        }
        
        yield return StartCoroutine(CanvasGroupFadeLogic(mainCanvasGroup, false));
        mainCanvasGroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the image alpha toward 1 or 0 by 15 × deltaTime per frame for TRANSITION_TIME / 3
    /// seconds. At 60 fps that is 0.25 per frame, and about 20 frames leave roughly 0.3% of the
    /// gap. The alpha is never snapped, and the image stays active when hidden.
    /// </summary>
    IEnumerator ImageFadeLogic(UnityEngine.UI.Image targetImage, bool show)
    {
        targetImage.gameObject.SetActive(true);
        Color greyColor = targetImage.color;
        float alphaTarget = show ? 1.0f : 0.0f;

        float counter = TRANSITION_TIME / 3f;
        while (counter > 0)
        {
            greyColor.a = Mathf.Lerp(greyColor.a, alphaTarget, 15f * Time.deltaTime);
            targetImage.color = greyColor;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    /// <summary>
    /// Fades a group from the opposite extreme to the target. Each frame covers 15 × deltaTime of
    /// the gap, stopping when within 0.005 or after TRANSITION_TIME / factor seconds. At factor 3
    /// and 60 fps, 0.75^19 ≈ 0.004, so it ends after 19 frames, just before the 0.33 s limit. It
    /// then snaps the alpha, deactivates the group if hiding and calls onFinish.
    /// </summary>
    IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show, float factor = 3.0f, Action onFinish = null)
    {
        target.gameObject.SetActive(true);

        // && binds tighter than ||, so this reads (alpha 0 and hiding) or (alpha 1 and showing).
        // That early return leaves the object active and skips onFinish.
        if (target.alpha == 0.0f && !show || target.alpha == 1.0f && show) yield break;
        

        // A group caught mid-fade jumps to the start extreme here, instead of continuing from its
        // current alpha.
        float showAlpha = show ? 0.0f : 1.0f;
        target.alpha = showAlpha;
        // While the fade runs, interactable is the opposite of its final value; it takes its final
        // value only after the loop.
        target.interactable = !show;
        target.gameObject.SetActive(true);
        float alphaTarget = show ? 1.0f : 0.0f;

        float counter = TRANSITION_TIME / factor;
        while (counter > 0)
        {
            showAlpha = Mathf.Lerp(showAlpha, alphaTarget, 15f * Time.deltaTime);
            target.alpha = showAlpha;

            counter -= Time.deltaTime;

            if (Mathf.Abs(alphaTarget - showAlpha) < 0.005f) break;

            yield return new WaitForEndOfFrame();
        }

        target.alpha = alphaTarget;
        target.interactable = show;
        
        if (!show)
        {
            target.gameObject.SetActive(false);
        }

        if (onFinish != null)
        {
            onFinish();
        }
        yield break;
    }
    #endregion

    #region Screen State

    /// <summary>
    /// To check if a complex operation has scene began and the world map scene must be freezed off events
    /// </summary>
    /// <param name="bFlag">actually is mere a boolean flag, if you still use true, you must once use false.</param>
    public void SetGuidedScreenOnTransition(bool bFlag)
    {
        // While true, ScreenIdle returns false and the idle-gated buttons do nothing; a caller
        // that sets it must clear it again.
        screenComplexSceneTransitionInProgress = bFlag;
    }

    /// <summary>   
    /// Check if no popups are on and no other user action is making a difference in the proper input of the scene
    /// KeyEventFunctionForButton for this scene, all must be based in this
    /// </summary>
    public bool ScreenIdle()
    {
        // Any open popup makes the screen busy.
        if (PopupManager.TotalPopupCount > 0) return false;
        if (playerProfileSceneController != null && playerProfileSceneController.IsPlayerProfileActive()) return false;
        // The leaderboard controller is called without a null test, so it must be registered
        // before ScreenIdle is used.
        if (leaderboardController.IsLeaderboardActive()) return false;
        // Any registered collection controller counts as busy, whatever its visible state.
        if (collectionSceneController != null) return false;
        // The curtain must be fully hidden; a curtain in any other state counts as busy.
        if (CurtainManager.instance.controller.status != CurtainManager.CurtainStatus.HIDDEN) return false;
        if (screenComplexSceneTransitionInProgress) return false;

        return true;
    }
    #endregion

    #region Leaderboard Event Triggers

    /// <summary>
    /// Opens the leaderboard on its user rank section.
    /// </summary>
    public void OpenLeaderboard()
    {
        leaderboardController.OpenLeaderboardFn(LeaderboardController.ActiveSection.USERRANK);
    }

    public void OpenUserRankLeaderboard()
    {
        leaderboardController.OpenUserRankLeaderboard();
    }

    public void OpenRewardsLeaderboard()
    {
        // Opens the leaderboard on its rewards section.
        leaderboardController.OpenLeaderboardFn(LeaderboardController.ActiveSection.REWARDS);
    }

    /// <summary>
    /// Runs the top bar's close effect before asking the controller to close.
    /// </summary>
    public void CloseLeaderboard()
    {
        DisposableSingleton<TopBarController>.instance.CloseLeaderboardEffect();
        leaderboardController.CloseLeaderboardFn();
    }

    /// <summary>
    /// Check if the leaderboard is closing or already closed, its simple check a flag
    /// </summary>
    public bool IsLeaderboardClosedOrClosing()
    {
        return leaderboardController.IsLeaderboardClosedOrClosing();
    }

    public bool IsLeaderboardExpandedOrExpanding()
    {
        return leaderboardController.IsLeaderboardExpandedOrExpanding();
    }

    public bool IsLeaderboardExpanded()
    {
        return leaderboardController.IsLeaderboardExpanded();
    }

    /// <summary>
    /// Check if the leaderboard is active or not, using a bool for that instead off "liveReference" but same thing... until..., whatever
    /// </summary>
    public bool IsLeaderboardClosed()
    {
        // Closed here means the controller reports itself inactive.
        return !leaderboardController.IsLeaderboardActive();
    }

    #endregion

    #region Stadium Clicking & Analytics
    /// <summary>
    /// The rank button is hidden even when the screen is busy and the click is ignored. With
    /// exactly zero tickets, a popup offers the ticket store and the rank button returns. Otherwise
    /// the prebattle opens with an action that starts the PvP stage.
    /// </summary>
    public void ClickOnStage()
    {
        DisposableSingleton<TopBarController>.instance.HideUserRankButton();
        if (!ScreenIdle())
        {
            return;
        }
        AudioFactory.instance.PlaySfx("SND2001");

        if(DisposableSingleton<CurrencyButtonGroupController>.instance.ticketAmount == 0)
        {
            string title = Singleton<AppLocalization>.instance.Get("buy_tickets_popup_title");
            string desc = Singleton<AppLocalization>.instance.Get("buy_tickets_popup_desc");

            PopupManager.ShowPopup(PopupModelBuilder.CancelOk(title, desc, 
                ()=>{DisposableSingleton<CurrencyButtonGroupController>.instance.ShowCurrencyStoreButton((int)Currency.TICKET, null);},
                null,
                PopupSceneRegistry.InfoTestPopup
                ));

            DisposableSingleton<TopBarController>.instance.ShowUserRankButton(false);
            return;
        }
        else{

            // The prebattle popup calls this with the chosen power ids and tower id.
            Action<List<string>, string> playAction = delegate (List<string> param1, string param2)
            {
                StartCoroutine(BeginPvPStage(param1, param2));
            };

            DisposableSingleton<WorldMapUIManager>.instance.ShowPreBattle(playAction);
        }

    }

    /// <summary>
    /// Unlike ClickOnStage, it has no idle or ticket check; it opens the prebattle at once with the
    /// PvE start action.
    /// </summary>
    public void ClickOnPvEStage()
    {
        AudioFactory.instance.PlaySfx("SND2001");

        Action<List<string>, string> playAction = delegate (List<string> param1, string param2)
        {
            StartCoroutine(BeginPvEStage(param1, param2));
        };

        DisposableSingleton<WorldMapUIManager>.instance.ShowPreBattle(playAction);
    }

    /// <summary>
    /// Waits for SetBeginStage, which blocks input and covers the screen. It then picks the tower,
    /// fills the player side of the report and asks the session manager to begin PvP. The callback
    /// builds the battle scene model, fills the opponent side, sends the report and changes scene.
    /// </summary>
    IEnumerator BeginPvPStage(List<string> selectedPowersId, string selectedTowerId)
    {
        yield return StartCoroutine(SetBeginStage(false));

        // A null tower id falls back to the profile's current tower.
        selectedTowerId = selectedTowerId == null ? Singleton<UserProfileManager>.instance.userProfile.currentTowerId : selectedTowerId;

        //ids of powers are populated previously in PreBattlePopupController.cs
		List<string> powersLS = selectedPowersId;
		
        preBattleGather.playerPowerIds = powersLS;
        preBattleGather.playerVessel = Singleton<UserProfileManager>.instance.userProfile.ownedTowers.TryGetValue(selectedTowerId);

        Singleton<SessionManager>.instance.PvpBegin(
            response =>
            {
                var sceneModel = new MiniGameSceneModel()
                    {
                        gameType = GameType.PLAYER_VS_CPU,
                        powers = selectedPowersId,
                        terrainId = response.payload.id,
                        stageDef = response.payload, 
                        loots = response.payload.loots,
                        battleType = MiniGameBattleType.PVP,
                        
                    
                        enemyDeck = response.payload.opponentDeck,
                        enemyPicUrl = response.payload.opponentfFbPicURL,
                        enemyLevel = response.payload.opponentLevel,
                        enemyName = response.payload.opponentName,
                        enemyAPPoints = response.payload.arenaPoints, 
                        enemyDeckPower = response.payload.opponentDeckPower,
                        heroDeckPower = response.payload.deckPower
                    };

                // The opponent power id list is always sent empty.
                List<string> oppPowerIdsLS = new  List<string>(); 
                preBattleGather.oppPowerIds = oppPowerIdsLS;
                preBattleGather.oppIsBot = response.payload.isBot;
                preBattleGather.oppVessel = response.payload.opponentTower;
                preBattleGather.oppId = response.payload.opponentId.ToString();
                preBattleGather.oppName = response.payload.opponentName;
                preBattleGather.oppDeckPower = response.payload.opponentDeckPower;
                preBattleGather.oppEventPoints = response.payload.arenaPoints;

                preBattleGather.opponentDeck = response.payload.opponentDeck;
                preBattleGather.playerDeckPower = response.payload.deckPower;

                // Must run after the fields above are filled, because it adds the remaining fields
                // and sends the report.
                SendAnalytics();

                // The VS loading screen gets the same scene model before the scene change.
                Singleton<LoadingVsController>.instance.FinishConfigure(sceneModel);
                SceneTransitionManager.instance.GoToScene(sceneModel, SceneRegistry.MiniGameScene);
            }, selectedPowersId, Singleton<UserProfileManager>.instance.userProfile.deck,
            selectedTowerId);
    }

    /// <summary>
    /// Same flow for PvE. The stage id comes from the current prebattle data, read before the
    /// request, and the terrain comes from the current stage data inside the callback.
    /// </summary>
    IEnumerator BeginPvEStage(List<string> selectedPowersId, string selectedTowerId)
    {
        yield return StartCoroutine(SetBeginStage(true));

        selectedTowerId = selectedTowerId == null ? Singleton<UserProfileManager>.instance.userProfile.currentTowerId : selectedTowerId;

        //ids of powers are populated previously in PreBattlePopupController.cs
        List<string> powersLS = selectedPowersId;
        
        prePVEBattleGather.playerPowerIds = powersLS;
        prePVEBattleGather.playerVessel = Singleton<UserProfileManager>.instance.userProfile.ownedTowers.TryGetValue(selectedTowerId);

        var pveData = MissionProgressManager.instance.currentStagePrebattleData;
        Log.Debug("PvE Stage Begin! Target: "+pveData.pveStageDataId);

        Singleton<SessionManager>.instance.PveBegin(
            response =>
            {
                var stageDM = MissionProgressManager.instance.currentStageData;
                var sceneModel = new MiniGameSceneModel()
                {
                    enemyDeck = response.payload.opponentDeck,
                    terrainId = stageDM.terrainId,
                    gameType = GameType.PLAYER_VS_WAVE,
                    powers = selectedPowersId,
                    stageDef = response.payload,
                    enemyDeckPower = response.payload.opponentDeckPower,
                    battleType = MiniGameBattleType.PVE
                };
                     
                prePVEBattleGather.enemyVessel = response.payload.opponentTower;
                prePVEBattleGather.enemyDeckPower = response.payload.opponentDeckPower;
                prePVEBattleGather.enemyDeck = response.payload.opponentDeck;
                // Player deck power comes from the local profile here, not from the server
                // response.
                prePVEBattleGather.playerDeckPower = Singleton<UserProfileManager>.instance.userProfile.GetDeckPower();
                
                // The possible loot list is looked up for the same stage id sent in the request.
                prePVEBattleGather.pveRewardIds = MissionProgressManager.instance.GetPossibleLoot(MissionProgressManager.instance.currentStagePrebattleData.pveStageDataId);
                
                SendPVEAnalytics();

                SceneTransitionManager.instance.GoToScene(sceneModel, SceneRegistry.MiniGameScene);
            }, pveData.pveStageDataId, selectedPowersId, selectedTowerId);
    }


    /// <summary>
    /// Stores the current arena week, points, league and win streak in GameStateVariables. It then
    /// closes the popup, disables input, waits for the loading curtain and saves profile stats.
    /// Input is not re-enabled here.
    /// </summary>
    public IEnumerator SetBeginStage(bool isPveLoading = false)
    {
        Singleton<GameStateVariables>.instance.lastPlayerArenaWeekPlayed = ClientDataModel.currentWeekDM;
        Singleton<GameStateVariables>.instance.lastPlayerArenaPoints = Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;
        Singleton<GameStateVariables>.instance.lastPlayerArenaLeague = Singleton<ArenaLeagueLevelsManager>.instance.GetPlayerCurrentArenaLeague();
        Singleton<GameStateVariables>.instance.lastPlayerWinningStreaks = Singleton<UserProfileManager>.instance.userProfile.basicUserData.consecutiveWins;
        PopupManager.CloseCurrentPopUpScene(false);

        EventInputSystem.instance.DisableEventSystem();

        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew(true, isPveLoading));
        SaveUserProfileRelevantValues();
    }

    /// <summary>
    /// Saves hero stats, coins and XP through the profile manager.
    /// </summary>
    public void SaveUserProfileRelevantValues()
    {
        Singleton<UserProfileManager>.instance.SaveCurrentHeroesStats();
        Singleton<UserProfileManager>.instance.SaveCurrentUserCoinsAmount();
        Singleton<UserProfileManager>.instance.SaveCurrentUserXpAmount();
    }

    /// <summary>
    /// Completes the PvP report with battle id, event points and deck. The ticket count is the
    /// configured per-stage requirement, not a counted spend.
    /// </summary>
    void SendAnalytics()
    {
        float currEventPoints = Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;
        CharacterDefinition[] currentDeck = Singleton<UserProfileManager>.instance.userProfile.GetPlayerDeck();
        preBattleGather.battleId = ReportingUtils.GetCurrentBattleId();
        preBattleGather.qtyTicketsSpent = ClientDataModel.current.storeConfigDM.ticketRequirementPerStage;
        preBattleGather.playerEventPoints = currEventPoints;
        preBattleGather.playerHeroes = currentDeck;
        Reporting.PvpBegin(preBattleGather);
    }

    /// <summary>
    /// Completes the PvE report. The currency name and type are both the currency object's
    /// ToString, and the daily win and reset counts are read for the current stage.
    /// </summary>
    void SendPVEAnalytics()
    {
        var stageDataDM = MissionProgressManager.instance.currentStagePrebattleData;
        CharacterDefinition[] currentDeck = Singleton<UserProfileManager>.instance.userProfile.GetPlayerDeck();
        
        var currencyDM = MissionProgressManager.instance.GetCurrencyById(stageDataDM.currencyId);
        var chapterDM = stageDataDM.pveChapterDM;
        
        int dailyWinCount = MissionProgressManager.instance.GetStageDailyWinsCount(stageDataDM.pveStageDataId);
        int currentResetDailyWins = MissionProgressManager.instance.GetResetTimes(stageDataDM.pveStageDataId);

        prePVEBattleGather.battleId = ReportingUtils.GetCurrentBattleId();
        prePVEBattleGather.currencySpent = new ReportingUtils.CurrencySpent();
        prePVEBattleGather.currencySpent.id = stageDataDM.currencyId;
        prePVEBattleGather.currencySpent.name = currencyDM.ToString();
        prePVEBattleGather.currencySpent.qty = stageDataDM.currencyCost;
        prePVEBattleGather.currencySpent.type = currencyDM.ToString();
        prePVEBattleGather.playerHeroes = currentDeck;
        prePVEBattleGather.chapterId = chapterDM.chapterId;
        prePVEBattleGather.stageDataId = stageDataDM.pveStageDataId;
        prePVEBattleGather.currentDailyWins = dailyWinCount;
        prePVEBattleGather.currentResetDailyWins = currentResetDailyWins;
        prePVEBattleGather.fromHowToGet = Singleton<GameStateVariables>.instance.IsUsingFromDNASceneForPveStage(stageDataDM.pveStageDataId);

        Reporting.PveBegin(prePVEBattleGather);
    }

    /// <summary>
    /// Server timestamp taken when a hero card opens. TimeUtility.ServerTs is stored in a long, so
    /// it is integral, and the elapsed time divided by 1000 truncates; for example, a difference of
    /// 2500 gives 2.
    /// </summary>
    long openCardTime;

    void PrepareOpenHeroCardAnalytics()
    {
        //reset
        openCardTime = TimeUtility.ServerTs;
    }

    /// <summary>
    /// Builds and sends the card-view report for a hero. For an id the player does not own,
    /// heroInfo stays unset and stateHero keeps its default, but elapsed time and highlight are
    /// still sent.
    /// </summary>
    void ReportOpenHeroCard(string charInstanceId)
    {
        ReportingUtils.OpenHeroCard report = new ReportingUtils.OpenHeroCard();
        report.elapsedTime = (TimeUtility.ServerTs - openCardTime)/1000;

        CharacterDefinition heroInstance;
        if(Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue(
            charInstanceId, 
            out heroInstance
        ))
        {
            report.heroInfo = new ReportingUtils.HeroCollectionInfo();
            report.heroInfo.heroId = heroInstance.characterDM.characterId;
            report.heroInfo.heroName = heroInstance.characterDM.characterName;
            report.heroInfo.heroType = heroInstance.characterDM.characterType.ToString();
            report.heroInfo.heroRarity= heroInstance.rarity.ToString();
            report.heroInfo.heroClass= heroInstance.characterDM.characterClass.ToString();
            report.heroInfo.heroAttackType= heroInstance.characterDM.characterAttackType.ToString();
            report.heroInfo.heroHp= heroInstance.hp;
            report.heroInfo.heroAttack= heroInstance.atk;
            report.heroInfo.heroAttackSpeed= heroInstance.atkSpeed;
            report.heroInfo.heroMoveSpeed= heroInstance.moveSpeed;
            report.heroInfo.heroLevel= heroInstance.level;
            report.heroInfo.heroRank= heroInstance.rank;
            
            // stateHero is true exactly when the hero's rank is 0.
            report.stateHero = heroInstance.rank == 0 ? true:false;
        }

        // Highlighted means the id is in the profile manager's hero notification list.
        report.isHighlighted = UserProfileManager.heroNotificationList.Contains(charInstanceId);
        
        Reporting.HeroCardOpen(report);
    }

    #endregion

    #region Socket Layer

    /// <summary>
    /// Runs only when idle and not already on the mission map. The comic scene comes first when the
    /// last playable chapter has a comic path that the COMIC storage does not yet contain;
    /// otherwise the mission map opens.
    /// </summary>
    public void GoToMissionMapScene()
    {
        if (ScreenIdle() && SceneTransitionManager.currentSceneModel.scene != SceneRegistry.MissionMapScene) { 
            AudioFactory.instance.PlaySfx("SND2004");
            var comicStore = KeyValueStorage.Instance(KeyValueStorage.Storage.COMIC);
            var lastPlayableChapter = MissionProgressManager.instance.GetLastPlayableChapter();
            if (!string.IsNullOrEmpty(lastPlayableChapter.comicPath) && !comicStore.Contains(lastPlayableChapter.chapterId))
            {
                StartCoroutine(GotoComicStoreCoroutine(lastPlayableChapter));
            }
            else
            {
                StartCoroutine(GoToMissionMapRoutine());
            }
        }
    }

    /// <summary>
    /// Opens the mission map transition scene on the given chapter, with no idle check.
    /// </summary>
    public void GoToSpecificMissionMapScene(PveChapterDM chapterDM)
    {
        StartCoroutine(GoToSpecificMissionMapRoutine(chapterDM));
    }

    /// <summary>
    /// Same, and also passes a stage id for the mission map to scroll to.
    /// </summary>
    public void GoToSpecificMissionMapSceneForceScrollToStage(PveChapterDM chapterDM, string pveStageId)
    {
        StartCoroutine(GoToSpecificMissionMapRoutine(chapterDM, pveStageId));
    }

    /// <summary>
    /// Does nothing when the world map is already the current scene.
    /// </summary>
    public void GoToWorldMapScene()
    {
        if (SceneTransitionManager.currentSceneModel.scene != SceneRegistry.WorldMapScene) { 
            StartCoroutine(GoToWorldMapRoutine());
        }
    }

    /// <summary>
    /// After the curtain covers the screen, it destroys the arena season manager and requests the
    /// mission map on the last playable chapter. It then destroys this manager, whose OnDestroy
    /// removes its subscriptions.
    /// </summary>
    IEnumerator GoToMissionMapRoutine()
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());

        Destroy(DisposableSingleton<ArenaSeasonManager>.instance);     
        MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
        missionMapModel.pveSelectedChapter = MissionProgressManager.instance.GetLastPlayableChapter();
        SceneTransitionManager.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
        Destroy(gameObject);
    }

    /// <summary>
    /// The default stage id is an empty string, which passes the null check, so a stage value is
    /// assigned unless a caller passes null.
    /// </summary>
    IEnumerator GoToSpecificMissionMapRoutine(PveChapterDM chapterDM, string pveStageId = "")
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        Destroy(DisposableSingleton<ArenaSeasonManager>.instance);     
        MissionMapTransitionController.MissionMapTransitionModel missionMapModel = new MissionMapTransitionController.MissionMapTransitionModel();
        missionMapModel.pveSelectedChapter = chapterDM;
        if (pveStageId != null)
            missionMapModel.pveSelectedStage = pveStageId;
        SceneTransitionManager.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapTransitionScene);
        Destroy(this.gameObject);
    }
    
    /// <summary>
    /// Destroys the arena season manager and this object after requesting the world map scene
    /// behind the curtain.
    /// </summary>
    IEnumerator GoToWorldMapRoutine()
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        Destroy(DisposableSingleton<ArenaSeasonManager>.instance);
        SceneTransitionManager.instance.GoToScene(SceneRegistry.WorldMapScene);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Unlike the other navigation buttons it does not consult ScreenIdle.
    /// </summary>
    public void QuestButtonLogic()
    {
        AudioFactory.instance.PlaySfx("SND2300");
        StartCoroutine(QuestButtonLogicCoroutine());
    }
    
    /// <summary>
    /// Shows the loading curtain and then switches to the player task scene.
    /// </summary>
    IEnumerator QuestButtonLogicCoroutine()
    {
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew());
        SceneTransitionManager.instance.GoToScene(SceneRegistry.PlayerTaskScene);
    }

    /// <summary>
    /// Acts only on the mission map; the bar is inactive elsewhere, as Start leaves it.
    /// </summary>
    public void ShowMiddleBar()
    {
        if(SceneTransitionManager.currentSceneModel.scene == SceneRegistry.MissionMapScene)
        {
            StartCoroutine(CanvasGroupFadeLogic(middleBarGroup, true));
        }
    }

    public void HideMiddleBar()
    {
        if(SceneTransitionManager.currentSceneModel.scene == SceneRegistry.MissionMapScene)
        {
            StartCoroutine(CanvasGroupFadeLogic(middleBarGroup, false));
        }
    }

    #endregion

    #region Tutorial Methods
    /// <summary>
    /// Highlights the close-hero-card button, offset from its position by half its sizeDelta; for
    /// example, 100×40 shifts the point by (50, -20). It needs a registered collection controller.
    /// </summary>
    public void CheckForTutorialAfterEvolve()
    {
        Vector2 btnPosition = collectionSceneController.CloseHeroCardButton.GetComponent<RectTransform>().sizeDelta;
        Singleton<TutorialManager>.instance.ShowTutorialHighlight("TE00029", collectionSceneController.CloseHeroCardButton.transform.position+ new Vector3(btnPosition.x * 0.5f, btnPosition.y * -0.5f), collectionSceneController.CloseHeroCardButtonLogic);
    }

    /// <summary>
    /// Highlights the sidebar at its transform position for the given tutorial id, with
    /// StoreButtonLogic as the action, so the idle and latch checks still apply.
    /// </summary>
    public void ActivateStoreButtonTutorials(string tutorialId)
    {
        Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight(tutorialId, sidebarButtonsCanvas.transform.position, true, StoreButtonLogic);
    }

    /// <summary>
    /// Shown only when the mission progress manager reports that the player can play missions.
    /// </summary>
    public void ActivateAdventureModeTutorial()
    {
        if(MissionProgressManager.instance.IsPlayerAbleToPlayMissions())
        {
            Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00050", missionsButtonPosition,
                true, ShowCurrentMissionsChapter);
        }
    }

    /// <summary>
    /// Unlike WaitForEndOfCurtain, this does not wait for the curtain.
    /// </summary>
    public void ForceStadiumClickTutorial()
    {
        Singleton<TutorialManager>.instance.ShowTutorialHighlight("TE00030", _stadiumPosition, ClickOnStage);
    }

    #endregion

    #region Destructor
    /// <summary>
    /// Removes both subscriptions. Removing a handler that is not subscribed leaves a C# event
    /// unchanged, so this is harmless when the daily handler has already unsubscribed itself.
    /// </summary>
    protected override void OnDestroy()
    {
        Singleton<UserProfileManager>.instance.OnDeckUpdated -= HandleOnDeckUpdated;
        Singleton<DailyLoginManager>.instance.OnDailyLoginUpdated -= HandleOnDailyLoginUpdated;
        base.OnDestroy();
    }

    #endregion
}
