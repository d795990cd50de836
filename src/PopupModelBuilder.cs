/*
 * Static factory methods that each create a fresh popup data model, fill in its fields and return
 * it without showing anything; callers hand the result on, for example to PopupManager.ShowPopup
 * as SceneTransitionManager.ConfirmQuitApplication does. The generic info popups all go through
 * Full, which copies every argument onto an InfoPopupDataModel. The Cancel/OK, No/Yes and OK
 * shortcuts look up localized button labels and put the confirming action on the right button.
 * Each System* variant builds the same model through its non-system twin and then only sets
 * systemPopup. The other builders each target a dedicated model type and fix its scene to one
 * PopupSceneRegistry entry, unless a scene parameter is taken.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PopupModelBuilder
{
	/// <summary>
	/// Instances hold no state; every builder is static, so nothing here needs an instance.
	/// </summary>
	public PopupModelBuilder()
	{
	}

	/// <summary>
	/// Hands every argument to Full unchanged, then flags the result as a system popup; that flag
	/// is the only difference between the two.
	/// </summary>
	public static InfoPopupDataModel SystemFull(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, bool addDismissButton, bool ignoreBackButton, PopupSceneRegistry scene, bool backButtonTriggersRightAction = false, bool allowNewPopups = false)
	{
		InfoPopupDataModel ipdm = Full(title, message, leftLabel, leftAction, rightLabel, rightAction, addDismissButton, ignoreBackButton, scene, backButtonTriggersRightAction, allowNewPopups);
		ipdm.systemPopup = true;
		return ipdm;
	}


	/// <summary>
	/// Copies each argument onto a new InfoPopupDataModel field by field, with no checks: null
	/// labels or actions are stored as given. The two trailing options default to false, so unless
	/// asked the back button does not fire the right action and the model does not allow new
	/// popups.
	/// </summary>
	public static InfoPopupDataModel Full(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, bool addDismissButton, bool ignoreBackButton, PopupSceneRegistry scene, bool backButtonTriggersRightAction = false, bool allowNewPopups = false)
	{
		InfoPopupDataModel ipdm = new InfoPopupDataModel();
		ipdm.title = title;
		ipdm.message = message;
		ipdm.leftLabel = leftLabel;
		ipdm.leftAction = leftAction;
		ipdm.rightLabel = rightLabel;
		ipdm.rightAction = rightAction;
		ipdm.addDismissButton = addDismissButton;
		ipdm.scene = scene;
		ipdm.ignoreBackButton = ignoreBackButton;
		ipdm.backButtonTriggersRightAction = backButtonTriggersRightAction;
		ipdm.allowsNewPopups = allowNewPopups;
		return ipdm;
	}

	/// <summary>
	/// Same Cancel/OK layout as CancelOk, marked as a system popup afterwards. The scene default of
	/// 0 is the zero value of PopupSceneRegistry.
	/// </summary>
	public static InfoPopupDataModel SystemCancelOk(string title, string message, Action okAction, Action cancelAction = null, PopupSceneRegistry scene = 0)
	{
		InfoPopupDataModel ipdm = CancelOk(title, message, okAction, cancelAction, scene);
		ipdm.systemPopup = true;
		return ipdm;
	}

	/// <summary>
	/// The Cancel label and cancelAction go on the left button, the OK label and okAction on the
	/// right, so okAction is what rightAction holds. No dismiss button and no back-button handling
	/// are added, and a null cancelAction is stored as a null left action.
	/// </summary>
	public static InfoPopupDataModel CancelOk(string title, string message, Action okAction, Action cancelAction = null, PopupSceneRegistry scene = 0)
	{
		// Both labels are looked up through AppLocalization at build time and stored as strings,
		// so a language change afterwards does not alter a model that was already built.
		return Full(title, message, Singleton<AppLocalization>.instance.Get("Cancel"), cancelAction, Singleton<AppLocalization>.instance.Get("OK"), okAction, false, false, scene, false);
	}

	/// <summary>
	/// Mirrors CancelOk with the generic_no and generic_yes labels: the negative answer and
	/// noAction on the left, yesAction on the right.
	/// </summary>
	public static InfoPopupDataModel NoYes(string title, string message, Action yesAction, Action noAction = null, PopupSceneRegistry scene = 0)
	{
		return Full(title, message, Singleton<AppLocalization>.instance.Get("generic_no"), noAction, Singleton<AppLocalization>.instance.Get("generic_yes"), yesAction, false, false, scene, false);
	}

	/// <summary>
	/// Builds through Ok(title, message, scene), then sets systemPopup.
	/// </summary>
	public static InfoPopupDataModel SystemOk(string title, string message, PopupSceneRegistry scene = 0)
	{
		InfoPopupDataModel ipdm = Ok(title, message, scene);
		ipdm.systemPopup = true;
		return ipdm;
	}

	/// <summary>
	/// Single-button popup: left label and left action are null, and the right button shows the
	/// localized OK with a null action. A call with only title and message resolves to this
	/// overload, because the other Ok overload needs the bool dismiss argument.
	/// </summary>
	public static InfoPopupDataModel Ok(string title, string message, PopupSceneRegistry scene = 0)
	{
		return Full(title, message, null, null, Singleton<AppLocalization>.instance.Get("OK"), null, false, false, scene, false);
	}

	/// <summary>
	/// Builds through OkWithCallback, then sets systemPopup.
	/// </summary>
	public static InfoPopupDataModel SystemOkWithCallback(string title, string message, Action callback, PopupSceneRegistry scene = 0)
	{
		InfoPopupDataModel ipdm = OkWithCallback(title, message, callback, scene);
		ipdm.systemPopup = true;
		return ipdm;
	}

	/// <summary>
	/// Like Ok, but callback becomes the right action, tied to the OK button.
	/// </summary>
	public static InfoPopupDataModel OkWithCallback(string title, string message, Action callback, PopupSceneRegistry scene = 0)
	{
		return Full(title, message, null, null, Singleton<AppLocalization>.instance.Get("OK"), callback, false, false, scene, false);
	}

	/// <summary>
	/// The only Ok variant whose dismiss flag reaches addDismissButton; the other OK builders
	/// always pass false.
	/// </summary>
	public static InfoPopupDataModel Ok(string title, string message, bool dismiss, PopupSceneRegistry scene = 0)
	{
		return Full(title, message, null, null, Singleton<AppLocalization>.instance.Get("OK"), null, dismiss, false, scene, false);
	}

	/// <summary>
	/// Builds a force-update popup fixed to the ForceUpdatePopUp scene and flagged as system.
	/// Title, message and the UPDATE label are literal strings here rather than AppLocalization
	/// keys. Only the right button is set. The delegate captures url and reads it only when the
	/// button is pressed; it opens the link first and then quits, so the link is handed off before
	/// the application exits.
	/// </summary>
	public static ForceUpdatePopupDataModel BinaryUpdateRequired(string url)
	{
		var fupdPopUp = new ForceUpdatePopupDataModel
		{
			title = "New Content Available",
			message = "There is a new version of the game available, please update.",
			rightLabel = "UPDATE",
			scene = PopupSceneRegistry.ForceUpdatePopUp,
			systemPopup = true,
			rightAction = delegate
			{
				Application.OpenURL(url);
				QuitUtility.Quit();
			}
		};
		return fupdPopUp;
	}

	/// <summary>
	/// Sets only the dismiss flag, the scene and allowsNewPopups; unlike Full, allowNewPopups
	/// defaults to true here.
	/// </summary>
	public static StorePopupDataModel ShowStore(bool addDismissButton, PopupSceneRegistry scene, bool allowNewPopups = true)
	{
		StorePopupDataModel storeModel = new StorePopupDataModel();
		storeModel.addDismissButton = addDismissButton;
		storeModel.scene = scene;
        storeModel.allowsNewPopups = allowNewPopups;

		return storeModel;
	}

    /// <summary>
    /// Purchase confirmation model fixed to the GemConfirmPopUp scene. cbAction is stored as
    /// onCloseAction and showAsConfirmation as forceShowAsConfirmation. No title or button-text
    /// overrides are set, so those fields keep the model's defaults. offerName and offerDescription
    /// default to empty strings, not null.
    /// </summary>
    public static GemConfirmPopupDataModel ShowGemConfirmPopUp(double offerPrice, int offerAmount, Currency currencyBought,
        string storeItemId,
        bool avoidUpdateCurrenciesAfterPurchase = false,
        Action cbAction = null,
        string offerName = "",
        string offerDescription = "",
        bool allowNewPopups = true,
        bool addDismissButton = false,
        bool showAsConfirmation = false)
    {
        GemConfirmPopupDataModel gemConfirmModel = new GemConfirmPopupDataModel();
        gemConfirmModel.forceShowAsConfirmation = showAsConfirmation;
        gemConfirmModel.addDismissButton = addDismissButton;
        gemConfirmModel.offerPrice = offerPrice;
        gemConfirmModel.offerAmount = offerAmount;
        gemConfirmModel.currencyBought = currencyBought;
        gemConfirmModel.scene = PopupSceneRegistry.GemConfirmPopUp;
        gemConfirmModel.allowsNewPopups = allowNewPopups;
        gemConfirmModel.storeItemId = storeItemId;
        gemConfirmModel.avoidUpdateCurrenciesAfterPurchase = avoidUpdateCurrenciesAfterPurchase;
        gemConfirmModel.onCloseAction = cbAction;
        gemConfirmModel.offerName = offerName;
        gemConfirmModel.offerDescription = offerDescription;
        return gemConfirmModel;
    }

    /// <summary>
    /// Uses GemConfirmPopupDataModel as a general confirmation. It always forces confirmation mode
    /// and stores the title, message and both button texts as overrides. It zeroes price and amount
    /// and sets the store item id, offer name and offer description to empty strings. currencyToBuy
    /// is still stored as currencyBought, and onClose and onConfirm go to separate fields.
    /// </summary>
    public static GemConfirmPopupDataModel ShowConfirmPopUp(string title, string message,
        string cancelButtonText, string okButtonText, 
        Currency currencyToBuy, Action onClose = null, Action onConfirm = null)
    {
        GemConfirmPopupDataModel gemConfirmModel = new GemConfirmPopupDataModel();
        gemConfirmModel.overridenTitle = title;
        gemConfirmModel.overridenMessage = message;
        gemConfirmModel.overridenCancelText = cancelButtonText;
        gemConfirmModel.overridenOkText = okButtonText;
        gemConfirmModel.forceShowAsConfirmation = true;
        gemConfirmModel.addDismissButton = false;
        gemConfirmModel.offerPrice = 0;
        gemConfirmModel.offerAmount = 0;
        gemConfirmModel.currencyBought = currencyToBuy;
        gemConfirmModel.scene = PopupSceneRegistry.GemConfirmPopUp;
        gemConfirmModel.allowsNewPopups = true;
        gemConfirmModel.storeItemId = string.Empty;
        gemConfirmModel.avoidUpdateCurrenciesAfterPurchase = false;
        gemConfirmModel.onCloseAction = onClose;
        gemConfirmModel.onConfirmAction = onConfirm;
        gemConfirmModel.offerName = string.Empty;
        gemConfirmModel.offerDescription = string.Empty;
        return gemConfirmModel;
    }

    /// <summary>
    /// Shorthand for the overload above with both button texts null, so overridenCancelText and
    /// overridenOkText stay null.
    /// </summary>
    public static GemConfirmPopupDataModel ShowConfirmPopUp(string title, string message,
        Currency currencyToBuy, Action onClose = null, Action onConfirm = null)
    {
        return ShowConfirmPopUp(title, message, null, null, currencyToBuy, onClose, onConfirm);
    }

    /// <summary>
    /// Currency shop model for the CurrencyShopScene scene; the success and cancel callbacks are
    /// stored as given and may both be null.
    /// </summary>
    public static CurrencyStorePopUpDataModel ShowCurrencyStorePopUp(Currency storeCurrency, 
        Action onSuccessCallback = null, 
        Action onCancelCallback = null, 
        bool allowNewPopups = true, 
        bool addDismissButton = false)
    {
        return new CurrencyStorePopUpDataModel()
        { 
                addDismissButton = addDismissButton,
                allowsNewPopups = allowNewPopups,
                onSuccessCallback = onSuccessCallback,
                onCancelCallback = onCancelCallback,
                scene = PopupSceneRegistry.CurrencyShopScene,
                storeCurrency = storeCurrency
        };
    }

    /// <summary>
    /// Holds only the two flags and the RateUsPopUp scene.
    /// </summary>
    public static RateUsPopUpDataModel RateUsStorePopUp(bool allowNewPopups = true, bool addDismissButton = false)
    {
        return new RateUsPopUpDataModel
        {
            addDismissButton = addDismissButton,
            allowsNewPopups = allowNewPopups,
            scene = PopupSceneRegistry.RateUsPopUp
        };
    }

    /// <summary>
    /// Unlike most builders here, allowsNewPopups is fixed to true and cannot be passed in.
    /// </summary>
    public static CollectRewardsPopUpDataModel CollectRewardsPopUp(bool addDismissButton = false)
    {
        return new CollectRewardsPopUpDataModel
        {
            addDismissButton = addDismissButton,
            allowsNewPopups = true,
            scene = PopupSceneRegistry.CollectRewardsPopUp
        };
    }

    /// <summary>
    /// playAction takes a List&lt;string&gt; and a string; this builder only stores it.
    /// addDismissButton defaults to false, and allowsNewPopups is always true.
    /// </summary>
    public static PreBattlePopupDataModel PrebattlePopup(Action<List<string>, string> playAction, bool addDismissButton = false)
    {
        return new PreBattlePopupDataModel
        {
            addDismissButton = addDismissButton,
            allowsNewPopups = true,
            scene = PopupSceneRegistry.PreBattlePopup,
            playAction = playAction,
        };
    }

    /// <summary>
    /// Chooses the scene from the loot type: HERO loot goes to HeroRewardPopup, and any other type
    /// stays on EarnedLootResultsPopUp. lootData and its lootDm must be non-null, because lootType
    /// is read first. addDismissButton is always false, and comingFrom defaults to
    /// EarnedComingFrom.NULL.
    /// </summary>
    public static EarnedLootPopUpDataModel EarnedLootPopup(LootItemData lootData, 
                                                                EarnedLootPopUpDataModel.EarnedComingFrom comingFrom = EarnedLootPopUpDataModel.EarnedComingFrom.NULL,
                                                                Action onDismissAction = null, DailyBonusInfoObject dailyObject = null, bool allowsNewPopups = true)
    {
        EarnedLootPopUpDataModel earnedModel = new EarnedLootPopUpDataModel();
        earnedModel.scene = PopupSceneRegistry.EarnedLootResultsPopUp;
        if (lootData.lootDm.lootType == LootType.HERO)
        {
            earnedModel.scene = PopupSceneRegistry.HeroRewardPopup;
        }
        earnedModel.lootData = lootData;
        earnedModel.comingFrom = comingFrom;
        earnedModel.addDismissButton = false;
        earnedModel.allowsNewPopups = allowsNewPopups;
        earnedModel.onDismissAction = onDismissAction;
        earnedModel.dailyInfo = dailyObject;
        return earnedModel;
    }

    /// <summary>
    /// Same model type as EarnedLootPopup but without loot: comingFrom is LEVEL_UP, the scene is
    /// always EarnedLootResultsPopUp, and lootData and dailyInfo are left unset.
    /// </summary>
    public static EarnedLootPopUpDataModel LevelUpResultPopup(Action onDismissAction = null)
    {
        EarnedLootPopUpDataModel earnedModel = new EarnedLootPopUpDataModel();
        earnedModel.scene = PopupSceneRegistry.EarnedLootResultsPopUp;
        earnedModel.comingFrom = EarnedLootPopUpDataModel.EarnedComingFrom.LEVEL_UP;
        earnedModel.addDismissButton = false;
        earnedModel.allowsNewPopups = true;
        earnedModel.onDismissAction = onDismissAction;
        return earnedModel;
    }

    /// <summary>
    /// Carries the stage data and the nuke response object to the NukeResultsPopUp scene.
    /// onReNukeAction is required and onCloseAction is optional. Neither flag is set, so
    /// addDismissButton and allowsNewPopups keep the model's own defaults.
    /// </summary>
    public static NukeResultsPopUpModel ShowNukeResultsPopUp(PveStageDataDM pveStageDataDM, PveNukeResponseObject responseObject, Action onReNukeAction, Action onCloseAction = null)
    {
        return new NukeResultsPopUpModel
        {
            scene = PopupSceneRegistry.NukeResultsPopUp,
            pveStageDataDM = pveStageDataDM,
            nukeResponseObject = responseObject,
            onCloseAction = onCloseAction,
            onReNukeAction = onReNukeAction
        };
    }

    /// <summary>
    /// highlightedChapterId defaults to an empty string, not null; the scene can be overridden and
    /// defaults to ChapterSelectionPopUp.
    /// </summary>
    public static ChapterSelectionModel ShowChapterSelectionPopUp(string highlightedChapterId = "", PopupSceneRegistry scene = PopupSceneRegistry.ChapterSelectionPopUp)
    {
        return new ChapterSelectionModel
        {
            scene = scene,
            highlightedChapter = highlightedChapterId
        };
    }

    /// <summary>
    /// Carries both stage objects as given; allowsNewPopups is always true.
    /// </summary>
    public static PvEStageSelectionModel ShowPvEPreBattlePopUp(PveStageDataDM stageDataDM, PveStageDM stageDM, PopupSceneRegistry scene = PopupSceneRegistry.PvEPreBattlePopUp)
    {
        return new PvEStageSelectionModel
        {
            pveStageDataDM = stageDataDM,
            pveStageDM = stageDM,
            scene = scene,
            allowsNewPopups = true
        };
    }

    /// <summary>
    /// currencyToSpend is nullable, so a purchase model can be built with no currency at all; it is
    /// stored as given. The title and message overrides default to null, and only onPurchaseAction
    /// is required among the three actions.
    /// </summary>
    public static PurchasePopupModel ShowPurchasePopUp(Currency? currencyToSpend, int currencyAmount, System.Action onPurchaseAction,
        System.Action onCancelAction = null, System.Action onNotEnoughCurrencyAction = null,
        string overridenTitle = null, string overridenMessage = null)
    {
        return new PurchasePopupModel
        {
            overridenTitle = overridenTitle,
            overridenMessage = overridenMessage,
            currencyAmount = currencyAmount,
            currencyToSpend = currencyToSpend,
            onPurchaseAction = onPurchaseAction,
            onCancelAction = onCancelAction,
            onNotEnoughCurrencyAction = onNotEnoughCurrencyAction,
            scene = PopupSceneRegistry.PurchasePopUp,
            allowsNewPopups = true
        };
    }

    /// <summary>
    /// enqueuePopups is stored inverted as allowsNewPopups: the default true stores false, and
    /// passing false stores true.
    /// </summary>
    public static PromoBannerPopupDataModel ShowPromoBannerPopup(Action onRightButtonAction, bool enqueuePopups = true)
    {
        PromoBannerPopupDataModel promoBannerModel = new PromoBannerPopupDataModel();
        promoBannerModel.onRightButtonAction = onRightButtonAction;
        promoBannerModel.addDismissButton = false;
        promoBannerModel.allowsNewPopups = !enqueuePopups;
        promoBannerModel.scene = PopupSceneRegistry.PromoBannerPopUp;
        return promoBannerModel;
    }	

    /// <summary>
    /// Returns null instead of a model in two cases, each logged as an error: loot whose type is
    /// not TOWER, and a lootId with no entry in ClientDataModel.current.heroTowersDM. Callers must
    /// handle a null result before showing it.
    /// </summary>
    public static TowerEarnedPopupDataModel ShowTowerEarnedPopUp(LootDM lootDm, bool allowsNewPopUps = true)
    {
        if(lootDm.lootType != LootType.TOWER)
        {
            Log.Error("Calling TowerEarned popUp with an incorrect loot!");
            return null;
        }
        TowerDM tDM;
        // The tower is looked up by lootId in the shared client data, so the model holds the
        // TowerDM rather than the loot.
        if(ClientDataModel.current.heroTowersDM.TryGetValue(lootDm.lootId, out tDM))
        {
            TowerEarnedPopupDataModel towerModel = new TowerEarnedPopupDataModel();
            towerModel.towerDm = tDM;
            towerModel.addDismissButton = false;
            towerModel.allowsNewPopups = allowsNewPopUps;
            towerModel.scene = PopupSceneRegistry.TowerPowerPopUp;
            return towerModel;
        }
        Log.Error("lootDm.lootId: " + lootDm.lootId + " is not a valid hero tower in DM!!");
        return null;
    }

    /// <summary>
    /// Info model for one store offer, with dismiss off and allowsNewPopups on.
    /// </summary>
    public static StoreCustomInfoPopUpDataModel ShowStoreCustomInfoPopUp(Action onCloseAction, StoreOfferDM storeOfferDM)
    {
        StoreCustomInfoPopUpDataModel infoModel = new StoreCustomInfoPopUpDataModel();
        infoModel.onCloseAction = onCloseAction;
        infoModel.storeOfferDM = storeOfferDM;
        infoModel.addDismissButton = false;
        infoModel.allowsNewPopups = true;
        infoModel.scene = PopupSceneRegistry.StoreCustomInfoPopUp;
        return infoModel;
    }

	/// <summary>
	/// gachaContentIds and parentController are stored as given. buyAnimation defaults to NONE and
	/// prefabColor to YELLOW.
	/// </summary>
	public static StoreCardResultsPopUpDataModel ShowStoreCardResultsPopUp(string[] gachaContentIds, StoreSceneRefactorController parentController, BuyAnimation buyAnimation = BuyAnimation.NONE, PrefabColor prefabColor = PrefabColor.YELLOW, Action onCloseAction = null)
    {
		StoreCardResultsPopUpDataModel infoModel = new StoreCardResultsPopUpDataModel();
		infoModel.gachaContentIds = gachaContentIds;
		infoModel.parentController = parentController;
		infoModel.onCloseAction = onCloseAction;
		infoModel.prefabColor = prefabColor;
		infoModel.buyAnimation = buyAnimation;
        infoModel.addDismissButton = false;
        infoModel.allowsNewPopups = true;
        infoModel.scene = PopupSceneRegistry.StoreCardResultsPopUp;
        return infoModel;
    }

    /// <summary>
    /// Fills the treasure id, loot type, amount text and analytics container into a model for the
    /// HowToGetPopup scene; no flag fields are set.
    /// </summary>
    public static HowToGetModel HowToGetModel(string treasureId,LootType lootType,string amountString, HowToGetPopupController.AnalyticContainer analytics)
    {

        HowToGetModel howToGetDataModel = new HowToGetModel
        {
            treasureId = treasureId,
            lootType = lootType,
            amountString = amountString,
            analytic = analytics,
            scene = PopupSceneRegistry.HowToGetPopup
        };
        return howToGetDataModel;
    }

    /// <summary>
    /// cb becomes onCloseAction; only the task, that callback and the scene are set.
    /// </summary>
    public static PlayerTaskResultsModel ShowPlayerTaskResults(PlayerTaskDM taskDM, Action cb = null)
    {
        return new PlayerTaskResultsModel()
        {
            taskDM = taskDM,
            onCloseAction = cb,
            scene = PopupSceneRegistry.PlayerTaskResultsPopUp
        };
    }

    /// <summary>
    /// closeCallback takes a TowerDefinition, while the model itself carries only the definition id
    /// tDefId.
    /// </summary>
    public static TowerItemModel ShowTowerItemModel(string tDefId, Action<TowerDefinition> closeCallback)
    {
        return new TowerItemModel()
        {
            closeAction = closeCallback,
            scene = PopupSceneRegistry.TowerItemPopup,
            allowsNewPopups = true,
            tDefId = tDefId
        };
    }

    /// <summary>
    /// onCloseAction is stored in the field closeAction.
    /// </summary>
    public static SettingsPopUpModel ShowSettingsPopUp(Action onCloseAction)
    {
        return new SettingsPopUpModel
        {
            closeAction = onCloseAction,
            scene = PopupSceneRegistry.SettingsPopUp,
            allowsNewPopups = true
        };
    }
}
