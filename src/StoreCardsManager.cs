/*
 * Builds the store's list of current offers from the client data model, sorted by index, and hands
 * each to the card list controller with the buy and info handlers. It also persists
 * comma-separated SKU lists to tell which offers and free offers the player has met before. Init
 * must run first: it opens the store storage, loads the offers, then prunes and rewrites both
 * stored lists against those offers. Each offer load starts a coroutine that waits, reloads the
 * offers and rebuilds the cards, which starts the next wait, so the refresh repeats. The getters
 * walk an offer's sequences and steps, comparing metadata repetitions and box gacha counts with
 * the user's purchase counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// All the logic to configure the store offer cards and to keep track of the offers already seen
/// </summary>
public class StoreCardsManager : DisposableSingleton<StoreCardsManager> {

    private const string STORE_STORAGE_KEY = "STORE_SKUS";
    private const string STORE_STORAGE_KEY_FREE = "STORE_SKUS_FREE";
    /// <summary>
    /// Separator for the stored SKU lists; Save appends it after every SKU, so "A,B" is stored as
    /// "A,B,".
    /// </summary>
    private const char SPLIT_CHAR = ',';

    [SerializeField] private StoreCardsListController storeCardsController;

    private List<StoreOfferDM> storeOffers;
    private List<string> currentStoreOffersSKUs = new List<string>();
    private List<string> currentFreeStoreOffersSKUs = new List<string>();
    /// <summary>
    /// Holds the SKUs saved in the previous session; it is loaded before the current list
    /// overwrites storage, so it is not updated during this session.
    /// </summary>
    private List<string> lastTimeStoreOffersSKUs;
    private KeyValueStorage storeStorage;
    
    private Action<StoreOfferDM, StepContentDM, Currency?, int> storeBuyAction;
    private Action<StoreOfferDM> storeOfferInfoAction;
    /// <summary>
    /// Delay in milliseconds before the next store refresh; the initial 300000 means a 300 second
    /// wait.
    /// </summary>
    private long millisecsToUpdateTheStore = 300000L;

    public class OfferStepDataObject
    {
        public SequenceStep step;
        public int availablesPurchases;
    }

    public class CardOfferCurrencyCost
    {
        public int cost;
        public Currency? currency;
        public bool avoidUserReset;
    }

    public void Init()
    {
        Log.Debug("StoreCardsManager.Init:");
        // Storage must be assigned before the two SKU methods below, which read and write through
        // it.
        storeStorage = KeyValueStorage.Instance(KeyValueStorage.Storage.STORE);

        // Offers are loaded before the SKU lists because both SKU methods iterate storeOffers.
        ConfigureStoreOffers();

        ConfigureLastFreeStoreOfferSKUs();
        ConfigureLastTimeStoreOfferSKUs();
    }

    public void ConfigureBuyButtonHandler(Action<StoreOfferDM, StepContentDM, Currency?, int> action)
    {
        storeBuyAction = action;
    }

    public void ConfigureInfoButtonHandler(Action<StoreOfferDM> action)
    {
        storeOfferInfoAction = action;
    }

    public void ConfigureStoreCardControllers()
    {
        Log.Debug("StoreCardsManager.InitializeStoreCards:");
        // Existing cards are removed first, so calling this again rebuilds the whole list instead
        // of appending duplicates.
        storeCardsController.CleanStoreOfferCards();

        
        // Offers are added in storeOffers order, which ConfigureStoreOffers has sorted by index;
        // the list controller skips unavailable ones.
        for (int i = 0; i < storeOffers.Count; i++)
        {
            storeCardsController.AddCard(storeOffers[i], storeBuyAction, storeOfferInfoAction);
        }
    }

    /// <summary>
    /// Changes displayed data and removes empty cards
    /// </summary>
    public void ReConfigureCards()
    {
        // Cards are fully rebuilt first, then each is asked to refresh and any that no longer
        // configure stop being tracked.
        ConfigureStoreCardControllers();

        storeCardsController.ReConfigureCards();
    }

    #region Offer data getters

    /// <summary>
    /// An offer counts as consumed if it has no card or if its data is missing; a step with
    /// stepRepetitions of -1 keeps it available.
    /// </summary>
    public bool IsOfferConsumed (string sku)
    {
        // either it's not displayed anymore or it doesn't have any available times to be bought
        if (!storeCardsController.IsStoreOfferInList(sku))
        {
            // An offer with no tracked card counts as consumed, before any metadata is looked up.
            return true;
        }

        // otherwise is it has more steps that are not '-1' still it should appear on the store
        StoreOfferDM storeOfferData;
        if(!ClientDataModel.current.storeOffersDM.TryGetValue(sku, out storeOfferData))
        {
            Log.Error("Could not get store offer data with sku {0}", sku);
            return true;
        }
        for (int i = 0; i< storeOfferData.sequenceIds.Length; i++)
        {
            string currentSequenceId = storeOfferData.sequenceIds[i];
            // This indexer lookup has no TryGetValue guard, unlike the offer lookup above it.
            SequenceContentDM sequenceDM = ClientDataModel.current.sequenceContentsDM[currentSequenceId];
            for (int j = 0; j < sequenceDM.steps.Length; j++)
            {
                SequenceStep step = sequenceDM.steps[j];
                // A step with stepRepetitions of -1 ends the search with false as soon as it is
                // found.
                if (step.stepRepetitions == -1)
                {
                    return false;
                }
            }
        }

        return false;
    }

    public StoreSequence GetStoreSequenceAccordingUserData(StoreOffer userDataStoreOffer, string sequenceId)
    {
        if (userDataStoreOffer == null || string.IsNullOrEmpty(sequenceId))
        {
            Log.Error("GetStoreSequenceAccordingUserData userDataStoreOffer or sequenceId is null or empty !");
            return null;
        }
        StoreSequence offerUserDataSequence;
        // A missing sequence in the user data returns null, which callers treat as never
        // purchased.
        if (!userDataStoreOffer.sequences.TryGetValue(sequenceId, out offerUserDataSequence))
        {
            return null;
        }

        return offerUserDataSequence;
    }

    public SequenceContentDM GetSequenceDataFromDM(string sequenceId)
    {
        if (string.IsNullOrEmpty(sequenceId))
        {
            Log.Error("GetSequenceDataFromDM sequenceId is null ! Returning -1;");
            return null;
        }

        // Returns null both for an empty id and for an id absent from the data model; each case is
        // logged.
        SequenceContentDM offerSequence = null;
        if (!ClientDataModel.current.sequenceContentsDM.TryGetValue(sequenceId, out offerSequence))
        {
            Log.Error("GetSequenceDataFromDM sequenceId is not present on DM!");
        }

        return offerSequence;
    }

    public int GetLastPurchaseStepIndex(SequenceContentDM offerSequenceDM, string lastPurchasedStepId)
    {
        // Starts at 0, so an id that matches no step yields index 0, the same as a match on the
        // first step. For steps [a, b, c] and id "b" the result is 1.
        int index = 0;
        if (offerSequenceDM == null)
        {
            Log.Error("GetLastPurchaseStepIndex SequenceContentDM:offerSequenceDM is null ! Returning -1;");
            return -1;
        }

        if (string.IsNullOrEmpty(lastPurchasedStepId))
        {
            Log.Error("GetLastPurchaseStepIndex SequenceContentDM:lastPurchasedStepId is empty or null ! Returning -1;");
            return -1;
        }
        for (int i = 0; i < offerSequenceDM.steps.Length; i++)
        {
            if (offerSequenceDM.steps[i].stepId == lastPurchasedStepId)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    public SequenceStep GetNextSequenceStep(StoreOffer userDataStoreOffer, string sequenceId, SequenceContentDM offerSequenceDM, int lastPurchasedStepIndex)
    {
        if (userDataStoreOffer == null)
        {
            Log.Error("GetLastPurchaseStepIndex userDataStoreOffer is null !");
            return null;
        }

        if (string.IsNullOrEmpty(sequenceId))
        {
            Log.Error("GetLastPurchaseStepIndex sequenceId is null or empty !");
            return null;
        }

        if (offerSequenceDM == null)
        {
            Log.Error("GetLastPurchaseStepIndex offerSequenceDM is null !");
            return null;
        }

        // -1 is the failure value from GetLastPurchaseStepIndex, so it is rejected here.
        if (lastPurchasedStepIndex == -1)
        {
            Log.Error("GetLastPurchaseStepIndex lastPurchasedStepIndex is -1 !");
            return null;
        }

        SequenceStep sequenceStep = null;
        StoreSequence offerUserDataSequence;
        // The lookup result is not checked; when the sequence is missing, offerUserDataSequence is
        // null, so the gacha check is false and the search below treats the sequence as never
        // purchased.
        userDataStoreOffer.sequences.TryGetValue(sequenceId, out offerUserDataSequence);
        bool thereAreGachasLeftOnLastPurchasedStep = ThereAreGachasLeftOnLastPurchasedStep(lastPurchasedStepIndex, offerSequenceDM.steps, offerUserDataSequence);
        // A box step that still has unpulled gachas stays the step to show; otherwise the search
        // moves on from the step after it.
        if (thereAreGachasLeftOnLastPurchasedStep)
        {
            sequenceStep = offerSequenceDM.steps[lastPurchasedStepIndex];
        }
        else
        {
            sequenceStep = GetNextAvailableSequenceStepToShowAccordingAvailability(lastPurchasedStepIndex, offerSequenceDM.steps, offerUserDataSequence);
        }

        return sequenceStep;
    }

    public SequenceStep GetNextAvailableSequenceStepToShowAccordingAvailability(int lastPurchasedStepIndex, SequenceStep[] offerSequenceStepsDM, StoreSequence sequenceUserData)
    {
        SequenceStep nextStepToShow = null;
        bool alreadyLookedInTheFirstSteps = false;
        // Searching starts after the last purchased step and wraps once to the start. With 4 steps
        // and last index 3, it starts at 0 and is marked as already wrapped so it does not loop
        // forever.
        int stepIndex = lastPurchasedStepIndex + 1;
        if (stepIndex >= offerSequenceStepsDM.Length)
        {
            stepIndex = 0;
            alreadyLookedInTheFirstSteps = true;
        }
        for (int i = stepIndex; i < offerSequenceStepsDM.Length; i++)
        {
            SequenceStep currentSequenceStep = offerSequenceStepsDM[i];
            // An unlimited step, stepRepetitions -1, is shown regardless of purchases.
            if (currentSequenceStep.stepRepetitions == -1)
            {
                nextStepToShow = offerSequenceStepsDM[i];
                break;
            }
            else
            {
                // With no user data for the sequence, the first limited step reached is shown.
                if (sequenceUserData == null)
                {
                    nextStepToShow = currentSequenceStep;
                    break;
                }
                else if (sequenceUserData != null && !sequenceUserData.steps.ContainsKey(currentSequenceStep.stepId))
                {
                    nextStepToShow = currentSequenceStep;
                    break;
                }
                else if (sequenceUserData != null && sequenceUserData.steps.ContainsKey(currentSequenceStep.stepId))
                {
                    StoreStep offerUserDataStep = sequenceUserData.steps.TryGetValue(currentSequenceStep.stepId);
                    // A limited step is shown only while its purchases are under its repetitions;
                    // with repetitions 2 and timesPurchased 2 the search moves on.
                    if (offerUserDataStep.timesPurchased < currentSequenceStep.stepRepetitions)
                    {
                        nextStepToShow = currentSequenceStep;
                        break;
                    }
                }
            }
            // On reaching the end for the first time, i is set to -1 so the loop increment
            // restarts it at 0. Steps before the start index are then checked, and the start index
            // and the steps after it are checked a second time. If nothing qualifies the result is
            // null.
            if(!alreadyLookedInTheFirstSteps && (i +1) == offerSequenceStepsDM.Length)
            {
                alreadyLookedInTheFirstSteps = true;
                i = -1;
            }
        }

        return nextStepToShow;
    }

    public bool ThereAreGachasLeftOnLastPurchasedStep(int lastPurchasedStepIndex, SequenceStep[] offerSequenceStepsDM, StoreSequence sequenceUserData)
    {
        if (sequenceUserData == null)
        {
            return false;
        }
        string lastPurchasedStepId = sequenceUserData.lastPurchasedStep;
        StepContentDM stepDM;
        if (ClientDataModel.current.stepContentsDM.TryGetValue(lastPurchasedStepId, out stepDM))
        {
            // Only box gacha steps can have gachas left; any other type falls through to false.
            if (stepDM.gachaType.Equals(GachaType.BOX))
            {
                int spins = stepDM.spins;
                // Zero spins are treated as 1 so the division below cannot divide by zero.
                if(spins == 0)
                {
                    Log.Warning("ThereAreGachasLeftOnLastPurchasedStep: spins equal to Zero ! This should not happen, check DM !");
                    spins = 1;
                }
                // A box holds gachaContentIds.Length / spins gachas (integer division). For
                // example 12 ids with 3 spins gives 4; after 1 purchase, 3 remain and the result
                // is true.
                int numberOfGachasOnStep = stepDM.gachaContentIds.Length / spins;
                int numberOfGachasPurchasedForThisStep = 0;
                if (sequenceUserData != null)
                {
                    foreach (KeyValuePair<string, StoreStep> kvp in sequenceUserData.steps)
                    {
                        Log.Debug("sequenceUserData.steps : stepId: " + kvp.Key + ", kvp.Value.timesPurchased:: " + kvp.Value.timesPurchased);
                    }
                    // Reads the last purchased step through the indexer, so that step id is
                    // expected to exist in the user's step dictionary.
                    numberOfGachasPurchasedForThisStep = sequenceUserData.steps[sequenceUserData.lastPurchasedStep].timesPurchased;
                }

                numberOfGachasOnStep = numberOfGachasOnStep - numberOfGachasPurchasedForThisStep;

                // If on the last purchased step there are available gachas to pull return true
                if(numberOfGachasOnStep > 0)
                {
                    return true;
                }
            }
        }

        // If on the last purchased step there are no available gachas to pull return false
        return false;
    }

    public StoreOffer GetUserOfferData(string cardOfferSku)
    {
        StoreOffer userDataStoreOffer = null;
        // Returns null when the profile has no offer info or none for this SKU; callers treat null
        // as no purchases.
        if (UserProfileManager.instance.userProfile.storeOffersInfo != null)
        {
            UserProfileManager.instance.userProfile.storeOffersInfo.TryGetValue(cardOfferSku, out userDataStoreOffer);
        }
        return userDataStoreOffer;
    }

    public OfferStepDataObject GetNextStepDataObjectAccordingUserData(StoreSequence offerSequence, SequenceStep nextSequenceStepToShow)
    {
        if (offerSequence == null)
        {
            Log.Error("GetNextStepObjectAccordingUserData offerSequenceDM is null !");
            return null;
        }

        OfferStepDataObject offerStepData = null;
        StoreStep storeStep;
        int timesPurchased = 0;

        if (nextSequenceStepToShow != null)
        {
            if (offerSequence.steps.TryGetValue(nextSequenceStepToShow.stepId, out storeStep))
            {
                timesPurchased = storeStep.timesPurchased;
            }

            offerStepData = new OfferStepDataObject();
            offerStepData.step = nextSequenceStepToShow;
            // For repetitions 3 and 1 purchase this gives 2. An unlimited step, -1, gives -1 minus
            // the purchases, so the value is negative rather than a count.
            offerStepData.availablesPurchases = nextSequenceStepToShow.stepRepetitions - timesPurchased;
        }
        else
        {
            // A null step returns null rather than an object, which signals that the card has no
            // step left to show.
            Log.Debug("StoreCardController:ConfigureCurrentSteps: there are not nextSequenceStepToShow for this card !! It should be removed ! ");
        }

        return offerStepData;
    }

    public SequenceStep GetFirstSequenceStep(string sequenceId)
    {
        SequenceContentDM sequenceContentDM;
        // Returns null when the sequence is missing or has no steps, so an empty steps array is
        // never indexed.
        if (ClientDataModel.current.sequenceContentsDM.TryGetValue(sequenceId, out sequenceContentDM) && sequenceContentDM.steps.Length > 0)
        {
            SequenceStep firstStep = sequenceContentDM.steps[0];
            return firstStep;
        }

        Log.Warning("GetFirstSequenceStep firsStep is null, sequenceId: " + sequenceId + ", are you sure that is present in sequenceContentsDM and has more than zero steps?");
        return null;
    }

    public CardOfferCurrencyCost GetCardOfferCurrencyCost(float freeSpinResetTime, StoreOffer userDataStoreOffer, StepContentDM mainStep)
    {
        CardOfferCurrencyCost offerCost = new CardOfferCurrencyCost();

        // A reset time of 0 means the step has no free pull, so its normal amount and currency are
        // the price.
        if (freeSpinResetTime != 0f)
        {
            // The reset time is in hours and is converted to milliseconds to compare with server
            // timestamps; a value of 2 gives a window of 2 * OneHourInMilliseconds.
            long timeSinceLastFreePull = (long)(freeSpinResetTime * TimeUtility.OneHourInMilliseconds);
            // With no user data the last free pull time is 0, so the pull counts as free once the
            // server time is past the window.
            long timestamp = userDataStoreOffer != null ? userDataStoreOffer.lastFreePullTs : 0;
            if (timestamp <= (TimeUtility.ServerTs - timeSinceLastFreePull))
            {
                // Free pull: cost 0 and no currency.
                offerCost.cost = 0;
                offerCost.currency = null;
            }
            else if (mainStep.resetCurrencyId != null)
            {
                offerCost.cost = mainStep.resetCost;
                // The reset currency id is parsed to Currency ignoring case; an id that matches no
                // enum member makes Enum.Parse throw.
                offerCost.currency = (Currency)Enum.Parse(typeof(Currency), mainStep.resetCurrencyId, true);
            }
            else if(mainStep.resetCurrencyId == null)
            {
                // Within the window and with no reset currency, the cost stays 0 and the player
                // cannot pay to reset early.
                offerCost.avoidUserReset = true;
            }

        }
        else
        {
            offerCost.cost = mainStep.amount;
            offerCost.currency = mainStep.currency;
        }

        return offerCost;
    }

    public bool FirstTimeOnStoreOffer(string offerSKU)
    { 
        Log.Debug("StoreCardsManager.FirstTimeOnStoreOffer, offerSKU " + offerSKU);
        // Compares against the previous session's saved list, so an offer counts as first seen for
        // the whole session until the list is reloaded.
        if (lastTimeStoreOffersSKUs.Contains(offerSKU))
        {
            return false;
        }
        return true;
    }

    public bool FirstFreeOnStoreOffer(string offerSKU)
    {
        Log.Debug("StoreCardsManager.FirstFreeOnStoreOffer, offerSKU " + offerSKU);
        // Unlike FirstTimeOnStoreOffer, this records the SKU and saves at once, so only the first
        // call for a SKU returns true.
        if (currentFreeStoreOffersSKUs.Contains(offerSKU))
        {
            return false;
        }
        currentFreeStoreOffersSKUs.Add(offerSKU);
        SaveStoreSKUsOnStorage(currentFreeStoreOffersSKUs, STORE_STORAGE_KEY_FREE);
        return true;
    }
    /// <summary>Compare the Free Offers stored on Local Storage with the Store Offers that are showing
    /// and saves on LocalStorage only the Free Offers that are showing on the Store
    /// This will prevent using Local Storage with too many futils.</summary>
    private void ConfigureLastFreeStoreOfferSKUs()
    {
        Log.Debug("StoreCardsManager.ConfigureLastFreeStoreOfferSKUs");
        List<string> freeOfferSKUsFromStorage = LoadFreeStoreSKUsFromStorage();
        // Stored free SKUs are kept only if the offer is still current, so the saved list does not
        // grow with expired offers.
        currentFreeStoreOffersSKUs.Clear();

        for (int i = 0; i < storeOffers.Count; i++)
        {
            if (freeOfferSKUsFromStorage.Contains(storeOffers[i].sku))
            {
                currentFreeStoreOffersSKUs.Add(storeOffers[i].sku);
            }
        }

        SaveStoreSKUsOnStorage(currentFreeStoreOffersSKUs, STORE_STORAGE_KEY_FREE);
    }

    private void ConfigureLastTimeStoreOfferSKUs()
    {
        Log.Debug("StoreCardsManager.ConfigureLastTimeStoreOfferSKUs");
        // The previous list is read before it is overwritten below with the SKUs of the current
        // offers.
        lastTimeStoreOffersSKUs = LoadLastTimeStoreSKUsFromStorage();
        
        currentStoreOffersSKUs.Clear();

        for (int i = 0; i < storeOffers.Count; i++)
        {
            currentStoreOffersSKUs.Add(storeOffers[i].sku);
        }
        
        SaveStoreSKUsOnStorage(currentStoreOffersSKUs, STORE_STORAGE_KEY);
    }

    /// <returns> List of the Store Offers allready seen sku's </returns>
    private List<string> LoadLastTimeStoreSKUsFromStorage()
    {
        return LoadStoreSKUsFromStorage(STORE_STORAGE_KEY);
    }

    /// <returns> List of the Free Store Offers allready seen sku's </returns>
    private List<string> LoadFreeStoreSKUsFromStorage()
    {
        return LoadStoreSKUsFromStorage(STORE_STORAGE_KEY_FREE);
    }

    /// <returns> List of the Store Offers sku's </returns>
    private List<string> LoadStoreSKUsFromStorage(string storeKey)
    {
        Log.Debug("StoreCardsManager.LoadStoreSKUsFromStorage");
        string storeOffersSKUs = storeStorage.GetValue<string>(storeKey, null);
        if (string.IsNullOrEmpty(storeOffersSKUs))
        {
            // A missing value becomes empty, and splitting "" yields a single empty entry, so the
            // result always has at least one element. A saved "A,B," splits to A, B and an empty
            // string.
            storeOffersSKUs = string.Empty;
        }
        return new List<string>(storeOffersSKUs.Split(SPLIT_CHAR));
    }

    private void SaveStoreSKUsOnStorage(List<string> skusList, string storeKey)
    {
        Log.Debug("StoreCardsManager.SaveStoreSKUsOnStorage");
        var sb = new System.Text.StringBuilder();
        for(int i = 0; i < skusList.Count; i++)
        {
            // Every SKU, the last one included, is followed by the separator, which leaves a
            // trailing empty entry when the list is loaded back.
            sb.Append(skusList[i] + SPLIT_CHAR);
        }
        storeStorage.SetValue<string>(storeKey, sb.ToString());
    }
    
    public bool AllOfferStepsPurchased(string offerSku)
    {
        // Get the user data for that sku
        StoreOffer userStoreOffer = GetUserOfferData(offerSku);
        // With no user data nothing has been bought, so the offer is not fully purchased.
        if(userStoreOffer == null)
        {
            return false;
        }

        // Get the metadata with that sku and check how many sequences it has by checking the 'sequenceIds' array size
        StoreOfferDM storeOfferDM = ClientDataModel.current.storeOffersDM[offerSku];
        int sequencesPurchased = 0;
        for (int i = 0; i < storeOfferDM.sequenceIds.Length; i++)
        {
            // Iterate the sequenceIds array
            string sequenceId = storeOfferDM.sequenceIds[i];

            // With the 'sequenceId' get the steps of that sequence in the SequenceContentDM
            SequenceContentDM sequenceContentDM = ClientDataModel.current.sequenceContentsDM[sequenceId];
            int stepsPurchasedNumber = 0;
            for(int j = 0; j < sequenceContentDM.steps.Length; j++)
            {
                // Iterate the steps in the SequenceContentDM of that sequence
                SequenceStep step = sequenceContentDM.steps[j];
                // Any unlimited step means the offer can never be fully purchased, so the method
                // returns false at once.
                if(step.stepRepetitions == -1)
                {
                    return false;
                }
                string stepId = step.stepId;
                int repetitions = step.stepRepetitions;

                // Compare the values with the user data
                StepContentDM stepContentDM = ClientDataModel.current.stepContentsDM[stepId];
                int spins = stepContentDM.spins;
                if(spins == 0)
                {
                    Log.Warning("ThereAreGachasLeftOnLastPurchasedStep: spins equal to Zero ! This should not happen, check DM !");
                    spins = 1;
                }

                // A box step counts contents / spins gachas per repetition and any other step
                // counts 1. For example 12 ids, 3 spins and 2 repetitions give 4 * 2 = 8, so 8 or
                // more purchases complete the step.
                int gachasInStep = stepContentDM.gachaType == GachaType.BOX ? stepContentDM.gachaContentIds.Length / spins : 1;
                int totalGachasInStep = gachasInStep * repetitions;
                int gachasBoughtPerStepUserData = 0;
                StoreSequence userSequence;
                StoreStep userStep;
                if (userStoreOffer.sequences.TryGetValue(sequenceId, out userSequence) && userSequence.steps.TryGetValue(stepId, out userStep))
                {
                    gachasBoughtPerStepUserData = userStep.timesPurchased;
                }
                if (gachasBoughtPerStepUserData >= totalGachasInStep)
                {
                    stepsPurchasedNumber = stepsPurchasedNumber + 1;
                }
            }
            // if that array lenght (stepsPurchased) is equal to that sequenceDM.steps count for each step then it is all bought
            if (stepsPurchasedNumber == sequenceContentDM.steps.Length)
            {
                sequencesPurchased = sequencesPurchased + 1;
            }
        }

        // if that array lenght (sequencesPurchased) is equal to that sequenceIds count for that offer return true
        if (sequencesPurchased == storeOfferDM.sequenceIds.Length)
        {
            return true;
        }
        
        return false;
    }

    #endregion

    #region features

    private void ConfigureStoreOffers()
    {
        Log.Debug("StoreCardsManager.ConfigureStoreOffers:");
        storeOffers = GetCurrentStoreOffers();
        // Sorts ascending by index using subtraction, so an offer with index 1 comes before one
        // with index 5.
        storeOffers.Sort((StoreOfferDM x, StoreOfferDM y) => {
            return x.index - y.index;
        });

        // Each load starts a new wait coroutine, and that coroutine calls this method again, so
        // the refresh keeps repeating.
        StartCoroutine(ScheduleNextUpdate());
    }

    /// <summary>
    /// Get offers that are not expired and are already started
    /// </summary>
    private List<StoreOfferDM> GetCurrentStoreOffers()
    {
        Log.Debug("StoreCardsManager.GetCurrentStoreOffers:");

        List<StoreOfferDM> offers = new List<StoreOfferDM>();

        foreach (KeyValuePair<string, StoreOfferDM> kvp in ClientDataModel.current.storeOffersDM)
        {
            // Only offers whose IsInValidTime is true are kept; each is then ordered by index in
            // ConfigureStoreOffers.
            if (kvp.Value.IsInValidTime)
            {
                offers.Add(kvp.Value);
            }
        }

        Log.Debug("StoreCardsManager.GetCurrentStoreOffers: offers.Count {0}", offers.Count);

        return offers;
    }

    /// <summary>
    /// Returns whether offer has already started or not, if it has not started then it returns the smallest amount of time left difference over
    /// all offers that has not started yet, so it can be scheduled to recalculate the displayed offers
    /// </summary>
    private bool OfferAlreadyStarted(long startDate)
    {
        long timeToStartOffer = startDate - TimeUtility.ServerTs;
        if (timeToStartOffer > 0)
        {
            if (timeToStartOffer < millisecsToUpdateTheStore)
            {
                millisecsToUpdateTheStore = timeToStartOffer;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Schedules the Store reconfiguration so that a scheduled Offers show after the 'millisecsToUpdateTheStore' time
    /// Because the reconfiguration needs to know which offers are currently active, it calculates the exact time in which
    /// all the currently scheduled offers start.
    /// NOTE: It won't recalculate in case of a new scheduled offer with sooner start date than the already calculated, change that if needed
    /// </summary>
    private IEnumerator ScheduleNextUpdate()
    {
        Log.Debug("StoreCardsManager.ScheduleNextUpdate in : " + millisecsToUpdateTheStore / 1000);
        // Integer division of the long turns milliseconds into whole seconds; 300000 becomes a 300
        // second wait.
        yield return new WaitForSeconds(millisecsToUpdateTheStore / 1000);
        // Offers are reloaded before the cards are rebuilt, so the new card list matches the
        // offers valid now.
        ConfigureStoreOffers();
        ConfigureStoreCardControllers();
    }

    #endregion
}
