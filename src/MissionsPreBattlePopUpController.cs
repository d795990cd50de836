/*
 * Fills the pre-battle panel for a selected PvE stage and handles its play, nuke and tries-refill
 * buttons. Start reads the stage from model, which PvEPreBattlePopUpController assigns beforehand,
 * and builds the title, cost, enemy and loot slots, tries display and tutorial highlights. Update
 * then counts down to the daily-wins reset while all tries are used. Play and nuke both pass
 * through CheckAbilityToPlay, which may open a refill purchase, a limit notice or a
 * not-enough-currency popup instead. The isRefilling and isShowingPurchaseDialog flags ignore
 * repeated taps until a callback clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionsPreBattlePopUpController : MonoBehaviour
{

    public Text stageTitleText;
    public Text stageDescriptionText;

    [Header("Buttons")]
    public Button playButton;
    public Text playButtonCost;
    public Image currencyIcon;
    public UICurrencyTinting currencyTintingComponent;

    [Header("Nuke")]
    public GameObject nukeElements;
    public GameObject nukeButton;
    public Text nukeCurrencyAmountText;

    [Header("Tries Elements")]
    public GameObject triesElementsContainer;
    public GameObject refillTriesContainer;
    public Button refillTriesButton;
    public Text triesAmountText;
    public Text triesTimerText;

    [Header("Enemies")]
    public GameObject enemiesContainer;
    /// <summary>
    /// Number of enemy slots to fill; slots beyond the monsters found are filled with a null
    /// CharacterDM.
    /// </summary>
    public int enemiesListAmount = 5;

    [Header("Loot")]
    public GameObject lootContainer;
    /// <summary>
    /// Number of loot slots to fill; slots beyond the rewards found are filled with a null
    /// PveRewardDM.
    /// </summary>
    public int lootListAmount = 5;

    private PvEPreBattlePopUpController popUpController;

    [HideInInspector]
    public PvEStageSelectionModel model;

    private int _playCost;

    private int _dailyWinsCount;
    /// <summary>
    /// Setting the count refreshes the "count/maxTries" label; e.g. 2 with maxTries 3 shows "2/3"
    /// and clears the timer text. At or above the maximum the timer text is left for Update to
    /// fill. It reads model, so it must be set only after model is assigned.
    /// </summary>
    private int dailyWinsCount
    {
        get { return _dailyWinsCount; }
        set
        {
            _dailyWinsCount = value;

            if (triesAmountText != null)
            {
                triesAmountText.text = string.Format("{0}/{1}", _dailyWinsCount, model.pveStageDataDM.maxTries);

                if (_dailyWinsCount < model.pveStageDataDM.maxTries)
                {
                    triesTimerText.text = string.Empty;
                }
            }
        }
    }

    public int playCost
    {
        get { return _playCost; }
        // Shows the cost negated on the button, e.g. 15 becomes "-15".
        set
        {
            _playCost = value;
            playButtonCost.text = "-" + _playCost.ToString();
        }
    }

    private CurrencyDM currencyToPlayDM;
    private string _currencyToPlayId;
    public string currencyToPlayId
    {
        get { return _currencyToPlayId; }
        // The ID must be a key of currenciesDM. The icon texture loads in a coroutine on this
        // component, and only if the icon is active at that moment.
        set
        {
            _currencyToPlayId = value;
            currencyToPlayDM = ClientDataModel.current.currenciesDM[_currencyToPlayId];

            if(currencyIcon.IsActive())
            {
                StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.ConfigureTexture(currencyIcon, currencyToPlayDM.assetPath, currencyToPlayDM.bundleId));
            }
        }
    }

    /// <summary>
    /// Declared as a coroutine, but the populated path never yields, so all of it runs in the first
    /// frame.
    /// </summary>
    IEnumerator Start()
    {
        // All three parts of the model are needed; otherwise the play button and the tries block
        // are hidden and nothing else is filled in.
        if (model != null && model.pveStageDataDM != null && model.pveStageDM != null)
        {
            Log.Debug("MissionsPreBattlePopUpController: selected stageId->{0} stageDataName->{1}", model.pveStageDM.stageId, model.pveStageDataDM.stageTitle);

            #region Title and Description
            stageTitleText.text = Singleton<AppLocalization>.instance.Get(model.pveStageDataDM.stageTitle);
            stageDescriptionText.text = Singleton<AppLocalization>.instance.Get(model.pveStageDataDM.stageDescription);
            #endregion

            #region PlayButton
            playCost = model.pveStageDataDM.currencyCost;
            currencyToPlayId = model.pveStageDataDM.currencyId;
            currencyTintingComponent.currency = Singleton<MissionProgressManager>.instance.GetCurrencyById(currencyToPlayId);
            #endregion

            // Set when the tries tutorial was shown, so the second play-button highlight below is
            // skipped.
            bool isAnyTutorialDone = false;

            #region Tries
            // A maxTries of zero hides the tries block and leaves dailyWinsCount at 0, which also
            // keeps Update's countdown off because the container is inactive.
            if(model.pveStageDataDM.maxTries == 0)
            {
                triesElementsContainer.SetActive(false);
            }
            else
            {
                dailyWinsCount = Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(model.pveStageDataDM.pveStageDataId);
                triesElementsContainer.SetActive(true);
                isAnyTutorialDone = Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00055", triesAmountText.transform.position, false, null);
            }
            #endregion

            #region Enemies List
            // Requests at most enemiesListAmount IDs. A slot past the end of the list, or whose ID
            // is absent from monstersDM, gets a null CharacterDM, so InstantiateUnifiedPrefab runs
            // once per slot.
            var monsterIds = Singleton<MissionProgressManager>.instance.GetMonsterListIdsForPveStage(model.pveStageDM, enemiesListAmount, true);
            for(int i=0; i<enemiesListAmount; i++)
            {
                CharacterDM cDM = null;
                if(i < monsterIds.Count)
                {
                    string monsterId = monsterIds[i];
                    if(ClientDataModel.current.monstersDM.ContainsKey(monsterId))
                    {
                        cDM = ClientDataModel.current.monstersDM[monsterId];
                    }
                }
                Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab(cDM, enemiesContainer);
            }
            #endregion

            #region Loot List
            // A null array, or one shorter than lootListAmount, leaves the remaining loot slots as
            // null rewards.
            var pveRewardIds = Singleton<MissionProgressManager>.instance.GetPossibleLoot(model.pveStageDataDM.pveStageDataId);
            for (int i=0; i<lootListAmount; i++)
            {
                PveRewardDM pveRewardDM = null;
                if(pveRewardIds != null && i < pveRewardIds.Length)
                {
                    pveRewardDM = ClientDataModel.current.pveRewardsDM[pveRewardIds[i]];
                }

                Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab(pveRewardDM, lootContainer);
            }
            #endregion

            #region Nuke
            bool isAbleToNuke = NukeHelper.IsPlayerAbleToNuke(model.pveStageDataDM);
            if (!isAbleToNuke)
            {
                nukeElements.SetActive(false);
            }
            else
            {
                // The localized text is a format string that takes the nuke cost as its argument.
                string localizedAmount = string.Format(Singleton<AppLocalization>.instance.Get("pveprebattlepopup_nuke_amount"), model.pveStageDataDM.nukeCost);
                nukeCurrencyAmountText.text = localizedAmount;

                // Switches the currency bar to the pre-battle mode while this panel is up;
                // OnDestroy sets it back to Adventure.
                if (DisposableSingleton<CurrencyButtonGroupController>.instance != null)
                {
                    DisposableSingleton<CurrencyButtonGroupController>.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.AdventurePB);
                }
            }
            #endregion

            #region Tutorials
            // TE00052 is requested in every case, and TE00054 only when the tries tutorial TE00055
            // was not shown; a tap on either highlight calls OnPlayButtonClick.
            Singleton<TutorialManager>.instance.ShowTutorialHighlight("TE00052", playButton.transform.position, OnPlayButtonClick);
            if (!isAnyTutorialDone)
            {
                Singleton<TutorialManager>.instance.ShowTutorialHighlight("TE00054", playButton.transform.position, OnPlayButtonClick);
            }
            #endregion
        }
        else
        {
            Log.Error("No PvEStageSelectionModel. Returning.");
            EnablePlayButton(false);
            triesElementsContainer.SetActive(false);
            yield break;
        }
    }

    /// <summary>
    /// Cleared once the reset countdown ends or cannot be computed, so Update stops polling for the
    /// rest of this panel's life.
    /// </summary>
    private bool keepCheckingResetTime = true;
    void Update()
    {
        // Reads model every frame, so model and its stage data must be set before the first
        // Update. The countdown runs only for refillable stages while the tries block is visible.
        if (Singleton<MissionProgressManager>.instance.IsPvEStageRefillable(model.pveStageDataDM.pveStageDataId) &&
           triesElementsContainer.activeInHierarchy &&
           keepCheckingResetTime)
        {
            // The timer shows only once all daily tries are used; below that, the dailyWinsCount
            // setter keeps the text cleared.
            if (dailyWinsCount >= model.pveStageDataDM.maxTries)
            {
                float timeLeft = Singleton<MissionProgressManager>.instance.GetDailyWinsResetTimeLeft(model.pveStageDataDM.pveStageDataId);
                // -1 is handled as the failure value; any other negative value means the reset
                // time has already passed.
                if (timeLeft == -1)
                {
                    Log.Warning("Could not calculate time left for daily wins reset for stageDataId={0}", model.pveStageDataDM.pveStageDataId);
                    triesTimerText.text = string.Empty;
                    keepCheckingResetTime = false;
                }
                else if (timeLeft < 0)
                {
                    Log.Debug("RESETING REFILL TIMER!!!!!!!!!");

                    // Going through the setter updates the label to 0/maxTries and clears the
                    // timer text.
                    dailyWinsCount = 0;
                    keepCheckingResetTime = false; //timer has ended
                    return;
                }
                else
                {
                    // timeLeft is read as milliseconds, and hours are dropped under one hour; e.g.
                    // 3,723,000 ms shows 01:02:03 and 125,000 ms shows 02:05.
                    TimeSpan time = TimeSpan.FromMilliseconds(timeLeft);
                    
                    string formattedTimeLeft = string.Empty;
                    if(time.Hours > 0)
                    {
                        formattedTimeLeft = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
                    }
                    else
                    {
                        formattedTimeLeft = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
                    }

                    triesTimerText.text = string.Format(Singleton<AppLocalization>.instance.Get("pveprebattlepopup_missionprebattlepopup_resets"), formattedTimeLeft);
                }
            }
        }
    }

    /// <summary>
    /// DismissPopUp can close the surrounding popup only after this has been called; otherwise it
    /// just sets the blur flag.
    /// </summary>
    public void SetPopUpController(PvEPreBattlePopUpController controller)
    {
        this.popUpController = controller;
    }

    private bool isRefilling;

    private bool isShowingPurchaseDialog;

    private PurchasePopupModel purchasePopupModel;

    /// <summary>
    /// isRefilling blocks a second request until the server responds. The response callback also
    /// clears the purchase-dialog flag and rereads the daily wins from MissionProgressManager
    /// rather than from the response.
    /// </summary>
    public void OnRefillButtonTap()
    {
        if (isRefilling)
        {
            Log.Debug("OnRefillButtonTap... is refilling. Aborting interaction.");
            return;
        }

        isRefilling = true;

        Singleton<SessionManager>.instance.PvEStageRefillTries(model.pveStageDataDM.pveStageDataId, (response) =>
        {
            isRefilling = false;
            isShowingPurchaseDialog = false;
            dailyWinsCount = Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(model.pveStageDataDM.pveStageDataId);
            Singleton<LCDController>.instance.UpdateHardCurrencyWithCallback(() =>
            {
                Log.Debug("UPDATE OF HARD CURRENCY DONE!");
            });
        });
    }


    public void EnablePlayButton(bool shouldEnable = true)
    {
        playButton.gameObject.SetActive(shouldEnable);
    }

    /// <summary>
    /// Playing is gated on the stage's own currency and cost. When allowed, the popup closes with
    /// the blur background kept, and ClickOnPvEStage is called.
    /// </summary>
    public void OnPlayButtonClick()
    {
        if (CheckAbilityToPlay(Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.currencyId), model.pveStageDataDM.currencyCost))
        {
            DismissPopUp(false);
            DisposableSingleton<WorldMapUIManager>.instance.ClickOnPvEStage();
        }
    }

    public void OnNukeButtonClick()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND6101");
        DoNuke();
    }

    /// <summary>
    /// Both the first nuke and a re-nuke from the results popup come here. On success the world map
    /// UI is hidden and profile values are saved before NukeStage, whose response opens the results
    /// popup. On refusal, the UI is shown again if an earlier nuke left it hidden.
    /// </summary>
    private void DoNuke()
    {
        if (CheckAbilityToPlay(Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.nuke_currencyId), model.pveStageDataDM.nukeCost, true))
        {
            DisposableSingleton<WorldMapUIManager>.instance.HandleHideAllUI(false);
            DisposableSingleton<WorldMapUIManager>.instance.SaveUserProfileRelevantValues();

            DismissPopUp(true);

            NukeHelper.NukeStage(model.pveStageDataDM, ShowNukeResultsPopUp);
        }
        else
        {
            if (DisposableSingleton<WorldMapUIManager>.instance.itsAllUIHidden)
                OnResumeFromNuking();
        }
    }
    /// <summary>
    /// Shows the world map UI hidden by DoNuke again, reruns deck sorting and asks the profile
    /// manager to update hard currency.
    /// </summary>
    private static void OnResumeFromNuking()
    {

        DisposableSingleton<WorldMapUIManager>.instance.HandleShowAllUI(false);
        DisposableSingleton<WorldMapUIManager>.instance.CurrentDeckSorting(null, false);

        Singleton<UserProfileManager>.instance.HandleUpdateHardCurrency();
    }

    /// <summary>
    /// Analytics are sent before the results popup opens. The popup's re-nuke action plays a sound
    /// and calls DoNuke again, and its close action restores the world map UI.
    /// </summary>
    private void ShowNukeResultsPopUp(PveNukeResponseObject payload)
    {
        Action onReNukeAction = delegate ()
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND6102");
            DoNuke();
        };

        SendNukeAnalytics(model);

        PopupManager.ShowPopup(PopupModelBuilder.ShowNukeResultsPopUp(model.pveStageDataDM, payload, onReNukeAction, delegate
        {
            OnResumeFromNuking();
        }));
    }

    /// <summary>
    /// Returns true only when the action may go ahead. Each false path first shows a popup
    /// explaining why, except the duplicate-tap guard and the nuke-permission check.
    /// </summary>
    private bool CheckAbilityToPlay(Currency currencyToSpend, int cost, bool isNuking = false)
    {
        bool isRefillable = Singleton<MissionProgressManager>.instance.IsPvEStageRefillable(model.pveStageDataDM.pveStageDataId);

        // For a refillable stage with all daily tries used, the tap becomes a refill offer when
        // refills remain, or a limit notice when they do not. With tries left, it falls through to
        // the currency check.
        if (isRefillable)
        {
            if (Singleton<MissionProgressManager>.instance.IsPlayerAbleToRefillTries(model.pveStageDataDM.pveStageDataId) &&
               Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(model.pveStageDataDM.pveStageDataId) >= model.pveStageDataDM.maxTries)
            {
                if (isShowingPurchaseDialog)
                {
                    Log.Debug("OnPlayButtonClick: Is already showing purchase refill popup dialog. Aborting tap.");
                    return false;
                }

                // Set before the dialog opens so further taps are ignored. The confirm path clears
                // it through the refill response, and the other two dialog callbacks clear it
                // directly.
                isShowingPurchaseDialog = true;

                PrepareResetDailyWinsAnalytics();
                ShowPurchasePopUpDialog(Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.reset_currencyId), model.pveStageDataDM.resetCost);
                return false;
            }
            else if(!Singleton<MissionProgressManager>.instance.IsPlayerAbleToRefillTries(model.pveStageDataDM.pveStageDataId) &&
                   Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(model.pveStageDataDM.pveStageDataId) >= model.pveStageDataDM.maxTries)
            {
                PopupManager.ShowPopup(PopupModelBuilder.Ok(Singleton<AppLocalization>.instance.Get("pve_max_daily_refill_reached_t"), Singleton<AppLocalization>.instance.Get("pve_max_daily_refill_reached_m"), PopupSceneRegistry.InfoTestPopup));
                return false;
            }
        }

        // The not-enough texts are built from the enum name; e.g. Currency.TOKEN gives the key
        // currency_name_TOKEN_plural.
        string currencyNameKey = string.Format("currency_name_{0}_plural", currencyToSpend);
        string localizedCurrencyName = Singleton<AppLocalization>.instance.Get(currencyNameKey);
        string title = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_title"), localizedCurrencyName);
        string message = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_desc"), localizedCurrencyName);

        
        if (!CurrencyChecker.UserHasEnoughCurrency(currencyToSpend, cost))
        {
            // NUKE offers a store shortcut that first closes this popup and all others. TOKEN
            // shows an info popup keyed by the lower-cased name, e.g. token_notEnough_desc. Any
            // other currency gets a plain confirm popup.
            switch (currencyToSpend)
            {
                case Currency.NUKE:
                    {

                        PopupManager.ShowPopup(PopupModelBuilder.ShowConfirmPopUp(title,
                                                                                  message,
                                                                                  Singleton<AppLocalization>.instance.Get("nuke_popup_close"),
                                                                                  Singleton<AppLocalization>.instance.Get("nuke_popup_goto_store"),
                                                                                  currencyToSpend,
                                                                                  null,
                                                                                  delegate ()
                                                                                    {
                                                                                        DismissPopUp(true);
                                                                                        PopupManager.ClearAllPopUps();
                                                                                        DisposableSingleton<WorldMapUIManager>.instance.StoreButtonLogic();
                                                                                    }));
                    }                    
                    break;
                
                case Currency.TOKEN:
                    {
                        PopupManager.ShowPopup(PopupModelBuilder.SystemOk(title,
                                                                          Singleton<AppLocalization>.instance.Get(currencyToSpend.ToString().ToLower() + "_notEnough_desc"),
                                                                          PopupSceneRegistry.InfoTestPopup));
                    }
                    
                    break;

                default:

                    PopupManager.ShowPopup(PopupModelBuilder.ShowConfirmPopUp(title, message, currencyToSpend, null, null));
                    break;
            }
            
            return false;


        }

        // For a nuke, currencyToSpend is the nuke currency, and the stage's play currency and cost
        // must also be affordable. That is checked separately so the popup names the play
        // currency.
        if (isNuking)
        {
            if (NukeHelper.IsPlayerAbleToNuke(model.pveStageDataDM) == false)
                return false;

            Currency nukeCostCurrency = Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.currencyId);
            if(CurrencyChecker.UserHasEnoughCurrency(currencyToSpend, cost) && !CurrencyChecker.UserHasEnoughCurrency(nukeCostCurrency, model.pveStageDataDM.currencyCost))
            {
                currencyNameKey = string.Format("currency_name_{0}_plural", nukeCostCurrency.ToString());
                localizedCurrencyName = Singleton<AppLocalization>.instance.Get(currencyNameKey);
                title = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_title"), localizedCurrencyName);
                message = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_desc"), localizedCurrencyName);

                PopupManager.ShowPopup(PopupModelBuilder.ShowConfirmPopUp(title, message, nukeCostCurrency, null, null));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The confirm callback starts the refill and sends the reset analytics prepared in
    /// CheckAbilityToPlay. The other two callbacks clear both flags, and the last one also closes
    /// the currency store button.
    /// </summary>
    private void ShowPurchasePopUpDialog(Currency currencyToSpend, int cost)
    {
        string title = Singleton<AppLocalization>.instance.Get("purchase_popup_title");
        string message = string.Format(Singleton<AppLocalization>.instance.Get("purchase_popup_message"), cost, currencyToSpend.ToString());

        purchasePopupModel = PopupModelBuilder.ShowPurchasePopUp(currencyToSpend,
            cost,
            delegate () {
                                                                         Log.Debug("purchase callback!");
                                                                         OnRefillButtonTap();
                                                                         SendDailyWinsAnalytics();
                                                                     },
                                                                     delegate ()
                                                                     {
                                                                         Log.Debug("CANCEL purchase callback!");
                                                                         isShowingPurchaseDialog = false;
                                                                         isRefilling = false;
                                                                     },
                                                                     delegate ()
                                                                     {
                                                                         DisposableSingleton<CurrencyButtonGroupController>.instance.CloseCurrencyStoreButton();
                                                                         isShowingPurchaseDialog = false;
                                                                         isRefilling = false;
                                                                     },
                                                                     title, message);
        PopupManager.ShowPopup(purchasePopupModel);
    }

    /// <summary>
    /// Passes the blur flag to WorldMapUIManager before closing; play passes false and nuke passes
    /// true.
    /// </summary>
    private void DismissPopUp(bool shouldCloseBlurBackground)
    {
        if(DisposableSingleton<WorldMapUIManager>.instance != null)
        {
            DisposableSingleton<WorldMapUIManager>.instance.shouldCloseBlurBackground = shouldCloseBlurBackground;
        }
        if (popUpController != null)
        {
            popUpController.Close();
        }
    }

    /// <summary>
    /// Sets the currency bar back to Adventure mode, undoing the AdventurePB mode that Start sets
    /// when nuking is possible.
    /// </summary>
    public void OnDestroy()
    {
        if (DisposableSingleton<CurrencyButtonGroupController>.instance != null)
        {
            DisposableSingleton<CurrencyButtonGroupController>.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.Adventure);
        }
    }

    #region Daily Wins Reporting
    /// <summary>
    /// Built when the refill offer opens and sent when the purchase is confirmed, so the report
    /// describes the reset being bought.
    /// </summary>
    private ReportingUtils.PvEResetDailyWins pveResetDailyWinsGatherer;
    private void PrepareResetDailyWinsAnalytics()
    {
        pveResetDailyWinsGatherer = new ReportingUtils.PvEResetDailyWins();
        Currency resetCostCurrency = Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.reset_currencyId);
        // Counts the reset being offered, so 2 earlier resets make this the 3rd. isMax becomes
        // true when it reaches maxDailyResets, and stays false whenever that limit is 0 or less.
        int currentReset = Singleton<MissionProgressManager>.instance.GetResetTimes(model.pveStageDataDM.pveStageDataId) + 1;

        pveResetDailyWinsGatherer.currentReset = currentReset;
        pveResetDailyWinsGatherer.isMax = (model.pveStageDataDM.maxDailyResets > 0 && currentReset >= model.pveStageDataDM.maxDailyResets);
        pveResetDailyWinsGatherer.currencySpent = new ReportingUtils.CurrencySpent();
        pveResetDailyWinsGatherer.currencySpent.id = model.pveStageDataDM.reset_currencyId;
        pveResetDailyWinsGatherer.currencySpent.name = resetCostCurrency.ToString();
        pveResetDailyWinsGatherer.currencySpent.qty = model.pveStageDataDM.resetCost;
        pveResetDailyWinsGatherer.currencySpent.type = resetCostCurrency.ToString();

        PveChapterDM chapterDm = model.pveStageDataDM.pveChapterDM;
        pveResetDailyWinsGatherer.chapterId = chapterDm.chapterId;
        pveResetDailyWinsGatherer.stageDataId = model.pveStageDataDM.pveStageDataId;
    }
    private void SendDailyWinsAnalytics()
    {
        if(pveResetDailyWinsGatherer == null)
        {
            Log.Error("pveResetDailyWinsGatherer: report object have not been created. Impossible to send analytics!");
        }
        Reporting.PvEResetDailyWins(pveResetDailyWinsGatherer);
    }
    /// <summary>
    /// Reports nukeCost together with the stage's play currency and play cost, taking the chapter
    /// from the stage data.
    /// </summary>
    private void SendNukeAnalytics(PvEStageSelectionModel model)
    {
        if(model == null || model.pveStageDataDM == null)
        {
            Log.Error("SendNukeAnalytics: Impossible to send nuke analytics with invalid model data.");
            return;
        }

        Currency currency = Singleton<MissionProgressManager>.instance.GetCurrencyById(model.pveStageDataDM.currencyId);

        ReportingUtils.PveNukeReport pveNukeReport = new ReportingUtils.PveNukeReport();
        pveNukeReport.nukeCost = model.pveStageDataDM.nukeCost;
        pveNukeReport.chapterId = model.pveStageDataDM.pveChapterDM.chapterId;
        pveNukeReport.stageDataId = model.pveStageDataDM.pveStageDataId;
        pveNukeReport.currencySpent = new ReportingUtils.CurrencySpent();
        pveNukeReport.currencySpent.id = model.pveStageDataDM.currencyId;
        pveNukeReport.currencySpent.name = currency.ToString();
        pveNukeReport.currencySpent.qty = model.pveStageDataDM.currencyCost;
        pveNukeReport.currencySpent.type = currency.ToString();

        Reporting.PveNuke(pveNukeReport);
    }
    #endregion
}
