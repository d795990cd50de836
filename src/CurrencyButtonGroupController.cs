/*
 * Drives the currency bar: it shows coin, gem, ticket, heart and nuke counts from the user
 * profile, shows or hides buttons from a flag mask, and opens or toggles the currency store popup.
 * Start waits for online initialization, reads the profile, then subscribes to profile events.
 * Tickets and hearts are also kept as local counters. While one is below its cap, Update shows its
 * countdown each frame for the current typeOfGame, and the recovery methods add units locally once
 * a period has passed. currentCurrencyPopUpId and currencyStorePopUp track the open store popup
 * between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELSARA;
using GameMechanics.GUI.Popups;

public class CurrencyButtonGroupController : DisposableSingleton<CurrencyButtonGroupController>
{
    #region Public properties

    /// <summary>
    /// Bit flags, one per button, combined into presets. WorldMapPB has the same value as WorldMap,
    /// and TokenStore the same as Store, so a value read back cannot tell those pairs apart.
    /// </summary>
    [Flags]
    public enum DisplayMode
    {
        None = 0,
        Gems = 1 << 0,
        Coins = 1 << 1,
        Tickets = 1 << 2,
        Hearts = 1 << 3,
        Tokens = 1 << 4,
        Nukes = 1 << 5,

        WorldMap = Gems | Coins | Tickets,
        WorldMapPB = Gems | Coins | Tickets,
        Adventure = Gems | Coins | Hearts,
        /// <summary>
        /// AdventurePB is 1 + 2 + 32 + 16 = 51: gems, coins, nukes and tokens are shown, and
        /// tickets and hearts are hidden.
        /// </summary>
        AdventurePB = Gems | Coins | Nukes | Tokens,
        Store = Gems | Coins,
        TokenStore = Gems | Coins
    }

    #endregion
    public CanvasGroup canvasGroup;

    public Text coinsText;
    public Text gemsText;

    [Header("Tickets")]
    public Text ticketText;
    public Text ticketTimeText;
    public GameObject ticketTimeObject;

    [Header("Hearts")]
    public Text heartText;
    public Text heartTimeText;
    public GameObject heartTimeObject;

    [Header("Nukes")]
    public Text nukesText;

    /// <summary>
    /// Only SetDisplayMode applies this to the buttons, so the serialized default has no effect
    /// until that method is called.
    /// </summary>
    [SerializeField]
    private DisplayMode displayMode = DisplayMode.WorldMap;

    /// <summary>
    /// Order matters: index 0 is gems, 1 coins, 2 tickets, 3 hearts, then optional 4 tokens and 5
    /// nukes. ShowElementsByDisplayMode reads the list by these indexes.
    /// </summary>
    [SerializeField]
    private List<Button> currencyButtons = new List<Button>();

    private StoreSceneController storeCurrencyController;
    private CurrencyStorePopUpDataModel currencyStorePopUp;

    /// <summary>
    /// Currency id of the store popup opened from here, or -1 when none is tracked. A second
    /// request with the same id closes the popup instead of reopening it.
    /// </summary>
    private int currentCurrencyPopUpId = -1;

    // Ticket/Heart recovery
    private int _ticketAmount = 0;
    private int _heartAmount = 0;
    private bool ticketTimeCounterEnabled;
    private bool heartTimeCounterEnabled;
    /// <summary>
    /// Server timestamps of the last granted ticket or heart. UpdateCurrencies loads them, and the
    /// recovery methods move them forward when they add units locally.
    /// </summary>
    private long lastTicketGivenTime;
    private long lastHeartGivenTime;

    /// <summary>
    /// The setter also rewrites the ticket label, so every change to the count shows at once as
    /// amount / cap. This includes recovery and DisplaySpendOneCurrency.
    /// </summary>
    public int ticketAmount
    {
        get
        {
            return _ticketAmount;
        }
        private set
        {
            _ticketAmount = value;
            SetTicketAmountText(_ticketAmount);
        }
    }
    public int heartAmount
    {
        get 
        {
            return _heartAmount;
        }
        private set
        {
            _heartAmount = value;
            SetHeartAmountText(_heartAmount);
        }
    }

    /// <summary>
    /// Lowers only the local counter that matches the game type and refreshes its label through the
    /// property setter. The profile is not touched here, and other game types change nothing.
    /// </summary>
    public void DisplaySpendOneCurrency()
    {
        if (typeOfGame == MiniGameBattleType.PVP) {
            ticketAmount--;
        } else if (typeOfGame == MiniGameBattleType.PVE) {
            heartAmount--;
        }
    }

    private MiniGameBattleType _typeOfGame;
    /// <summary>
    /// Setting the game type also switches the visible buttons: PVE shows the Adventure preset and
    /// PVP the WorldMap preset. Any other value keeps the current mode.
    /// </summary>
    public MiniGameBattleType typeOfGame
    {
        get { return _typeOfGame; }
        set
        {
            _typeOfGame = value;
            if (typeOfGame == MiniGameBattleType.PVE)
            {
                SetDisplayMode(DisplayMode.Adventure);
            }
            else if (typeOfGame == MiniGameBattleType.PVP)
            {
                SetDisplayMode(DisplayMode.WorldMap);
            }
        }
    }

    /// <summary>
    /// When no buttons are serialized, the new mode is not stored at all and only a warning is
    /// logged.
    /// </summary>
    public void SetDisplayMode(DisplayMode theDisplayMode)
    {
        if (currencyButtons != null && currencyButtons.Count > 0)
        {
            displayMode = theDisplayMode;
            ShowElementsByDisplayMode();
        }
        else
        {
            Log.Warning("SetDisplayMode warning: Currency buttons not set in CurrencyButtonGroupController!");
        }
    }

    /// <summary>
    /// Each button's visibility is its flag tested against displayMode. Indexes 0 to 3 are always
    /// read; tokens and nukes are touched only when the list is long enough. Example: Store (gems |
    /// coins) shows buttons 0 and 1 and hides 2 and 3.
    /// </summary>
    private void ShowElementsByDisplayMode()
    {
        bool showingItem = (displayMode & DisplayMode.Tickets) == DisplayMode.Tickets;
        currencyButtons[2].gameObject.SetActive(showingItem);

        showingItem = (displayMode & DisplayMode.Hearts) == DisplayMode.Hearts;
        currencyButtons[3].gameObject.SetActive(showingItem);

        showingItem = (displayMode & DisplayMode.Gems) == DisplayMode.Gems;
        currencyButtons[0].gameObject.SetActive(showingItem);

        showingItem = (displayMode & DisplayMode.Coins) == DisplayMode.Coins;
        currencyButtons[1].gameObject.SetActive(showingItem);

        showingItem = ((displayMode & DisplayMode.Tokens) == DisplayMode.Tokens) && (currencyButtons.Count > 4);
        if (currencyButtons.Count > 4)
        {
            currencyButtons[4].gameObject.SetActive(showingItem);
        }

        showingItem = ((displayMode & DisplayMode.Nukes) == DisplayMode.Nukes) && (currencyButtons.Count > 5);
        if (currencyButtons.Count > 5)
        {
            currencyButtons[5].gameObject.SetActive(showingItem);
        }
    }

    /// <summary>
    /// Waits until initialization reaches OnlineReady before reading the profile, then
    /// subscribes to updates.
    /// </summary>
    private IEnumerator Start()
    {
        // Yielding null resumes on the next frame, so this checks the state once per frame until
        // it is reached.
        while (Singleton<InitializationManager>.instance.CurrentState < InitializationManager.State.OnlineReady)
		{
			yield return null;
		}

        // Passes the profile's own currency dictionary, so coins and tickets refresh only when
        // their keys are present in it.
        UpdateCurrencies();

        SetGemsAmountText(Singleton<UserProfileManager>.instance.userProfile.gems);
        
        Singleton<UserProfileManager>.instance.OnCurrenciesUpdated += HandleOnCurrenciesUpdated;
        if (Singleton<UserProfileManager>.instance.userProfile != null)
        {
            Singleton<UserProfileManager>.instance.userProfile.OnGemsUpdated += HandleOnGemsUpdated;
        }
    }

    private void HandleOnGemsUpdated()
    {
        SetGemsAmountText(Singleton<UserProfileManager>.instance.userProfile.gems);
    }

    /// <summary>
    /// Only the new dictionary is used; its keys decide whether coins and tickets are refreshed.
    /// </summary>
    private void HandleOnCurrenciesUpdated(Dictionary<int, UserCurrency> oldCurrencies, Dictionary<int, UserCurrency> newCurrencies)
    {
        UpdateCurrencies(newCurrencies);
    }

    /// <summary>
    /// Only the counter for the current typeOfGame is ticked. The recovery getter may raise the
    /// count to the cap, and the check right after it turns the timer off in that same frame.
    /// </summary>
    void Update()
    {
        if (typeOfGame == MiniGameBattleType.PVP) {
            if (ticketTimeCounterEnabled) {
                ticketTimeText.text = GetTicketRecoveryTimeLeft();
                if (ticketAmount >= ClientDataModel.current.storeConfigDM.ticketCapAmount) {
                    TicketTimerLogic(false);
                }
            }
        } else if (typeOfGame == MiniGameBattleType.PVE) {
            if (heartTimeCounterEnabled) {
                heartTimeText.text = GetHeartRecoveryTimeLeft();
                if (heartAmount >= ClientDataModel.current.storeConfigDM.heartCapAmount) {
                    HeartTimerLogic(false);
                }
            }
        }
    }

    /// <summary>
    /// Key 1 gates the coin label and key 2 the ticket counter, while hearts and nukes are always
    /// re-read from the profile. Each recovery timer runs only while its count is strictly below
    /// the configured cap: 3 tickets with a cap of 5 shows the timer, and 5 of 5 hides it. The
    /// last-grant timestamps are then reloaded from the profile, replacing any values moved forward
    /// locally.
    /// </summary>
    public void UpdateCurrencies(Dictionary<int, UserCurrency> newCurrencies)
    {
        if (newCurrencies.ContainsKey(1)) {
            SetCoinsAmountText(Singleton<UserProfileManager>.instance.userProfile.GetCurrencyCoinsAmount());
        }
        if (newCurrencies.ContainsKey(2)) {
            ticketAmount = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTicketAmount();
        }
        heartAmount = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyHeartsAmount();
        SetNukesAmountText(Singleton<UserProfileManager>.instance.userProfile.GetCurrencyNukesAmount());

        TicketTimerLogic(ClientDataModel.current.storeConfigDM.ticketCapAmount > ticketAmount);

        lastTicketGivenTime = Singleton<UserProfileManager>.instance.userProfile.basicUserData.lastFreeTicketTs;

        HeartTimerLogic(ClientDataModel.current.storeConfigDM.heartCapAmount > heartAmount);

        lastHeartGivenTime = Singleton<UserProfileManager>.instance.userProfile.basicUserData.lastFreeHeartTs;
    }

    public void UpdateCurrencies()
    {
        UpdateCurrencies(Singleton<UserProfileManager>.instance.userProfile.currencies);
    }

    /// <summary>
    /// Writes a label only and leaves the stored ticket and heart counts unchanged, so the next
    /// UpdateCurrencies or recovery redraws the real value. Negative values are rejected with an
    /// error, and nukes or any other currency are ignored.
    /// </summary>
    public void FakeCurrencyValue(Currency currency, int newValue)
    {
        if (newValue < 0)
        {
            Log.Error("Cannot set negative values...");
            return;
        }

        if (currency == Currency.COIN)
        {
            coinsText.text = newValue.ToString ();
        }
        else if (currency == Currency.GEM)
        {
            gemsText.text = newValue.ToString();
        }
        else if (currency == Currency.TICKET)
        {
            SetTicketAmountText(newValue);
        }
        else if (currency == Currency.HEART)
        {
            SetHeartAmountText(newValue);
        }
    }

    /// <summary>
    /// Single-argument entry point into ShowCurrencyStoreButton, with no success or cancel
    /// callbacks.
    /// </summary>
    public void CurrencyButtonLogic(int currencyIdx)
    {
        ShowCurrencyStoreButton(currencyIdx);
    }

    /// <summary>
    /// Requests are dropped while the curtain is not hidden. A new currency id opens its store
    /// popup. If a popup is already tracked, the current popup scene is closed first and, when the
    /// world map UI exists, forceHideBlur is set from ScreenIdle. Asking again for the id already
    /// open closes it and clears the tracking, so the same button toggles the store.
    /// </summary>
    public void ShowCurrencyStoreButton(int currencyInt, Action onSuccessCallback = null, Action onCancelCallback = null)
    {
        if (Singleton<CurtainManager>.instance != null && Singleton<CurtainManager>.instance.curtainStatus != CurtainManager.CurtainStatus.HIDDEN)
        {
            Log.Warning("ShowCurrencyStoreButton: Trying to show currency store when transitioning scenes. Dismissing this request!");
            return;
        }

        if (currentCurrencyPopUpId != currencyInt)
        {
            currentCurrencyPopUpId = currencyInt;
            Currency newCurrency = (Currency)currencyInt;

            if (currencyStorePopUp == null)
            {
                currencyStorePopUp = PopupModelBuilder.ShowCurrencyStorePopUp(newCurrency, onSuccessCallback, onCancelCallback);

                PopupManager.ShowPopup(currencyStorePopUp);
            }
            else
            {
                PopupManager.CloseCurrentPopUpScene();

                currencyStorePopUp = PopupModelBuilder.ShowCurrencyStorePopUp(newCurrency, onSuccessCallback, onCancelCallback);

                if (DisposableSingleton<WorldMapUIManager>.instance != null)
                {
                    currencyStorePopUp.forceHideBlur = DisposableSingleton<WorldMapUIManager>.instance.ScreenIdle();
                }

                PopupManager.ShowPopup(currencyStorePopUp);
            }
        }
        else
        {
            PopupManager.CloseCurrentPopUpScene();
            currencyStorePopUp = null;
            currentCurrencyPopUpId = -1;
        }
    }

    /// <summary>
    /// Returns true only when a tracked popup was closed; false means nothing was open from here.
    /// </summary>
    public bool CloseCurrencyStoreButton()
    {
        if (currencyStorePopUp != null)
        {
            PopupManager.ClosePopup(currencyStorePopUp);
            currencyStorePopUp = null;
            currentCurrencyPopUpId = -1;
            return true;
        }

        return false;
    }

    // Reset the current popup/controller to null to prevent popups from stacking over each other when they should
    public void CleanCurrentCurrencyStorePopUpRef()
    {
        // Only forgets the popup and closes nothing. CurrencyStoreSceneController.Close calls this
        // so the next button press opens a store rather than toggling one that is already closed.
        currentCurrencyPopUpId = -1;
        currencyStorePopUp = null;
    }

    public void SetCurrencyButtonsState(bool enabled)
    {
        foreach (Button b in currencyButtons)
        {
            b.enabled = enabled;
            b.image.color = enabled ? Color.white : Color.grey;
        }
    }

    /*
     *  Timer logic
     */

    private void TicketTimerLogic(bool show)
    {
        Log.Debug("Activating Ticket Time: " + show);

        // The flag drives the countdown in Update, and the object shows or hides the countdown
        // label. A missing object is skipped.
        ticketTimeCounterEnabled = show;

        if (ticketTimeObject != null)
        {
            ticketTimeObject.SetActive(show);
        }
    }

    private void HeartTimerLogic(bool show)
    {
        Log.Debug("Activating Heart Time: " + show);

        heartTimeCounterEnabled = show;

        if (heartTimeObject != null)
        {
            heartTimeObject.SetActive(show);
        }
    }

    public string GetTicketRecoveryTimeLeft()
    {
        // The recovery period is configured in minutes and converted to milliseconds: 30 minutes
        // gives 30 * 60 * 1000 = 1,800,000.
        long ticketRecoveryTimeMs = ClientDataModel.current.storeConfigDM.ticketRecoveryTime * 60 * 1000;
        var timeLeft = TimeUtility.GetTimeLeft(ticketRecoveryTimeMs, lastTicketGivenTime);

        // A negative time left means at least one period has passed since the last grant, so units
        // are added here on the client.
        if (timeLeft < 0)
        {
            // Counts whole elapsed periods, rounded down and at least 1. With a period of
            // 1,800,000 ms and 4,000,000 ms since the last grant, 4,000,000 / 1,800,000 = 2
            // tickets are added, and the total is clamped so it never passes ticketCapAmount. With
            // a period of zero or less, one ticket is given.
            int recoverAmount = 1;

            //avoid a potential "division by 0"
            if (ticketRecoveryTimeMs > 0)
            {
                //calculate how many recover tickets we should give
                recoverAmount = (int)Math.Max((TimeUtility.ServerTs - lastTicketGivenTime) / ticketRecoveryTimeMs, 1);
            }


            //give the tickets to the player and update it's visuals
            ticketAmount = Math.Min(ticketAmount + recoverAmount, ClientDataModel.current.storeConfigDM.ticketCapAmount);

            //update the last given time
            long lastGivenTime = TimeUtility.ServerTs + timeLeft;
            // The new last-grant time starts from now plus the negative time left. For more than
            // one unit it moves forward one further period per extra unit, for example one more
            // 1,800,000 ms when 2 were added.
            if (recoverAmount > 1)
            {
                lastGivenTime = TimeUtility.ServerTs + timeLeft + ticketRecoveryTimeMs * (recoverAmount - 1);
            }

            // Storing the timestamp makes the next call measure from it, and timeLeft is replaced
            // before it is formatted.
            lastTicketGivenTime = lastGivenTime;
            timeLeft = lastGivenTime + ticketRecoveryTimeMs;
        }

        return TimeUtility.GetFormatedTime(timeLeft);
    }

    /// <summary>
    /// Same recovery steps as GetTicketRecoveryTimeLeft, applied to hearts with heartRecoveryTime
    /// and heartCapAmount.
    /// </summary>
    public string GetHeartRecoveryTimeLeft()
    {
        long heartRecoveryTimeMs = ClientDataModel.current.storeConfigDM.heartRecoveryTime * 60 * 1000;
        var timeLeft = TimeUtility.GetTimeLeft(heartRecoveryTimeMs, lastHeartGivenTime);

        if (timeLeft < 0)
        {
            int recoverAmount = 1;

            //avoid a potential "division by 0"
            if (heartRecoveryTimeMs > 0)
            {
                //calculate how many recover hearts we should give
                recoverAmount = (int)Math.Max((TimeUtility.ServerTs - lastHeartGivenTime) / heartRecoveryTimeMs, 1);
            }

            //give the hearts to the player and update it's visuals
            heartAmount = Math.Min(heartAmount + recoverAmount, ClientDataModel.current.storeConfigDM.heartCapAmount);

            //update the last given time
            long lastGivenTime = TimeUtility.ServerTs + timeLeft;
            if (recoverAmount > 1)
            {
                lastGivenTime = TimeUtility.ServerTs + timeLeft + heartRecoveryTimeMs * (recoverAmount - 1);
            }

            lastHeartGivenTime = lastGivenTime;
            timeLeft = lastGivenTime + heartRecoveryTimeMs;
        }

        return TimeUtility.GetFormatedTime(timeLeft);
    }
    /// <summary>
    /// The label format is amount / cap, for example 3 / 5.
    /// </summary>
    private void SetTicketAmountText(int newTicketAmount)
    {
        if (ticketText.text != null)
        {
            ticketText.text = newTicketAmount.ToString() + " / " + ClientDataModel.current.storeConfigDM.ticketCapAmount;
        }
    }

    private void SetHeartAmountText(int newAmount)
    {
        if (heartText.text != null)
        {
            heartText.text = newAmount.ToString() + " / " + ClientDataModel.current.storeConfigDM.heartCapAmount;
        }
    }

    private void SetCoinsAmountText(int newAmount)
    {
        if (coinsText != null)
        {
            coinsText.text = newAmount.ToString();
        }
    }

    private void SetNukesAmountText(int newAmount)
    {
        if (nukesText != null)
        {
            nukesText.text = newAmount.ToString();
        }
    }

    private void SetGemsAmountText(int newAmount)
    {
        if (gemsText != null)
        {
            gemsText.text = newAmount.ToString();
        }
    }

    /// <summary>
    /// Removes the currencies-updated handler added in Start before the base singleton teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        Singleton<UserProfileManager>.instance.OnCurrenciesUpdated -= HandleOnCurrenciesUpdated;

        base.OnDestroy();
    }
}
