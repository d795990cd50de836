/*
 * Holds the player's UserProfile and merges partial server updates into it. Each update replaces
 * only the sections that are non-null, fires the matching events, calls PostRead and then notifies
 * Updated listeners. Coins, XP and per-deck-slot hero levels and XP can be cached before a battle
 * so results can be compared after the profile changes. Coroutines started by Init and
 * WaitForUserProfile wait until the first profile arrives, and the currency checks read the held
 * profile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using ClientData.Schemas;
using System.Linq;

public class UserProfileManager : Singleton<UserProfileManager> {
	private UserProfile _userProfile;

	// Used for keeping track of new levels on heroes during the battle
	// (the level and xps in the UserProfile are updated only at the end of the battle)
	private int[] _cachedOldHeroLevels = new int[5]; 
	/// <summary>
	/// Indexed by deck slot, so both arrays allow at most five slots.
	/// </summary>
	private int[] _cachedOldHeroXps = new int[5]; 

    private int _coinsSpentOnPowers;
    private int _cachedUserCoins;
    private int _cachedUserXp;

	public UserProfile userProfile { get { return _userProfile; } }
	public Dictionary<int, UserCurrency> currencies { 
		get { return _userProfile.currencies; }
		// Assigning replaces the dictionary and raises OnCurrenciesUpdated with the old and new
		// dictionaries; UpdateUserProfile goes through this setter so the event fires there too.
		set { var old = _userProfile.currencies; _userProfile.currencies = value; if (OnCurrenciesUpdated != null) OnCurrenciesUpdated(old, value); }
	}

	public int[] cachedOldHerolevels { get { return _cachedOldHeroLevels; } }
	public int[] cachedOldHeroXps { get { return _cachedOldHeroXps; } }

	/// <summary>
	/// Copies level and XP for each deck slot into the same index of the cache arrays. Slots whose
	/// id is not in ownedCharacters keep their previous values, and a deck longer than five slots
	/// would index past the arrays.
	/// </summary>
	public void SaveCurrentHeroesStats()
	{
		for (int i = 0; i < userProfile.deck.Length; i++)
		{
			CharacterDefinition def = null;
			if(userProfile.ownedCharacters.TryGetValue(userProfile.deck[i], out def))
			{
				Log.Debug("Hero Cached Stats: Level: " + def.level + " Exp: " + def.exp);
				_cachedOldHeroLevels[i] = def.level;
				_cachedOldHeroXps[i] = def.exp;
			}
		}
	}

    public int coinsSpentOnPowers { set { _coinsSpentOnPowers = value; } get { return _coinsSpentOnPowers; } }
    public int cachedUserCoins { get { return _cachedUserCoins; } }
    public int cachedUserXp { get { return _cachedUserXp; } }

    public void SaveCurrentUserCoinsAmount()
    {
        // A snapshot that later profile updates do not change until this is called again.
        _cachedUserCoins = _userProfile.GetCurrencyCoinsAmount();
    }

    public void SaveCurrentUserXpAmount()
    {
        _cachedUserXp = _userProfile.basicUserData.exp;
    }

	// New user profile get and assignment and listener for updated data API
	public delegate void UpdatedCallback(UserProfile newUserProfile);
	public event UpdatedCallback Updated = null;

	public delegate void OnCurrenciesUpdatedHandler(Dictionary<int, UserCurrency> oldCurrencies, Dictionary<int, UserCurrency> newCurrencies);
	public event OnCurrenciesUpdatedHandler OnCurrenciesUpdated = null;

	public delegate void OnProgressUpdatedHandler();
	public event OnProgressUpdatedHandler OnProgressUpdated = null;
	public delegate void OnDeckUpdatedHandler();
	public event OnDeckUpdatedHandler OnDeckUpdated = null;

	/// <summary>
	/// Updated listeners run first. Then the static heroNotificationList is rebuilt from the
	/// profile, which requires notifications to be non-null.
	/// </summary>
	void OnUpdated()
	{
		if (Updated != null)
		{
			Updated(_userProfile);
		}

        heroNotificationList.Clear();
		heroNotificationList.AddRange(_userProfile.notifications.heroNotification);
	}

	/// <summary>
	/// Yields each frame until the first UpdateUserProfile has created the profile.
	/// </summary>
	public IEnumerator WaitForUserProfile() { while (userProfile == null) yield return 0; }
    private bool initialized = false;
    public static List<string> heroNotificationList = new List<string>();

    /// <summary>
    /// The initialized flag makes repeat calls harmless, so the coroutines are started once.
    /// </summary>
    public void Init()
    {
        if (initialized) return;
        initialized = true;

        StartCoroutine(EnergyRechargeCoroutine());
		StartCoroutine(CacheLevelCoroutine());
	}

	/// <summary>
	/// Merges a partial profile: each non-null section replaces the held one and null sections keep
	/// the current data. OnProgressUpdated and OnDeckUpdated fire inside the merge, before later
	/// sections, PostRead and Updated, so their handlers can see a partly updated profile.
	/// </summary>
	public void UpdateUserProfile(UserProfile newUserProfile)
	{
		if (_userProfile == null) _userProfile = new UserProfile();
		if (newUserProfile.basicUserData != null) _userProfile.basicUserData = newUserProfile.basicUserData;
		if (newUserProfile.progressCompleted != null)
		{
			_userProfile.progressCompleted = newUserProfile.progressCompleted;
			if (OnProgressUpdated != null) OnProgressUpdated();
		}
		if (newUserProfile.nowPlaying != null) _userProfile.nowPlaying = newUserProfile.nowPlaying;
		if (newUserProfile.ownedCharacters != null)
		{
			// The old dictionary is kept as previousOwnedCharacters before it is replaced,
			// allowing newly gained characters to be found by comparison.
			_userProfile.previousOwnedCharacters = _userProfile.ownedCharacters;
			_userProfile.ownedCharacters = newUserProfile.ownedCharacters;
		}
		if (newUserProfile.deck != null)
		{
			_userProfile.deck = newUserProfile.deck;
			if (OnDeckUpdated != null) OnDeckUpdated();
		}
		if (newUserProfile.currentTowerId != null) _userProfile.currentTowerId = newUserProfile.currentTowerId;
		if (newUserProfile.ownedTowers != null) _userProfile.ownedTowers = newUserProfile.ownedTowers;

		if (newUserProfile.treasures != null) _userProfile.treasures = newUserProfile.treasures;
		if (newUserProfile.currencies != null) currencies = newUserProfile.currencies;

		if (newUserProfile.currentGachaBox != null) _userProfile.currentGachaBox = newUserProfile.currentGachaBox;
		if (newUserProfile.arenaStoreInfo != null) _userProfile.arenaStoreInfo = newUserProfile.arenaStoreInfo;

		if (newUserProfile.tutorialEvents != null) _userProfile.tutorialEvents = newUserProfile.tutorialEvents;

		if (newUserProfile.notifications != null) _userProfile.notifications = newUserProfile.notifications;

		if (newUserProfile.powers != null) _userProfile.powers = newUserProfile.powers;
		if(newUserProfile.lastStage != null)
		{
			_userProfile.lastStage = newUserProfile.lastStage;
		}

        if (newUserProfile.storeOffersInfo != null)
        {
            _userProfile.storeOffersInfo = newUserProfile.storeOffersInfo;
        }

        if (newUserProfile.dailyPlayerTasks != null)
        {
            _userProfile.dailyPlayerTasks = newUserProfile.dailyPlayerTasks;
        }

        if (newUserProfile.weeklyPlayerTasks != null)
        {
            _userProfile.weeklyPlayerTasks = newUserProfile.weeklyPlayerTasks;
        }

        if(newUserProfile.globalPlayerTasks != null)
        {
            _userProfile.globalPlayerTasks = newUserProfile.globalPlayerTasks;
        }
		if(newUserProfile.xpItems !=null) _userProfile.xpItems = newUserProfile.xpItems;

		// Runs once after all sections are merged and before listeners are notified.
		_userProfile.PostRead();

		OnUpdated();
	}
	
	IEnumerator EnergyRechargeCoroutine()
	{
		yield return StartCoroutine(WaitForUserProfile());
	}
	
	IEnumerator CacheLevelCoroutine()
	{
		yield return StartCoroutine(WaitForUserProfile());
		// Records the level as soon as the first profile arrives, for later comparison.
		_userProfile.lastPlayerLevel = _userProfile.basicUserData.level;
	}

	public IEnumerator DownloadSelfUserPicture()
	{
		yield return null;
	}

	/// <summary>
	/// Returns -1 when the offer has no entry or storeOffersInfo is missing.
	/// </summary>
	public long GetLastFreeGachaTimestamp(string storeOfferId)
    {
        if (_userProfile.storeOffersInfo == null || !_userProfile.storeOffersInfo.ContainsKey(storeOfferId))
        {
            Log.Warning("GetLastFreeGachaTimestamp: Key {0} not found on storeOffersInfo collection of UserProfile basic user data!", storeOfferId);
            return -1;
        }

        return _userProfile.storeOffersInfo[storeOfferId].lastFreePullTs;
	}

    /// <summary>
    /// A null currency means no currency is needed, which counts as affordable.
    /// </summary>
    public bool HasEnoughCurrency(Currency? currency, int offerCost)
    {
        if (currency == null)
        {
            return true;
        }

        return HasEnoughCurrency((Currency)currency, offerCost);
    }
    /// <summary>
    /// Gems, coins, tokens, tickets and hearts use the profile's dedicated getters; any other
    /// currency is looked up in the currencies dictionary by its int value.
    /// </summary>
    public bool HasEnoughCurrency(Currency currency, int offerCost)
    {
        if (currency == Currency.GEM)
        {
            return userProfile.GetCurrencyGemsAmount() >= offerCost;
        }
        else if (currency == Currency.COIN)
        {
            return userProfile.GetCurrencyCoinsAmount() >= offerCost;
        }
        else if (currency == Currency.TOKEN)
        {
            return userProfile.GetCurrencyTokenAmount() >= offerCost;
        }
        else if (currency == Currency.TICKET)
        {
            return userProfile.GetCurrencyTicketAmount() >= offerCost;
        }
        else if (currency == Currency.HEART)
        {
            return userProfile.GetCurrencyHeartsAmount() >= offerCost;
        }
        // A currency the player has no entry for cannot cover any cost, including zero.
        if (!Singleton<UserProfileManager>.instance.userProfile.currencies.ContainsKey((int)currency))
        {
            return false;
        }

        return Singleton<UserProfileManager>.instance.userProfile.currencies[(int)currency].amount >= offerCost;
    }
    public void HandleUpdateHardCurrency()
    {
        // The coroutine runs on this manager, so it stops if this object is destroyed.
        StartCoroutine(LCDController.instance.UpdateHardCurrency());
    }

    public TowerDefinition GetCurrentTower()
    {
        // Scans ownedTowers for currentTowerId. With no match, FirstOrDefault yields a default
        // pair whose Value is the type's default.
        return userProfile.ownedTowers.Where(t => t.Key == userProfile.currentTowerId).FirstOrDefault().Value;
    }
}
