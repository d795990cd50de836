/*
 * Shows a purchase popup for a currency pack and drives its buy or abort flow. Awake reads the
 * popup model and caches its close action. Start plays an opening sound, then either shows the
 * model's forced confirmation texts or compares the gem balance with the offer price to choose
 * between a buy confirmation and a not-enough-currency offer. ConfirmButtonLogic sends the
 * matching store request, whose callback GemSpentResponse swaps this popup for an earned-loot
 * popup, or it opens the currency store. Close and the confirm button both feed AnalyticsReport
 * and share the alreadyReportedConfirmBuy flag, so a reported buy is not reported again as an
 * abort.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GemConfirmPopUpController : PopupController {

    // INSPECTOR REFS
    public CanvasGroup popUpCanvasGroup;
    public Text titleText;
    public Text contentText;
    public Button cancelButton;
    public Text cancelButtonText;
    public Button confirmButton;
    public Text confirmButtonText;
    public Image gemOfferIconImage;
    public Image confirmIconImage;

    /// <summary>
    /// Cast from popUpModel in Awake; every later method reads the offer, prices and callbacks from
    /// it, so the popup must be opened with a GemConfirmPopupDataModel.
    /// </summary>
    protected GemConfirmPopupDataModel gemConfirmModel;
    /// <summary>
    /// True only when the gem balance covers the price; it selects both the confirm-button branch
    /// and the kind of analytics report. It stays false for forced confirmations.
    /// </summary>
    private bool isConfirmationBuyDialog = false;
    /// <summary>
    /// Set when the model forces a plain confirmation; the confirm button then sends no analytics
    /// report.
    /// </summary>
    private bool isJustConfirmDialog;
    /// <summary>
    /// Currency the offer is paid in: gems for coin, ticket and heart packs, coins for gem packs,
    /// or the bought currency itself for forced confirmations.
    /// </summary>
    private Currency currencyToSpend;
    private float lastClickTime;
    private bool avoidUpdateCurrenciesAfterPurchase = false;
    private System.Action onCloseAction; 
    /// <summary>
    /// Server timestamp taken in Awake and sent in every report, so the confirm and abort events of
    /// one popup carry the same time.
    /// </summary>
    private long timeStampAlive;
    /// <summary>
    /// Set once a buy-confirmation report is sent; Close checks it so the same purchase is not also
    /// reported as an abort.
    /// </summary>
    private bool alreadyReportedConfirmBuy = false;

    private void Awake()
    {
        // Init must run before popUpModel is read below; the popup goes on the back-button stack,
        // which its own buttons close through CloseCurrentPopUpScene.
        Init(true);

        gemConfirmModel = popUpModel as GemConfirmPopupDataModel;
        avoidUpdateCurrenciesAfterPurchase = gemConfirmModel.avoidUpdateCurrenciesAfterPurchase;
        onCloseAction = gemConfirmModel.onCloseAction;
        gemOfferIconImage.gameObject.SetActive(false);
        confirmIconImage.gameObject.SetActive(false);
        timeStampAlive = TimeUtility.ServerTs; 
    }

    private void PopInSoundByCurrency()
    {
        // Only the four listed currencies pick an opening sound; any other currency leaves id null
        // when it reaches PlaySfx.
        string id = null; 
        switch (gemConfirmModel.currencyBought)
        {
            case Currency.GEM:
                id = "SND2503";
                break; 

            case Currency.COIN:
                id = "SND2504";
                break; 

            case Currency.TICKET:
                id = "SND2505";
                break; 

            case Currency.HEART:
                id = "SND2512";
                break; 
        }

        Singleton<AudioFactory>.instance.PlaySfx(id); 
    }
    void Start () {

        PopInSoundByCurrency(); 

        // A forced confirmation shows the model's overriding texts and leaves
        // isConfirmationBuyDialog false, so confirming just closes the popup and then runs
        // onConfirmAction or opens the store for currencyBought.
        if (gemConfirmModel.forceShowAsConfirmation) {
            isJustConfirmDialog = true;
            currencyToSpend = gemConfirmModel.currencyBought;
			SetPopUpAsConfirmation(gemConfirmModel.overridenTitle, gemConfirmModel.overridenMessage, gemConfirmModel.overridenCancelText, gemConfirmModel.overridenOkText);
		}
        else
        {
            switch (gemConfirmModel.currencyBought)
            {
                case Currency.COIN:
                case Currency.TICKET:
                case Currency.HEART:
                    currencyToSpend = Currency.GEM;
                    break;
                case Currency.GEM:
                    currencyToSpend = Currency.COIN;
                    break;
            }

            // The gem balance is compared with the price for every bought currency. Example: 40
            // gems and offerPrice 50 give 40 >= 50 false, so the not-enough offer is shown; with
            // 60 gems the buy confirmation appears.
            int playerCurrencyAmount = Singleton<UserProfileManager>.instance.userProfile.gems;
            double offerPrice = gemConfirmModel.offerPrice;
            Log.Debug ("Start Gem Confimation popUp: player currency amount " + playerCurrencyAmount.ToString () + ", offerPrice: " + offerPrice.ToString ());
            isConfirmationBuyDialog = playerCurrencyAmount >= offerPrice;

            if (isConfirmationBuyDialog)
                SetPopUpAsConfirmation();
            else
                SetPopUpAsCurrencyOffer();
        }
	}

    /// <summary>
    /// Null or empty button texts fall back to the localized ok and cancel strings, while title and
    /// message are assigned as passed; the confirm icon is revealed in every confirmation layout.
    /// </summary>
    void SetPopUpAsConfirmation(string title, string message, string cancelText, string okText)
    {
        confirmButtonText.text = string.IsNullOrEmpty(okText) ? Singleton<AppLocalization>.instance.Get("collection_ok") : okText;
        cancelButtonText.text = string.IsNullOrEmpty(cancelText) ? Singleton<AppLocalization>.instance.Get("cancel") : cancelText;
        titleText.text = title;
        contentText.text = message;
        confirmIconImage.gameObject.SetActive(true);
    }

	/// <summary>
	/// Fills the confirmation template by replacing X1 with the price, CURR1 with the localized
	/// name of the paying currency, X2 with the pack amount and CURR2 with the localized bought
	/// currency. Example: 50 GEM for 1000 COIN turns X1 into 50 and X2 into 1000.
	/// </summary>
	void SetPopUpAsConfirmation () {
        string title = Singleton<AppLocalization>.instance.Get("gem_confirm_title");
        string message = Singleton<AppLocalization>.instance.Get("gem_confirm_desc");
        message = message.Replace("X1", gemConfirmModel.offerPrice.ToString());
        message = message.Replace("CURR1", Singleton<AppLocalization>.instance.Get(currencyToSpend.ToString()));
        message = message.Replace("X2", gemConfirmModel.offerAmount.ToString());
        message = message.Replace("CURR2", Singleton<AppLocalization>.instance.Get(gemConfirmModel.currencyBought.ToString()));
        SetPopUpAsConfirmation(title, message, null, null );
	}

	/// <summary>
	/// Not-enough layout: fixed localized texts plus the gem offer icon; no prices or amounts are
	/// inserted.
	/// </summary>
	void SetPopUpAsCurrencyOffer () {
        confirmButtonText.text = Singleton<AppLocalization>.instance.Get("collection_ok");
        cancelButtonText.text = Singleton<AppLocalization>.instance.Get("cancel");
        titleText.text = Singleton<AppLocalization>.instance.Get("gem_notEnough_title");
        contentText.text = Singleton<AppLocalization>.instance.Get("gem_notEnough_desc");
        gemOfferIconImage.gameObject.SetActive(true);
	}

	public void CloseButtonLogic () {
        Singleton<AudioFactory>.instance.PlaySfx("SND2507"); 
        PopupManager.CloseCurrentPopUpScene();
	}

	public void ConfirmButtonLogic () {
		if (isConfirmationBuyDialog) {
            // Blocks further clicks while the store request is pending; the popup is then closed
            // from the response callback.
            popUpCanvasGroup.interactable = false;
            // Each callback ignores the server response and passes only the bought currency on. A
            // GEM pack has no case, so it only logs a warning and sends no request.
            switch (gemConfirmModel.currencyBought)
            {
                case Currency.COIN:
                    Singleton<SessionManager>.instance.CoinStorePurchaseRequest( (response) => GemSpentResponse(Currency.COIN), gemConfirmModel.storeItemId); 
                    break;
                case Currency.TICKET:
                    Singleton<SessionManager>.instance.TicketStorePurchaseRequest((response) => GemSpentResponse(Currency.TICKET), gemConfirmModel.storeItemId); 
                    break;
                case Currency.HEART:
                    Singleton<SessionManager>.instance.HeartStorePurchaseRequest((response) => GemSpentResponse(Currency.HEART), gemConfirmModel.storeItemId);
                    break;
                default:
                    Log.Warning("Trying to buy a non implemented currency? Currency: {0}", gemConfirmModel.currencyBought);
                    break;
            }
            // Reporting here sets alreadyReportedConfirmBuy, so a later Close sends no abort
            // report for this purchase.
            AnalyticsReport(gemConfirmModel.currencyBought, true);
            Singleton<AudioFactory>.instance.PlaySfx("SND2506");
        } 
        else {
            // The not-enough path reports the player's choice and a forced confirmation reports
            // nothing; both close the popup before any store or callback step.
            if (!isJustConfirmDialog)
            {
                AnalyticsReport(gemConfirmModel.currencyBought, true);
            }
            PopupManager.CloseCurrentPopUpScene();
            // Without a callback, confirming opens the store for the paying currency, passed as
            // its enum value cast to int.
            if(gemConfirmModel.onConfirmAction == null )
            {
                Log.Debug("Showing currency window: Currency: {0}", currencyToSpend);
                DisposableSingleton<CurrencyButtonGroupController>.instance.ShowCurrencyStoreButton((int)currencyToSpend);
            }
        }

        // Runs after either branch; in the buy case it runs right after the store request has been
        // sent.
        if (gemConfirmModel.onConfirmAction != null)
            gemConfirmModel.onConfirmAction();
	}

    /// <summary>
    /// Store response handler: builds a currency loot entry named after the earned currency,
    /// replaces this popup with an earned-loot popup for offerAmount at premium rarity, plays a
    /// sound and asks the LCD controller to refresh hard currency.
    /// </summary>
    void GemSpentResponse(Currency earnedCurrency)
    {
        LootDM gemOffer = new LootDM()
        {
            lootId = earnedCurrency.ToString(),
            lootType = LootType.CURRENCY
        };
        PopupManager.CloseCurrentPopUpScene();
        PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(new LootItemData(gemOffer, gemConfirmModel.offerAmount, LootRarity.PREMIUM, gemConfirmModel.offerName, gemConfirmModel.offerDescription), EarnedLootPopUpDataModel.EarnedComingFrom.NULL));

        Singleton<AudioFactory>.instance.PlaySfx("SND2125");

        Singleton<LCDController>.instance.UpdateHardCurrencyWithCallback(() => { 
            if (!avoidUpdateCurrenciesAfterPurchase && DisposableSingleton<CurrencyButtonGroupController>.instance != null)
            {
            }
        });
    }

    /// <summary>
    /// StartCoroutine runs CloseRoutine up to its first yield at once, so onCloseAction and
    /// ClosePopup have already run when the abort check below executes.
    /// </summary>
    public override void Close(bool fromBackButton = false)
    {
        StartCoroutine(CloseRoutine());            
        // The flag is set only on the buy-confirmation path, so the not-enough and forced paths
        // send this report on every Close.
        if (!alreadyReportedConfirmBuy)
        {
            // this will prevent reporting the abort of the same purchase 
            AnalyticsReport(gemConfirmModel.currencyBought, false);    
            Singleton<AudioFactory>.instance.PlaySfx("SND2002");
        }    
    }

    /// <summary>
    /// Runs the model's close callback before removing the popup from the manager; it never waits.
    /// </summary>
    IEnumerator CloseRoutine()
    {
        if(onCloseAction != null)
        {
            onCloseAction();
        }
        PopupManager.ClosePopup(popUpModel);
        
        yield break;
    }

    /// <summary>
    /// The report kind comes from isConfirmationBuyDialog, not from the caller, so one popup sends
    /// the same kind of report for confirm and abort; isConfirmationButton only marks which of the
    /// two it was.
    /// </summary>
    void AnalyticsReport(Currency currency, bool isConfirmationButton)
    {
        // We send the same report in case the user is shown the confirmation or the not enough dialog. 
        // The report is usually triggered from the confirmation button but it is also reported in case the button is clicked 
        if(isConfirmationBuyDialog) { // general case 
            // user has enough currency to buy the pack (an confirmation dialog is being shown)
            switch (gemConfirmModel.currencyBought)
            {
                case Currency.COIN:
                    Reporting.BuyCurrencyCoins(new ReportingUtils.BuyCoinsPackReport()
                    {
                        timestamp = timeStampAlive,
                        skuId = gemConfirmModel.storeItemId,
                        qtyGemsSpent = gemConfirmModel.offerPrice,
                        qtyCoinsObtained = gemConfirmModel.offerAmount,
                        isConfirm = isConfirmationButton
                    });
                    break;
                case Currency.TICKET:
                    Reporting.BuyCurrencyTickets(new ReportingUtils.BuyTicketsPackReport()
                    {
                        timestamp = timeStampAlive,
                        skuId = gemConfirmModel.storeItemId,
                        qtyGemsSpent = gemConfirmModel.offerPrice,
                        qtyTicketsObtained = gemConfirmModel.offerAmount,
                        isConfirm = isConfirmationButton
                    });
                    break;
                case Currency.HEART:
                    // Heart packs are reported with an explicit spent-currency record of gems; the
                    // double price is cast to int, so 12.9 would be sent as 12.
                    string currencyId = Currency.GEM.ToString();  
                    Reporting.BuyCurrencyHearts(new ReportingUtils.BuyHeartsPackReport()
                    {
                        timestamp = timeStampAlive,
                        skuId = gemConfirmModel.storeItemId,
                        currencySpent = new ReportingUtils.CurrencySpent()
                        {
                            id = currencyId,
                            name = currencyId,
                            qty = (int)gemConfirmModel.offerPrice,
                            type = currencyId 
                        },
                        qtyHeartsObtained = gemConfirmModel.offerAmount,
                        isConfirm = isConfirmationButton
                    });
                    break;
            }
            // Set even for a currency with no case above, since it follows the switch.
            alreadyReportedConfirmBuy = true; 
        }
        else // not enought currency
        {
            // The not-enough report carries only the popup timestamp and whether confirm was
            // chosen.
            Reporting.NotEnoughGemsToBuy(new ReportingUtils.NotEnoughGemsReport()
            {
                timestamp = timeStampAlive,
                optionSelected = isConfirmationButton
            });
        }
    }
}
