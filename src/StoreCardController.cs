/*
 * Builds and refreshes one store offer card. ConfigureCard stores the offer and the buy and info
 * callbacks. ConfigureCardElements then sets the background, the buttons and the tab timer,
 * collects the current step of each offer sequence and lays out the card from the first one. The
 * cost and currency select one of four buy button states, which set the button sprite, the visible
 * cost label, whether taps buy and whether a FREE badge is possible. A timer coroutine counts down
 * the offer end or the free pull reset and reconfigures the card when time runs out. A card with
 * no available step marks itself invalid and destroys its own object.
 */
using BridaFen.MonoBehaviours;

using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class StoreCardController : BaseBetterMonoBehaviour {

    [SerializeField] private StoreCardBackgroundBehaviour backgroundBehaviour;
    [SerializeField] private GameObject cardTabObject;
    [SerializeField] private GameObject carTabTypeRed, carTabTypeGreen;
    [SerializeField] private Text cardTabTextEndsIn, cardTabTextTimeCounter;

    /// <summary>
    /// Set in ConfigureCardAccordingStep. DISABLED makes OnBuyButtonClick do nothing.
    /// </summary>
    private BuyButtonStatus currentButtonStatus;
    [SerializeField] private Image buyButtonBackground;
    [SerializeField] private Sprite buyButtonBackgroundGold, buyButtonBackgroundBlue, buyButtonBackgroundGreen, buyButtonBackgroundDisabled;
    private Dictionary<BuyButtonStatus, Sprite> buyButtonColorSprites;
    [SerializeField] private GameObject cardCurrencyGameObject;
    [SerializeField] private Image cardCurrencyImage;
    [SerializeField] private Sprite cardCurrencyCoin, cardCurrencyGem;
    private Dictionary<Currency, Sprite> currencyCardSprites;
    [SerializeField] private Text cardItemCost, cardItemCostOff;
    [SerializeField] private GameObject dnaBackground;
    [SerializeField] private Text cardTitle, cardTextBelowTitle;
    [SerializeField] private GameObject mainArtLoadingIcon;
    [SerializeField] private GameObject[] graphicPromo;
    [SerializeField] private Text cardPurchaseDetails;
    [SerializeField] private GameObject cardItemFreeBadge, cardItemNewBadge;

    [SerializeField] private Texture2DProxy mainArtTextureProxy;
    [SerializeField] private Image mainArtImage;

    [SerializeField] private Button mainButton, informationButton;

    public StoreOfferDM storeCardOffer;
    private StepContentDM mainStep;
    /// <summary>
    /// Currency and cost of the current step, passed to buyAction on purchase.
    /// </summary>
    private StoreCardsManager.CardOfferCurrencyCost cardOfferCC;
    /// <summary>
    /// Rebuilt on every configuration. Its first entry is the step the card shows.
    /// </summary>
    private List<StoreCardsManager.OfferStepDataObject> storeCArdStepObjectsList;


    /// <summary>
    /// Receives offer, main step, currency and cost. If it is null, buy taps only do nothing.
    /// </summary>
    private System.Action<StoreOfferDM, StepContentDM, Currency?, int> buyAction;
    private System.Action<StoreOfferDM> infoAction;

    private enum BuyButtonStatus
    {
        FREE,
        DISABLED,
        COINS,
        GEMS
    }

    /// <summary>
    /// Handle of the running UpdateTimer, kept so reconfiguration can stop it before starting
    /// another.
    /// </summary>
    private Coroutine timerCR;
    /// <summary>
    /// Starts true and becomes false only when a configuration finds no available step.
    /// </summary>
    private bool validCardOffer = true;


    public void Awake()
    {
        // Capacity is the number of enum members. Only GEM and COIN get sprites, so other
        // currencies leave the icon unchanged.
        currencyCardSprites = new Dictionary<Currency, Sprite>(System.Enum.GetNames(typeof(Currency)).Length)
        {
            {Currency.GEM, cardCurrencyGem},
            {Currency.COIN, cardCurrencyCoin}
        };

        // Each button status has its own background sprite.
        buyButtonColorSprites = new Dictionary<BuyButtonStatus, Sprite>(System.Enum.GetNames(typeof(BuyButtonStatus)).Length)
        {
            {BuyButtonStatus.GEMS, buyButtonBackgroundBlue},
            {BuyButtonStatus.FREE, buyButtonBackgroundGreen},
            {BuyButtonStatus.COINS, buyButtonBackgroundGold},
            {BuyButtonStatus.DISABLED, buyButtonBackgroundDisabled}
        };
    }


    #region SetCardElements

    void SetCardBackground(PrefabColor cardPrefabColor)
    {
        if (backgroundBehaviour != null)
        {
            backgroundBehaviour.SetCardBackground(cardPrefabColor);
        }
        else
        {
            Log.Warning("No store background defined! Are you missing a reference in the editor?");
        }
    }

    void SetCardText(string title, string subTitle, Color titleColor, Color textColor)
    {
        // Null keys are replaced with empty strings before the localization lookup, and a warning
        // is logged.
        if (title == null)
        {
            Log.Warning("Card Title is not defined");
            title = string.Empty;
        }
        if (subTitle == null)
        {
            Log.Warning("Card SubTitle is not defined");
            subTitle = string.Empty;
        }

        cardTitle.color = titleColor;
        cardTextBelowTitle.color = textColor;
        cardTitle.text = AppLocalization.instance.Get(title);
        cardTextBelowTitle.text = AppLocalization.instance.Get(subTitle);
    }

    void SetCardCost(int cardCost)
    {
        // A cost of 0 shows the localized FREE text. The disabled label mirrors the same text.
        cardItemCost.text = cardCost != 0 ? cardCost.ToString() : AppLocalization.instance.Get("FREE");
        cardItemCostOff.text = cardItemCost.text;
    }

    void SetBuyButtonCurrency(BuyButtonStatus btnStatus)
    {
        Sprite buyButtonColorSprite;
        // An unknown status changes nothing. DISABLED shows the cost-off label in place of the
        // normal cost label.
        if (buyButtonColorSprites != null && buyButtonColorSprites.TryGetValue(btnStatus, out buyButtonColorSprite))
        {
            buyButtonBackground.sprite = buyButtonColorSprite;
            cardItemCost.gameObject.SetActive(btnStatus != BuyButtonStatus.DISABLED);
            cardItemCostOff.gameObject.SetActive(btnStatus == BuyButtonStatus.DISABLED);
        }
    }

    void SetCardCurrency(Currency? currency)
    {
        // A null currency, as on free steps, hides the currency icon.
        if (currency == null)
        {
            cardCurrencyGameObject.SetActive(false);
            return;
        }

        Sprite cardCurrencySprite;
        if (currencyCardSprites != null && currencyCardSprites.TryGetValue((Currency)currency, out cardCurrencySprite))
        {
            cardCurrencyImage.sprite = cardCurrencySprite;
            cardCurrencyGameObject.SetActive(true);
        }
    }

    void SetCardBadge(BuyButtonStatus btnStatus, bool isNew, bool isFree, bool offerHasActiveTabTimer)
    {
        // Both badges are cleared first, so a reconfigured card keeps no badge from before.
        cardItemNewBadge.SetActive(false);
        cardItemFreeBadge.SetActive(false);

        //NEW or FREE badges should only be displayed when the offer HAS NO tab timer active
        if (offerHasActiveTabTimer)
        {
            return;
        }

        //NEW card is priority over the FREE badge
        if (isNew)
        {
            cardItemNewBadge.SetActive(true);
        }
        else if (isFree)
        {
            cardItemFreeBadge.SetActive(true);
        }
    }

    string GetTabEndsInText(bool endsInDateDefined)
    {
        return endsInDateDefined ? AppLocalization.instance.Get("store_offer_ends_in") : AppLocalization.instance.Get("store_offer_free_in");
    }


    IEnumerator SetCardGraphic(string assetPath, int assetBundleId)
    {
        //deactivating images to save a frame in which the first texture is shown before this coroutine is executed.
        mainArtTextureProxy.gameObject.SetActive(false);
        mainArtLoadingIcon.SetActive(true);

        //(re) activating during the coroutine so that the proxy network request is triggered
        mainArtTextureProxy.gameObject.SetActive(true);
        yield return StartCoroutine(mainArtTextureProxy.ChangeAssetCoroutine(assetPath, assetBundleId));

        // On a failed load the loading icon stays active and the previous sprite is kept.
        if (mainArtTextureProxy.texture == null)
        {
            Log.Error("SetCardGraphic: TextureProxy:  texture == null");
            yield break;
        }

        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        mainArtImage.sprite = Sprite.Create(mainArtTextureProxy.texture, new Rect(0, 0, mainArtTextureProxy.texture.width, mainArtTextureProxy.texture.height), Vector2.zero);
        mainArtImage.enabled = true;

        mainArtLoadingIcon.SetActive(false);
    }

    void SetCardPurchaseDetails(int availablePurchases, Color textColor)
    {
        // Shown only while purchases remain, e.g. 3 fills the localized pattern with 3. For 0 or
        // less the label is hidden.
        if (availablePurchases > 0)
        {
            cardPurchaseDetails.color = textColor;
            cardPurchaseDetails.text = string.Format(AppLocalization.instance.Get("store_offer_time_purchase_left"), availablePurchases);
            cardPurchaseDetails.gameObject.SetActive(true);
        }
        else
        {
            cardPurchaseDetails.gameObject.SetActive(false);
        }
    }

    void SetCardTabTimer(StoreOfferDM cardOffer, StoreOffer userDataStoreOffer)
    {
        // The reset time is in hours and is converted to milliseconds, e.g. 24 becomes 24 ×
        // OneHourInMilliseconds. Without user data the last free pull counts as 0.
        long freeSpinResetTimeMill = cardOffer.freeSpinResetTime * TimeUtility.OneHourInMilliseconds;
        string endDate = cardOffer.endDate;
        long lastPurchase = 0;

        if (userDataStoreOffer != null)
        {
            lastPurchase = userDataStoreOffer.lastFreePullTs;
        }

        bool showOfferTab = ShowOfferTab(endDate, freeSpinResetTimeMill, lastPurchase);
        cardTabObject.SetActive(showOfferTab);

        //Setting up the tab timer
        if (showOfferTab)
        {
            bool endsInDate = !string.IsNullOrEmpty(endDate);
            if (!endsInDate && freeSpinResetTimeMill == 0)
            {
                Log.Warning("EndsDate nor freeSpinResetTimeMill are defined !");
            }

            // A red tab marks an offer with an end date. A green tab marks a free pull countdown.
            carTabTypeRed.SetActive(endsInDate);
            carTabTypeGreen.SetActive(!endsInDate);

            cardTabTextEndsIn.text = GetTabEndsInText(endsInDate);
            // Any earlier timer is stopped so each card runs at most one. A new one starts only
            // when there is an end date or a reset time to count.
            if (timerCR != null)
            {
                StopCoroutine(timerCR);
            }
            if (endsInDate || freeSpinResetTimeMill != 0)
            {
                timerCR = StartCoroutine(UpdateTimer(endDate, lastPurchase, freeSpinResetTimeMill));
            }
        }
    }

    void SetCardButtonsResponsiveness(StoreOfferDM cardOffer)
    {
        if (cardOffer == null)
        {
            Log.Error("Can't configure buttons with store offer data null!");
            return;
        }

        if (mainButton != null && informationButton != null)
        {
            // Setting enabled turns the Button components on or off. Both respond only when the
            // offer shows an info popup, and the info button is hidden otherwise.
            mainButton.enabled = informationButton.enabled = cardOffer.showInfoPopup;
            informationButton.gameObject.SetActive(cardOffer.showInfoPopup);
        }
    }

	#endregion


	#region CardController

	IEnumerator UpdateTimer(string endDate, long lastPurchase, long freeSpinResetTimeMill)
    {
        // The StringBuilder and the days suffix are built once and reused every frame.
        StringBuilder sb = new StringBuilder();
        string daysText = " " + AppLocalization.instance.Get("_days");
        long timeLeft;
       
        do
        {
            timeLeft = GetOfferTimeLeft(endDate, lastPurchase, freeSpinResetTimeMill);
            
            sb.Remove(0, sb.Length);
            sb.Append(TimeUtility.GetFormatedTime(timeLeft));

            // The days suffix is added only when more than one full day is left.
            if (timeLeft > TimeUtility.DayInMilliseconds)
            {
                sb.Append(daysText);
            }

            cardTabTextTimeCounter.text = sb.ToString();

            // Refreshes once per frame. The loop ends once one second or less is left.
            yield return new WaitForEndOfFrame();
        }
        while (timeLeft > 1000);


        // Re-running the full configuration recomputes the tab, cost and button state, which may
        // start a new timer.
        ConfigureCardElements(); //RECONFIGURING WHEN A FREE PULL IS POSSIBLE
        yield return null;
    }

    public void OnBuyButtonClick()
    {
        // Disabled cards ignore buy taps, and no sound is played.
        if (currentButtonStatus == BuyButtonStatus.DISABLED)
        {
            return;
        }

        if (buyAction != null)
        {
            AudioFactory.instance.PlaySfx("SND5203");
            buyAction(storeCardOffer, mainStep, cardOfferCC.currency, cardOfferCC.cost);
        }
    }

    public void OnStoreCardTap()
    {
        // The tap sound plays even when no info callback is set.
        AudioFactory.instance.PlaySfx("SND5201");
        if(infoAction != null)
        {
            infoAction(storeCardOffer);
        }
    }

    public void ConfigureCard(StoreOfferDM cardOffer, System.Action<StoreOfferDM, StepContentDM, Currency?, int> buyOfferAction = null, System.Action<StoreOfferDM> offerInfoAction = null)
    {
        // A null offer is rejected before any state changes, so an earlier configuration stays in
        // place.
        if (cardOffer == null)
        {
            Log.Error("No StoreOfferDM defined in StoreCardController:ConfigureCard");
            return;
        }

        this.storeCardOffer = cardOffer;
        this.buyAction = buyOfferAction;
        this.infoAction = offerInfoAction;

        ConfigureCardElements();
    }


    //To make sure that the coroutine has finished when asked at the end of it
    public void ReConfigureCardElement()
    {
        if (this.timerCR != null)
        {
            StopCoroutine(this.timerCR);
        }
        ConfigureCardElements();
    }
	#endregion

	#region LogicCalls

    void ConfigureCardElements()
    {
        // A fresh list each time, so steps from an earlier configuration do not carry over.
        storeCArdStepObjectsList = new List<StoreCardsManager.OfferStepDataObject>();

        SetCardBackground(storeCardOffer.prefabColor);
        SetCardButtonsResponsiveness(storeCardOffer);

        StoreOffer userStoreOffer = StoreCardsManager.instance.GetUserOfferData(storeCardOffer.sku);
        // Must run before ConfigureCardAccordingStep, because the badge logic reads whether the
        // tab object is active.
        SetCardTabTimer(storeCardOffer, userStoreOffer);

        ConfigureCurrentSteps(storeCardOffer, userStoreOffer);
        StoreCardsManager.OfferStepDataObject mainStepObject = GetOfferMainStepObject();
        // No sequence gave a step, so the card is flagged invalid and its object destroyed.
        // IsCardConfigured then reports false.
        if (mainStepObject == null)
        {
            Log.Debug("There are no more steps availables in this offer. The card is not valid ! ");
            validCardOffer = false;
            RemoveCard();
            return;
        }

        ConfigureCardAccordingStep(storeCardOffer, mainStepObject, userStoreOffer);
    }


    void ConfigureCardAccordingStep(StoreOfferDM cardOffer, StoreCardsManager.OfferStepDataObject mainStepObject, StoreOffer userDataStoreOffer)
    {
        if (cardOffer == null)
        {
            Log.Error("ConfigureCardAccordingStep, cardOffer not defined");
            return;
        }

        if (mainStepObject == null)
        {
            Log.Error("ConfigureCardAccordingStep, mainStepObject not defined");
            return;
        }


        // Fills the mainStep field used by buy taps. If the step id has no content entry, nothing
        // below is configured and no error is logged.
        if (ClientDataModel.current.stepContentsDM.TryGetValue(mainStepObject.step.stepId, out mainStep))
        {
            Color titleColor = StoreCardTextColorsUtil.instance.GetTextTitleRelatedColor(cardOffer.prefabColor);
            Color textColor = StoreCardTextColorsUtil.instance.GetTextRelatedColor(cardOffer.prefabColor);

            SetCardText(mainStep.offerTitle, mainStep.offerDescription, titleColor, textColor);

            StartCoroutine(SetCardGraphic(mainStep.assetPath, mainStep.bundleId));
            
            SetCardPurchaseDetails(mainStepObject.availablesPurchases, textColor);

            cardOfferCC = StoreCardsManager.instance.GetCardOfferCurrencyCost(cardOffer.freeSpinResetTime, userDataStoreOffer, mainStep);
            // COIN maps to COINS and GEM to GEMS. With no currency, avoidUserReset gives DISABLED,
            // otherwise FREE.
            currentButtonStatus = cardOfferCC.currency == Currency.COIN ? BuyButtonStatus.COINS : cardOfferCC.currency == Currency.GEM ? BuyButtonStatus.GEMS : cardOfferCC.avoidUserReset ? BuyButtonStatus.DISABLED : BuyButtonStatus.FREE;

            SetCardCost(cardOfferCC.cost);
            SetCardCurrency(cardOfferCC.currency);
            SetBuyButtonCurrency(currentButtonStatus);

            bool firstTimeOnOffer = StoreCardsManager.instance.FirstTimeOnStoreOffer(cardOffer.sku);
            // The first-free check is queried only for FREE cards.
            bool firstFreeOnOffer = currentButtonStatus == BuyButtonStatus.FREE ?StoreCardsManager.instance.FirstFreeOnStoreOffer(cardOffer.sku) : false;
            // Uses activeInHierarchy, so this also reads false while the card's own object is
            // inactive.
            bool offerHasTimerActive = cardTabObject.activeInHierarchy;
            SetCardBadge(currentButtonStatus, firstTimeOnOffer, firstFreeOnOffer, offerHasTimerActive);

        }
    }

    public void RemoveCard()
    {
        // Destroys the card's whole GameObject, not just this component.
        Destroy(gameObject);
    }

    /// <summary>
    /// POPULATES THE CLASS STORE CARD STEPS LIST
    /// </summary>
    void ConfigureCurrentSteps(StoreOfferDM cardOffer, StoreOffer userDataStoreOffer)
    {
        if (cardOffer == null)
        {
            Log.Error("ConfigureCurrentSteps: cardOffer is not defined");
            return;
        }

        // With user data, each sequence contributes the step after its last purchased one.
        // Sequences with no user record are skipped.
        if (userDataStoreOffer != null)
        {
            for (int i = 0; i < cardOffer.sequenceIds.Length; i++)
            {
                string currentSequenceID = cardOffer.sequenceIds[i];

                StoreSequence offerStoreSequence = StoreCardsManager.instance.GetStoreSequenceAccordingUserData(userDataStoreOffer, currentSequenceID);
                if (offerStoreSequence == null)
                {
                    continue;
                }

                SequenceContentDM offerSequence = StoreCardsManager.instance.GetSequenceDataFromDM(currentSequenceID);
                int indexLastPurchasedStepIndex = StoreCardsManager.instance.GetLastPurchaseStepIndex(offerSequence, offerStoreSequence.lastPurchasedStep);
                SequenceStep nextOfferStep = StoreCardsManager.instance.GetNextSequenceStep(userDataStoreOffer, currentSequenceID, offerSequence, indexLastPurchasedStepIndex);
                StoreCardsManager.OfferStepDataObject offerStepObject  = StoreCardsManager.instance.GetNextStepDataObjectAccordingUserData(offerStoreSequence, nextOfferStep);

                // Null step objects are dropped by the helper, so the list holds only usable
                // steps, in sequence id order.
                AddOfferStepObjectToStepsObjectsList(offerStepObject);
            }
        }
        else
        {
            // Without user data, each sequence contributes its first step.
            for (int i = 0; i < cardOffer.sequenceIds.Length; i++)
            {
                SequenceStep offerSequenceFirstStep = StoreCardsManager.instance.GetFirstSequenceStep(cardOffer.sequenceIds[i]);
                if (offerSequenceFirstStep != null)
                {
                    StoreCardsManager.OfferStepDataObject offerStepObject = GetOfferStepDataObject(offerSequenceFirstStep);
                    AddOfferStepObjectToStepsObjectsList(offerStepObject);
                }
            }
        }
    }

    StoreCardsManager.OfferStepDataObject GetOfferStepDataObject(SequenceStep offerSequenceFirstStep)
    {
        // Available purchases start at the step's full repetition count.
        return new StoreCardsManager.OfferStepDataObject() { step = offerSequenceFirstStep, availablesPurchases = offerSequenceFirstStep.stepRepetitions };
    }

    void AddOfferStepObjectToStepsObjectsList(StoreCardsManager.OfferStepDataObject offerSteps)
    {
        if (offerSteps != null)
        {
            storeCArdStepObjectsList.Add(offerSteps);
        }
    }

    StoreCardsManager.OfferStepDataObject GetOfferMainStepObject()
    {
        if (storeCArdStepObjectsList.Count > 0)
        {
            // The main step is the first step collected, i.e. from the earliest sequence id that
            // produced one.
            return storeCArdStepObjectsList[0];
        }
        return null;
    }

    bool ShowOfferTab(string endDate, long freeSpinResetTimeMill, long lastPurchase)
    {
        // The tab shows whenever an end date exists. With neither an end date nor a reset time it
        // is hidden.
        bool result = true;

        if (!string.IsNullOrEmpty(endDate))
        {
            result = true;
        }
        else if (!string.IsNullOrEmpty(endDate) && freeSpinResetTimeMill == 0)
        {
            result = true;
        }
        else if (string.IsNullOrEmpty(endDate) && freeSpinResetTimeMill == 0)
        {
            result = false;
        }
        else if (lastPurchase <= TimeUtility.ServerTs - freeSpinResetTimeMill)
        {
            result = false;
        }
        else if (lastPurchase > TimeUtility.ServerTs)
        {
            Log.Error("Last offer purchase was made in the future !, this should not happen !");
            result = false;
        }
        return result;
    }

    long GetOfferTimeLeft(string endDate, long lastPurchase, long freeSpinResetTimeMill)
    {
        // A parsed end date takes priority over the free pull reset.
        long endsInTimeMillis = TimeUtility.StringToMillisecondsTs(endDate);
        long timeLeft;
        if(endsInTimeMillis != 0)
        {
            timeLeft = endsInTimeMillis - TimeUtility.ServerTs;
        }
        else if(freeSpinResetTimeMill != 0)
        {
            timeLeft = TimeUtility.GetTimeLeft(freeSpinResetTimeMill, lastPurchase);
        }
        else
        {
            Log.Error("CardController: Can't get TimeLeft from current data !");
            // The fallback of 10000 ms is above the one-second stop threshold of UpdateTimer.
            timeLeft = 10000;
        }
        return timeLeft;
    }

	#endregion


    public bool IsCardConfigured()
    {
        // True until a configuration finds no available step.
        return validCardOffer;
    }
}
