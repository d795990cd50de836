/*
 * Runs the store scene as a small state machine over SceneStates. Start waits until the
 * initialization manager is online, puts the currency group into store mode, and sets up
 * StoreCardsManager with this class's buy and info handlers; it then hides the loading curtain and
 * moves to IDLE. Filter, info and buy actions run only from IDLE (filters also from
 * OFFERS_FILTER), and each moves the state away until its popup or request completes. Purchases
 * pass a currency check, an optional confirmation popup and a server request, and each ends in a
 * report. The back button exits to the scene the store was entered from.
 */
using BridaFen.Anjin;
using BridaFen.Messiah;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreSceneRefactorController : SceneController {

    public class StoreSceneRefactorModel : SceneModel {
        public StoreSceneRefactorModel() : base() { }
    }

    /// <summary>
    /// These values are used directly as the blocker canvas sortingOrder.
    /// </summary>
    private enum BlockerCanvasOrderList {
        OVER_ALL_BUT_FILTERS = -3,
        OVER_ALL_STORE = -1
    };

    enum SceneStates {
        ENTER,
        IDLE,
        OFFERS_FILTER,
        MAKING_A_REQUEST,
        OFFER_INFO_POPUP,
        EXIT = 9
    };

    /// <summary>
    /// Starts as ENTER, the enum default, so every handler gated on IDLE ignores input until
    /// FinishSceneLoading completes.
    /// </summary>
    SceneStates currentSceneState;

    /// <summary>
    /// While a purchase request is in flight, the back button invokes this instead of its normal
    /// handling.
    /// </summary>
    public Action OnBackButtonSpecialAction;

    [SerializeField]
    private Button storeBackButton;

    [SerializeField]
    private Canvas overlayInputBlockerCanvas;

    [SerializeField]
    private OffersFilterController offersFilterController;

    // Views
    [SerializeField]
    private GameObject currencyButtonGroupPrefab;
    [SerializeField]
    private Transform currencyGroupTransform;


    // Use this for initialization
    new public IEnumerator Start() {
        // Waits for boot to finish, then goes online, so the store never initialises against an
        // offline session. If already OnlineReady this block is skipped entirely.
        if (InitializationManager.instance.CurrentState < InitializationManager.State.OnlineReady) {
            while (InitializationManager.instance.CurrentState < InitializationManager.State.BootReady) { yield return null; }
            InitializationManager.instance.GoOnline();
            while (InitializationManager.instance.CurrentState < InitializationManager.State.OnlineReady) { yield return null; }
        }

        InstantiateCurrencyButtonGroup();

        //Starting the state machine of the manager
        StoreCardsManager.instance.Init();

        StoreCardsManager.instance.ConfigureBuyButtonHandler(new Action<StoreOfferDM, StepContentDM, Currency?, int>(BuyOfferPopup));
        StoreCardsManager.instance.ConfigureInfoButtonHandler(new Action<StoreOfferDM>(ShowOfferInfoPopup));

        StoreCardsManager.instance.ConfigureStoreCardControllers();

        yield return StartCoroutine(FinishSceneLoading());
    }

    //This is for back button mobiles
    public override void OnBackButton() {

        // Order matters: the curtain check comes first, then the in-flight request's special
        // action, then any open popup, and only then state-based navigation. A back press in EXIT
        // or ENTER with no popup to close does nothing.
        if (Singleton<CurtainManager>.instance.controller.IsCurtainActive()) { return; }

        if (currentSceneState == SceneStates.MAKING_A_REQUEST && OnBackButtonSpecialAction != null) {
            OnBackButtonSpecialAction();
            return;
        }

        if (PopupManager.CloseCurrentPopUpScene(true))
            return;

        if (currentSceneState == SceneStates.IDLE) {
            StoreOnBackButtonLogic();
        } else if (currentSceneState == SceneStates.OFFERS_FILTER) {

            //The filters menu is active, pressing the back button again must deactivate it.
            OnAllOffersButton();
        }
    }

    //Only accesible when current scene state is IDLE or OFFERS_FILTER.
    public void OnAllOffersButton() {
        if (currentSceneState != SceneStates.IDLE && currentSceneState != SceneStates.OFFERS_FILTER)
            return;

        // The overlay and state toggle between IDLE and OFFERS_FILTER, while the filter controller
        // gets the same ShowOffersFilter call both when opening and when closing.
        ShowOffersFilterUILogic();
        ShowHideOffersFilterLogic();
    }

    #region Logic
    IEnumerator FinishSceneLoading() {
        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());
        this.currentSceneState = SceneStates.IDLE;
    }

    void InstantiateCurrencyButtonGroup() {
        // Only switches an existing currency group to store display mode; nothing is created, and
        // with no instance the step is skipped.
        if (CurrencyButtonGroupController.instance != null) {
            CurrencyButtonGroupController.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.Store);
        }
    }

    void ShowOffersFilterUILogic() {
        if (currentSceneState == SceneStates.IDLE) {
            // The blocker goes under the filters, at sorting order -3.
            ShowOverlayElement(BlockerCanvasOrderList.OVER_ALL_BUT_FILTERS);
            currentSceneState = SceneStates.OFFERS_FILTER;
        } else if (currentSceneState == SceneStates.OFFERS_FILTER) {
            HideOverlayElement();
            currentSceneState = SceneStates.IDLE;
        }
    }

    public void SetStoreBackButtonState(bool enabled) {
        this.storeBackButton.enabled = enabled;
        // Disabling also greys the button image so the disabled state is visible.
        this.storeBackButton.image.color = enabled ? Color.white : Color.grey;
    }

    void ShowOverlayElement(BlockerCanvasOrderList overlayElementSelection) {
        overlayInputBlockerCanvas.sortingOrder = (int)overlayElementSelection;
        overlayInputBlockerCanvas.gameObject.SetActive(true);
    }

    void HideOverlayElement() {
        overlayInputBlockerCanvas.gameObject.SetActive(false);
    }

    void ShowOfferInfoPopup(StoreOfferDM storeOffer) {
        if (currentSceneState != SceneStates.IDLE)
            return;

        if (!storeOffer.showInfoPopup) {
            Log.Debug("Not showing popup info because showInfoPopup is set to false.");
            return;
        }

        currentSceneState = SceneStates.OFFER_INFO_POPUP;

        // Every path out of OFFER_INFO_POPUP runs this to return to IDLE.
        Action onClosePopUpAction = () => {
            currentSceneState = SceneStates.IDLE;
        };

        if (!string.IsNullOrEmpty(storeOffer.customInfoPopupAssetPath)) {
            PopupManager.ShowPopup(PopupModelBuilder.ShowStoreCustomInfoPopUp(onClosePopUpAction, storeOffer));
        } else {
            Log.Error("Store Info PopUp NOT IMPLEMENTED YET!");
            // Called directly here so the state does not stay in OFFER_INFO_POPUP when no popup
            // opens.
            onClosePopUpAction();
        }
    }

    // BuyOfferPopup

    void BuyOfferPopup(StoreOfferDM storeOffer, StepContentDM currentStep, Currency? offerCurrency, int offerCost) {

        if (currentSceneState != SceneStates.IDLE) {
            Log.Warning("Trying to buy when store scene is not IDLE");
            return;
        }

        if (storeOffer == null || string.IsNullOrEmpty(storeOffer.sku)) {
            Log.Error("Can't buy with storeCardOffer or sku null!");
            return;
        }

        if (currentStep == null) {
            Log.Error("Can't buy with currentStep [StepContent] null!");
            return;
        }

        // A null currency skips this funds check and, further down, the confirmation popup.
        if (offerCurrency.HasValue && !UserProfileManager.instance.HasEnoughCurrency(offerCurrency, offerCost)) {
            // Lack of some currency
            string currencyString = "currency_name_" + offerCurrency.ToString() + "_plural";
            string localizedCurrency = Singleton<AppLocalization>.instance.Get(currencyString);

            string message = Singleton<AppLocalization>.instance.Get("currency_not_enough_title");
            message = String.Format(message, localizedCurrency);

            // A TOKEN shortfall gets an informational popup whose description key uses the
            // lower-cased name, "token_notEnough_desc". Any other currency gets a confirm popup
            // carrying the currency value.
            if (offerCurrency == Currency.TOKEN &&
                offerCurrency.HasValue) {
                PopupManager.ShowPopup(PopupModelBuilder.SystemOk(Singleton<AppLocalization>.instance.Get(message), Singleton<AppLocalization>.instance.Get(offerCurrency.ToString().ToLower() + "_notEnough_desc"), PopupSceneRegistry.InfoTestPopup));

            } else {
                string hardCurrencyMessage = Singleton<AppLocalization>.instance.Get("currency_not_enough_desc");
                hardCurrencyMessage = String.Format(hardCurrencyMessage, localizedCurrency.ToLower());

                PopupManager.ShowPopup(
                    PopupModelBuilder.ShowConfirmPopUp(message, hardCurrencyMessage, offerCurrency.Value)
                );
            }
            return;
        }

        // Cancelling a confirmation restores IDLE and reports the offer with isConfirm false and
        // no contents.
        Action onClosePopUp = () => {
            currentSceneState = SceneStates.IDLE;

            SendStoreOfferReport(storeOffer, currentStep, false, null);
        };

        Action purchase = () => {
            Singleton<AudioFactory>.instance.PlaySfx(AudioSFXEnum.SND5204);
            // MAKING_A_REQUEST blocks further buys and info popups and routes the back button to
            // OnBackButtonSpecialAction until the results popup closes.
            currentSceneState = SceneStates.MAKING_A_REQUEST;

            //Now is time to do the REQUEST to the server to buy
            Singleton<SessionManager>.instance.BuyStoreOffer(response => {
                // The state returns to IDLE only when the results popup is closed, after the cards
                // are reconfigured. The report then carries the response payload as content ids.
                Action onClosePopUpResponse = () => {

                    StoreCardsManager.instance.ReConfigureCards();

                    currentSceneState = SceneStates.IDLE;

                    SendStoreOfferReport(storeOffer, currentStep, true, response.payload);
                };

                PopupManager.ShowPopup(PopupModelBuilder.ShowStoreCardResultsPopUp(response.payload, this, storeOffer.buyAnimation, storeOffer.prefabColor, onClosePopUpResponse));

                // Call SDK
                StartCoroutine(LCDController.instance.UpdateHardCurrency());
            }, storeOffer.sku);


        };

        if (!offerCurrency.HasValue) {
            purchase();
        } else {
            string title = String.Format(Singleton<AppLocalization>.instance.Get("store_card_confirmation_popup_title"), Singleton<AppLocalization>.instance.Get(currentStep.offerTitle));
            string message = String.Format(Singleton<AppLocalization>.instance.Get("store_card_confirmation_popup_message"), offerCost, offerCurrency);

            PopupManager.ShowPopup(PopupModelBuilder.ShowPurchasePopUp(offerCurrency, offerCost,
                   purchase, onClosePopUp, () => {
                       CurrencyButtonGroupController.instance.CloseCurrencyStoreButton();
                       onClosePopUp();
                       BuyOfferPopup(storeOffer, currentStep, offerCurrency, offerCost);
                   },
                   title, message));
        }
    }

    void SendStoreOfferReport(StoreOfferDM storeOffer, StepContentDM currentStep, bool isConfirm, string[] gachaContentIds) {
        ReportingUtils.StoreOfferReport report = new ReportingUtils.StoreOfferReport();
        // Cost and consumed status are read from StoreCardsManager at report time, not taken from
        // the values passed to BuyOfferPopup.
        report.consumed = StoreCardsManager.instance.IsOfferConsumed(storeOffer.sku);
        report.sku = storeOffer.sku;
        report.minPlayerLevel = storeOffer.minPlayerLevel;
        report.categoryId = storeOffer.categoryId;

        StoreCategoryDM category;
        // categoryName is left unset when the category id has no entry.
        if (ClientDataModel.current.storeCategoriesDM.TryGetValue(storeOffer.categoryId, out category)) {
            report.categoryName = category.categoryName;
        }

        StoreCardsManager.CardOfferCurrencyCost cost = StoreCardsManager.instance.GetCardOfferCurrencyCost(storeOffer.freeSpinResetTime, StoreCardsManager.instance.GetUserOfferData(storeOffer.sku), currentStep);
        report.currencyId = cost.currency.HasValue ? cost.currency.ToString() : null;
        report.amount = cost.cost;
        // An offer whose computed cost has no currency is reported as free, with currencyId null.
        report.isFree = !cost.currency.HasValue;
        report.isConfirm = isConfirm;

        // Holds one entry per id, in the same order, each being whatever the gacha content lookup
        // returns.
        if (gachaContentIds != null) {
            int index = 0;
            GachaContentDM[] gachaContents = new GachaContentDM[gachaContentIds.Length];
            foreach (string gachaContentId in gachaContentIds) {
                GachaContentDM gachaContent = ClientDataModel.current.gachaContentsDM.TryGetValue(gachaContentId);
                gachaContents[index++] = gachaContent;
            }
            report.gachaContents = gachaContents;
        }

        Reporting.StoreOfferPurchase(report);
    }

    void StoreOnBackButtonLogic() {
        // EXIT matches neither the IDLE nor the OFFERS_FILTER branch of OnBackButton, so further
        // back presses are ignored while leaving.
        currentSceneState = SceneStates.EXIT;

        Singleton<AudioFactory>.instance.PlaySfx(AudioSFXEnum.SND5207);
        Destroy(CurrencyButtonGroupController.instance.gameObject);

        switch (sceneModel.whereIComeFrom) {
            case SceneRegistry.WorldMapScene:
                StartCoroutine(BackToStadiumMap());
                break;
            case SceneRegistry.MissionMapScene:
            // Any origin other than the world map, including unlisted ones, returns to the mission
            // map.
            default:
                StartCoroutine(BackToMissionMap());
                break;
        }
    }

    IEnumerator BackToStadiumMap() {
        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew());
        Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
    }

    IEnumerator BackToMissionMap() {
        // Last target stage data is cleared before the curtain is shown, and the mission map opens
        // on the last chapter played.
        MissionProgressManager.instance.CleanLastTargetStageData();
        yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew());

        MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
        missionMapModel.pveSelectedChapter = Singleton<MissionProgressManager>.instance.GetLastChapterPlayed();
        Singleton<SceneTransitionManager>.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
    }

    void ShowHideOffersFilterLogic() {
        this.offersFilterController.ShowOffersFilter();
    }

    #endregion

}
