/*
 * Fills and buys one offer card in a currency store. Init takes a currency and an index into that
 * currency's offer list. Coin, ticket and heart offers come from ClientDataModel arrays and are
 * priced in gems; gem offers are matched by sku to a store bundle from LCDController and show its
 * display price. BuyCurrencyOffer then opens a gem-spending confirmation for the first three, or
 * runs the bundle purchase for gems and reacts to its result with popups and analytics. isSet
 * blocks buying until Init has run.
 */
using GameMechanics.GUI.Popups;
using LCD.Bank;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyOfferController : MonoBehaviour
{
    public Button offerBuyButton;

    public Text offerPriceText;
    public Text offerAmountText;

    public Image offerIconImage;

    public GameObject offerAddToCurrencyObject;

    public Text strikedText;
    public GameObject offerSaleObject;

    private double offerPriceValue;

    //Just for analytics, doesn't appear on the UI
    private double offerPriceUSDValue;

    private int offerAmountValue;
    private Currency offerCurrency;
    private string offerStoreItemId;

    /// <summary>
    /// Set at the end of every Init call, even when the index was out of range and nothing was
    /// filled.
    /// </summary>
    private bool isSet = false;

    private string offerName;
    private string offerDescription;

    /// <summary>
    /// Arrives from the store popup's success callback through CurrencyStoreButtonController and is
    /// passed to the confirmation or earned-loot popup.
    /// </summary>
    private Action onBuyButtonAction;

    /*
     * In: Currency type to get
     * Index on the offer "data" array we will use
     */
    public void Init(Currency curr, int idx, Action onBuyButtonAction = null)
    {
        offerCurrency = curr;
        this.onBuyButtonAction = onBuyButtonAction;

        // For coins, tickets and hearts, an index past the end of the list leaves the card as it
        // is. Only the heart list is also checked for null.
        switch (offerCurrency)
        {
            case Currency.COIN:
                if (ClientDataModel.current.coinStoreOffersDM.Length > idx)
                {
                    var data = ClientDataModel.current.coinStoreOffersDM[idx];

                    // A sale offer turns on the struck-through old price and the sale marker.
                    if (data.isSale)
                    {
                        strikedText.text = data.strikedCost.ToString();
                        strikedText.gameObject.SetActive(true);

                        offerSaleObject.gameObject.SetActive(true);
                    }

                    // The price shown is the gem cost, and the amount is the number of coins the
                    // offer grants.
                    offerPriceValue = data.gemCost;
                    offerAmountValue = data.coinAmount;

                    offerPriceText.text = offerPriceValue.ToString();
                    offerAmountText.text = offerAmountValue.ToString();

                    offerStoreItemId = data.sku;

                    offerName = Singleton<AppLocalization>.instance.Get(data.name);
                    offerDescription = Singleton<AppLocalization>.instance.Get(data.description);

                    StartCoroutine(LoadIconImage(data.assetPath, data.bundleId));
                }

                break;

            case Currency.GEM:
                // The card starts disabled with placeholder texts. It is enabled only once a
                // bundle with the same sku exists and the offer is active; otherwise only the icon
                // is loaded.
                offerBuyButton.enabled = false;
                offerPriceText.text = "--";
                offerAmountText.text = "--";

                if (ClientDataModel.activeGemStoreOffers.Count > idx)
                {
                    GemStoreOfferDM offer = ClientDataModel.activeGemStoreOffers[idx];
                    // Find returns null when no bundle has this sku, which leads to the disabled
                    // case below.
                    var vcBundle = Singleton<LCDController>.instance.vCbundlelist.Find(x => x.sku.Equals(offer.sku));

                    if (vcBundle != null && offer.active)
                    {
                        if (offer.isSale)
                        {
                            strikedText.text = offer.strikedCost.ToString();
                            strikedText.gameObject.SetActive(true);

                            offerSaleObject.gameObject.SetActive(true);
                        }
                        offerBuyButton.enabled = true;

                        // The numeric bundle price is stored, and its USD price is kept for
                        // analytics. The text uses the bundle's formatted display price instead.
                        offerPriceValue = vcBundle.price;
                        offerPriceUSDValue = vcBundle.usdPrice;
                        offerAmountValue = vcBundle.value;

                        offerPriceText.text = vcBundle.displayPrice;
                        offerAmountText.text = vcBundle.value.ToString();

                        offerStoreItemId = vcBundle.sku;

                        offerName = Singleton<AppLocalization>.instance.Get(offer.name);
                        offerDescription = Singleton<AppLocalization>.instance.Get(offer.description);

                        StartCoroutine(LoadIconImage(offer.assetPath, offer.bundleId));
                    }
                    else
                    {
                        StartCoroutine(LoadIconImage(offer.assetPath, offer.bundleId));
                    }
                }
                
                break;

            case Currency.TICKET:
                //verifying if the index is acceptable
                if (ClientDataModel.current.ticketStoreOffersDM.Length > idx)
                {
                    var data = ClientDataModel.current.ticketStoreOffersDM[idx];

                    if (data.isSale)
                    {
                        strikedText.text = data.strikedCost.ToString();
                        strikedText.gameObject.SetActive(true);

                        offerSaleObject.gameObject.SetActive(true);
                    }

                    offerPriceValue = data.gemCost;
                    offerAmountValue = data.ticketAmount;

                    offerPriceText.text = offerPriceValue.ToString();
                    offerAmountText.text = offerAmountValue.ToString();

                    offerStoreItemId = data.sku;

                    offerName = Singleton<AppLocalization>.instance.Get(data.name);
                    offerDescription = Singleton<AppLocalization>.instance.Get(data.description);

                    StartCoroutine(LoadIconImage(data.assetPath, data.bundleId));
                }
                break;

            case Currency.HEART:
                if (ClientDataModel.current.heartStoreOffersDM != null && ClientDataModel.current.heartStoreOffersDM.Length > idx)
                {
                    var data = ClientDataModel.current.heartStoreOffersDM[idx];

                    if (data.isSale)
                    {
                        strikedText.text = data.strikedCost.ToString();
                        strikedText.gameObject.SetActive(true);

                        offerSaleObject.gameObject.SetActive(true);
                    }

                    offerPriceValue = data.gemCost;
                    offerAmountValue = data.heartAmount;

                    offerPriceText.text = offerPriceValue.ToString();
                    offerAmountText.text = offerAmountValue.ToString();

                    offerStoreItemId = data.sku;

                    offerName = Singleton<AppLocalization>.instance.Get(data.name);
                    offerDescription = Singleton<AppLocalization>.instance.Get(data.description);

                    StartCoroutine(LoadIconImage(data.assetPath, data.bundleId));
                }
                break;
        }

        isSet = true;
    }

    /// <summary>
    /// Adds a Texture2DProxy to the icon object and waits for it to load the asset. It then makes a
    /// sprite from the whole texture, with the pivot at the bottom-left corner.
    /// </summary>
    private IEnumerator LoadIconImage(string assetPath, int bundleId)
    {
        var tp = offerIconImage.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(assetPath, bundleId));

        offerIconImage.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);
    }

    /// <summary>
    /// Does nothing but log until Init has run. The tap sound at the end plays for every currency
    /// right after the request, before any purchase result.
    /// </summary>
    public void BuyCurrencyOffer()
    {
        if (isSet)
        {
            Log.Debug("Buy Currency Event! Currency: " + offerCurrency.ToString());

            switch (offerCurrency)
            {
                case Currency.COIN:
                case Currency.TICKET:
                case Currency.HEART:
                    // Coins, tickets and hearts are paid in gems, so the card's gem price and
                    // amount go into a confirmation popup. The popup also receives the offer's
                    // sku, name, description and callback.
                    PopupManager.ShowPopup(PopupModelBuilder.ShowGemConfirmPopUp(offerPriceValue, offerAmountValue, offerCurrency, offerStoreItemId, false, onBuyButtonAction, offerName, offerDescription, true, false, false));
                    break;

                case Currency.GEM:
                    // The bundle is looked up again by the sku stored in Init, and the callback
                    // receives either the new wallet or an error.
                    var vcBundle = Singleton<LCDController>.instance.vCbundlelist.Find(x => x.sku.Equals(offerStoreItemId));
                    vcBundle.Purchase(
                    (wallet, error) =>
                    {
                        // On success the profile's gems are updated from the wallet and a gem
                        // currency loot entry appears in an earned-loot popup with the offer
                        // amount. Analytics then record a confirmed purchase, and a sound plays.
                        if (error == null)
                        {
                            Singleton<UserProfileManager>.instance.userProfile.UpdateGems(wallet);

                            LootDM lootData = new LootDM();
                            lootData.lootId = Currency.GEM.ToString();
                            lootData.lootType = LootType.CURRENCY;

                            AnalyticsBuyGems(true, true);

                            PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(new LootItemData(lootData, offerAmountValue, LootRarity.PREMIUM, offerName, offerDescription), EarnedLootPopUpDataModel.EarnedComingFrom.NULL, onBuyButtonAction, null, true));
                            Singleton<AudioFactory>.instance.PlaySfx("SND2107");
                        }
                        else if (error.errorType == LCDError.ErrorType.User)
                        {
                            // A user-type error is logged as a cancel and reported with both flags
                            // false; no popup is shown.
                            AnalyticsBuyGems(false, false);

                            Log.Warning("User canceled purchase of item: " + offerStoreItemId);
                        }
                        else
                        {
                            // Any other error is reported as confirmed but failed. Network errors
                            // get a retry message. System errors show the raw type and message
                            // only in the LCD sandbox, and a generic text otherwise.
                            AnalyticsBuyGems(true, false);

                            Log.Warning(string.Format("Error on the purchase. Error type: {0}. Log: {1}, ErrorCode {2}", error.errorType, error.errorMessage, error.errorCode));

                            if (error.errorType == LCDError.ErrorType.Network)
                            {
                                PopupManager.ShowPopup(PopupModelBuilder.SystemOk(Singleton<AppLocalization>.instance.Get("popup_network_error_title"), Singleton<AppLocalization>.instance.Get("popup_try_again_message"), PopupSceneRegistry.InfoTestPopup));
                            }
                            else if (error.errorType == LCDError.ErrorType.System)
                            {
                                // With isFatal false, the popup is built without the session
                                // restart callback.
                                bool isFatal = false;

                                var title = AppConfig.LCDSandbox ? error.errorType.ToString() : "Error";
                                var message = AppConfig.LCDSandbox ? "Debug Message: " + error.errorMessage : "Something went wrong. Please try again later";

                                var model = PopupModelBuilder.SystemOkWithCallback(title, message, isFatal ? Singleton<SessionManager>.instance.restartCallback : null, PopupSceneRegistry.InfoTestPopup);
                                PopupManager.ShowPopup(model);
                            }
                        }
                    });
                    break;
            }

            Singleton<AudioFactory>.instance.PlaySfx("SND2126");
        }
        else
        {
            Log.Debug("Offer is not initialized!");
        }
    }

    /// <summary>
    /// Reports the sku, the amount spent, the amount obtained and the two flags. For gems the
    /// amount spent is the USD price; for other currencies it is the gem price.
    /// </summary>
    private void AnalyticsBuyGems(bool isConfirm, bool isConfirmedWithoutErrorsTransaction)
    {
        Reporting.BuyCurrencyGems(new ReportingUtils.BuyGemsPackReport()
        {
            skuId = offerStoreItemId,
            qtyCurrencySpent = offerCurrency == Currency.GEM ? offerPriceUSDValue : offerPriceValue,
            qtyGemsObtained = offerAmountValue,
            isConfirm = isConfirm,
            isConfirmTransaction = isConfirmedWithoutErrorsTransaction
        });
    }
}
