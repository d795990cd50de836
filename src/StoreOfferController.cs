/*
 * Runs one arena store offer slot. Show picks an item id by index from the client config and loads
 * it once. SetOfferInformation reads the user's purchase and reset counters and sets the slot to
 * buy, waiting-for-reset, restock or sold out, loading the matching icons. The button handler
 * checks the balance, confirms through a popup and sends a buy or reset request; the callback then
 * reruns SetOfferInformation and reports analytics. offerStatus drives both offerCost and which
 * request is sent, and cdm is only filled by SetCurrencyIcon, so the button depends on a state
 * having loaded its currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StoreOfferController : MonoBehaviour
{
	/// <summary>
	/// TimerUpdate shows HH:MM:SS while more than this many seconds remain, and a localized
	/// less-than-a-minute text below that.
	/// </summary>
	private const int SECS_PER_MINUTE = 60;

	/// <summary>
	/// Set only by the SetRewardReadyToBuy / SetItem* methods; ResetOfferElements does not clear
	/// it, so it keeps its last value until a new state is chosen.
	/// </summary>
	private enum Status
	{
		AVAILABLE = 0,
		USERCANRESET = 1,
		WAITINGRESET = 2,
		SOLDOUT = 3
	}

	private Status offerStatus;
	/// <summary>
	/// Server timestamp in milliseconds read by TimerUpdate; stays -1 until SetTimer stores a
	/// value.
	/// </summary>
	private long nextItemResetTs = -1;

	public Text offerButtonText;
	public Text resetButtonText;
	public Image offerCurrencyIcon;
	public GameObject currencyIconsGameObject;
	public GameObject offerLoadingImage;
	public GameObject buyButtonObject;
	public GameObject restockButtonObject;
	public GameObject maxedOutObject;
	public GameObject soldOutObject;

	public Button buyButton;
	public Button restockButton;

	public LootItemDisplayLogic lootItemLogic;
	/// <summary>
	/// Optional; when null, the buy started/finished notifications are skipped.
	/// </summary>
	public IStoreOfferContainerController storeOfferContainerController;

	//Time Remaining stuff
	public Text timeRemainingText;
	/// <summary>
	/// Handle to the running TimerUpdate, kept so ResetOfferElements and SetTimer can stop it and
	/// no two countdowns run at once.
	/// </summary>
	private Coroutine timerUpdateCR;

	private ArenaStoreItemDM arenaStoreItem;
	/// <summary>
	/// StoreOfferButtonLogic does nothing while this is empty.
	/// </summary>
	private string arenaStoreId = string.Empty;
	private LootDM rewardDm;
	/// <summary>
	/// Currency of the price currently shown; for the restock state it comes from resetCurrencyId
	/// instead of currencyId.
	/// </summary>
	private CurrencyDM cdm;
	/// <summary>
	/// Lifetime reset count from the profile, reset to 0 on each refresh and reported as
	/// countRestock.
	/// </summary>
	private int totalTimesReset = 0;

	/// <summary>
	/// Captured before the refresh in StoreOfferCallback, because SetCurrencyIcon replaces cdm and
	/// analytics needs the currency actually spent.
	/// </summary>
	private Currency lastCurrencyUsed;


	/// <summary>
	/// Price for the current state, e.g. cost 50 and resetCost 20: AVAILABLE gives 50, USERCANRESET
	/// gives 20, WAITINGRESET or SOLDOUT give 0.
	/// </summary>
	private int offerCost
	{
		get
		{
			return (offerStatus == Status.AVAILABLE) ? arenaStoreItem.cost : (offerStatus == Status.USERCANRESET) ? arenaStoreItem.resetCost : 0;
		}
	}

	/// <summary>
	/// Gems, coins and tokens have dedicated profile getters; every other currency is read from the
	/// profile's currencies dictionary keyed by the enum's int value, and a missing key counts as
	/// not enough.
	/// </summary>
	private bool currencyEnough
	{
		get
		{
			if (cdm.currency == Currency.GEM)
				return Singleton<UserProfileManager>.instance.userProfile.GetCurrencyGemsAmount() >= offerCost;
			else if (cdm.currency == Currency.COIN)
				return Singleton<UserProfileManager>.instance.userProfile.GetCurrencyCoinsAmount() >= offerCost;
			else if (cdm.currency == Currency.TOKEN)
				return Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTokenAmount() >= offerCost;
			else
			{
				//Extra Currencies
				if (!Singleton<UserProfileManager>.instance.userProfile.currencies.ContainsKey((int)cdm.currency))
					return false;
				
				// A present but null entry, or no loaded store item, also counts as not enough.
				if (cdm == null || arenaStoreItem == null || Singleton<UserProfileManager>.instance.userProfile.currencies[(int)cdm.currency] == null) { return false; }
					
				return Singleton<UserProfileManager>.instance.userProfile.currencies[(int)cdm.currency].amount >= offerCost;
			}
		}
	}

	public IEnumerator Show(int offerIdx, IStoreOfferContainerController controller = null)
	{
		storeOfferContainerController = controller;
		offerLoadingImage.SetActive(true);
		
		if (arenaStoreItem == null)
		{
			// select arena store id from dm
			if (offerIdx < ClientDataModel.current.storeConfigDM.active_arenaStoreItemIds.Length)
				arenaStoreId = ClientDataModel.current.storeConfigDM.active_arenaStoreItemIds[offerIdx];
			else
			{
				Log.Error("Invalid offerIdx for Store Offer Index! idx: " + (offerIdx));
				yield break;
			}
			// call to get asi from cdm by id. asi has all the config on it.
			if (!ClientDataModel.current.arenaStoreItemsDM.TryGetValue(arenaStoreId, out arenaStoreItem))
			{
				Log.Error("Invalid arenaStoreBox for key: " + arenaStoreId);
				yield break;
			}
			
			Log.Debug("Getting arenaStoreBox for key: " + arenaStoreId);
			
			// Waits for the icons to finish loading so the loading image is hidden only
			// afterwards.
			yield return StartCoroutine(SetOfferInformation());
		}
		
		offerLoadingImage.SetActive(false);
	}

	/// <summary>
	/// Reads the profile counters (all zero when the user has no record for this id), clears the
	/// UI, then picks a state. The branches are checked in order, so the first match wins.
	/// </summary>
	private IEnumerator SetOfferInformation()
	{
		if (arenaStoreItem == null)
			yield break;

		// Cleared so a missing profile record does not leave the count from an earlier refresh.
		totalTimesReset = 0;
		int timesBought = 0;
		int timesReset = 0;
		long nextResetTs = 0;
		
		ArenaStoreInfo asi;
		
		//load into asi cache
		if (Singleton<UserProfileManager>.instance.userProfile.arenaStoreInfo.TryGetValue(arenaStoreId, out asi))
		{
			timesBought = asi.timesBought;
			nextResetTs = asi.nextResetTs;
			timesReset = asi.timesReset;
			totalTimesReset = asi.totalTimesReset;
		}

		// Hides every element and stops the countdown, so only the chosen state's elements end up
		// visible.
		ResetOfferElements();
		// Negative once the reset time has passed, e.g. nextResetTs 1,000,000 and ServerTs 940,000
		// give 60 seconds.
		TimeSpan nextResetTime = TimeSpan.FromMilliseconds(nextResetTs - TimeUtility.ServerTs);
		// Buyable while fewer than amountPerReset were bought, or when the reset time has already
		// passed and the stored counters are out of date. With amountPerReset 1, timesBought 1 and
		// a future reset, it falls through.
		if (timesBought < arenaStoreItem.amountPerReset || nextResetTime.TotalSeconds < 0)
		{
			SetRewardReadyToBuy(arenaStoreItem);
			yield return StartCoroutine(SetIconItem(arenaStoreItem));
			yield return StartCoroutine(SetCurrencyIcon(arenaStoreItem));
		}
		else if (arenaStoreItem.maxDailyResets <= timesReset && totalTimesReset < arenaStoreItem.maxUserResets)
		{
			SetItemWaitingDailyReset(nextResetTs);
			yield return StartCoroutine(SetIconItem(arenaStoreItem, true));
		}
		else if (timesReset < arenaStoreItem.maxDailyResets)
		{
			SetItemAbleToRestockUsingGems(nextResetTs);
			yield return StartCoroutine(SetIconItem(arenaStoreItem, true));
			yield return StartCoroutine(SetCurrencyIcon(arenaStoreItem, true));
		}
		else if (arenaStoreItem.maxDailyResets <= totalTimesReset)
		{
			SetItemSoldOut();
		}
	}

	/// <summary>
	/// Only the AVAILABLE and USERCANRESET states send a request; the other states do nothing after
	/// the balance check.
	/// </summary>
	public void StoreOfferButtonLogic()
	{
		Log.Debug("Button Status : " + offerStatus);
		if (arenaStoreItem != null && !string.IsNullOrEmpty(arenaStoreId))
		{
			Singleton<AudioFactory>.instance.PlaySfx("SND5112");

			// Coin and gem shortfalls show a confirm popup for that currency, and token shortfalls
			// show an OK popup. Other currencies show nothing, but the method still returns.
			if (!currencyEnough)
			{
				// The localization key is built from the enum name, e.g. currency_name_GEM_plural.
				string localizeTitle = string.Format("currency_name_{0}_plural", cdm.currency);
				string currencyName = Singleton<AppLocalization>.instance.Get(localizeTitle);
				
				if(cdm.currency == Currency.COIN || cdm.currency == Currency.GEM) {
					string ttl = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_title"), currencyName);
					string txt = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_desc"), currencyName.ToLower());
					
					PopupManager.ShowPopup(PopupModelBuilder.ShowConfirmPopUp(ttl, txt, cdm.currency, null, null));		
				}
				else if(cdm.currency == Currency.TOKEN){
					string ttl = string.Format(Singleton<AppLocalization>.instance.Get("currency_not_enough_title"), currencyName);
					PopupManager.ShowPopup(PopupModelBuilder.SystemOk(Singleton<AppLocalization>.instance.Get(ttl), Singleton<AppLocalization>.instance.Get(cdm.currency.ToString().ToLower() + "_notEnough_desc"), PopupSceneRegistry.InfoTestPopup));	
				}
				
				return;
			}

			if (offerStatus == Status.AVAILABLE)
			{
				// On confirm, the container is notified before the buy request is sent.
				// BuyStoreOfferCallback handles the response, and the cancel and close delegates
				// do nothing.
				PopupManager.ShowPopup(PopupModelBuilder.ShowPurchasePopUp(cdm.currency, offerCost, delegate {
					CallBuyStartedHandle();
					Singleton<SessionManager>.instance.ArenaStoreItemRequest(BuyStoreOfferCallback, arenaStoreId);
				}, delegate {},
				delegate {},
					Singleton<AppLocalization>.instance.Get("arena_store_use_token_title"),
					string.Format(Singleton<AppLocalization>.instance.Get("you_will_use_x_y_msge"),offerCost,cdm.currency.ToString())				
					));
			}
			else if (offerStatus == Status.USERCANRESET)
			{
				// Same flow as the buy path, but it sends the reset request answered by
				// ResetStoreOfferCallback.
				PopupManager.ShowPopup(PopupModelBuilder.ShowPurchasePopUp(cdm.currency, offerCost, delegate {
					CallBuyStartedHandle();
					Singleton<SessionManager>.instance.ArenaStoreItemResetRequest(ResetStoreOfferCallback, arenaStoreId);
				}, delegate {},
				delegate {},
					Singleton<AppLocalization>.instance.Get("reset_item_confirmation_title"),
				string.Format(Singleton<AppLocalization>.instance.Get("reset_item_confirmation_msge"),offerCost,cdm.currency.ToString())					
				));
			}

		}
	}

	/// <summary>
	/// true marks a purchase, which shows the earned-loot popup and is reported as a purchase.
	/// </summary>
	private void BuyStoreOfferCallback(DefaultResponse response)
	{
		StartCoroutine(StoreOfferCallback(response, true));
	}

	/// <summary>
	/// false marks a reset, which skips the loot popup and is reported as a reset.
	/// </summary>
	private void ResetStoreOfferCallback(DefaultResponse response)
	{
		StartCoroutine(StoreOfferCallback(response, false));
	}

	/// <summary>
	/// The hard-currency refresh is started without waiting. After a purchase,
	/// CallBuyFinishedHandle runs when the earned popup closes; after a reset it runs at once.
	/// </summary>
	private IEnumerator StoreOfferCallback(DefaultResponse response, bool itemObtained)
	{
		// call to get hc from server
		StartCoroutine(Singleton<LCDController>.instance.UpdateHardCurrency());
		if (itemObtained)
		{
			//Show Earned By Buying popup
			LootItemData itemToShow = new LootItemData(ClientDataModel.current.lootsDM[arenaStoreItem.lootId], arenaStoreItem.amount, LootRarity.NORMAL, string.Empty, string.Empty);
			PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(itemToShow, EarnedLootPopUpDataModel.EarnedComingFrom.ARENA_STORE, CallBuyFinishedHandle, null, true));
		}
		else
		{
			CallBuyFinishedHandle();
		}

		lastCurrencyUsed = cdm.currency;
		// update arenaStoreItems local info
		yield return StartCoroutine(SetOfferInformation());
		// business performance analytics
		AnalyticsReportArenaStorePurchase(itemObtained);

		yield return null;
	}

	private void CallBuyStartedHandle()
	{
		if (storeOfferContainerController != null)
		{
			storeOfferContainerController.HandleOnBuyingStarted();
		}
	}

	private void CallBuyFinishedHandle()
	{
		if (storeOfferContainerController != null)
		{
			storeOfferContainerController.HandleOnBuyingFinished();
		}
	}

	/// <summary>
	/// Enables or disables both buttons at once, whichever of them is visible.
	/// </summary>
	public void EnableOfferButton(bool shouldEnable)
	{
		restockButton.interactable = shouldEnable;
		buyButton.interactable = shouldEnable;
	}

	private void ResetOfferElements()
	{
		buyButtonObject.SetActive(false);
		maxedOutObject.SetActive(false);
		restockButtonObject.SetActive(false);
		soldOutObject.SetActive(false);
		currencyIconsGameObject.SetActive(false);

		lootItemLogic.gameObject.SetActive(false);
		offerCurrencyIcon.gameObject.SetActive(false);
		timeRemainingText.gameObject.SetActive(false);
		// Restores full opacity; the waiting and restock states dim the loot image again.
		lootItemLogic.SetLootImageAlpha(true);

		if (timerUpdateCR != null)
			StopCoroutine(timerUpdateCR);
	}

	/// <summary>
	/// The parameter shadows the field; SetOfferInformation passes the field itself.
	/// </summary>
	private void SetRewardReadyToBuy(ArenaStoreItemDM arenaStoreItem)
	{
		buyButtonObject.SetActive(true);

		offerButtonText.gameObject.SetActive(true);
		offerButtonText.text = arenaStoreItem.cost.ToString();

		EnableOfferButton(true);

		offerStatus = Status.AVAILABLE;
	}

	private void SetItemWaitingDailyReset(long nextResetTs)
	{
		maxedOutObject.SetActive(true);

		SetTimer(nextResetTs);

		lootItemLogic.SetLootImageAlpha(false);

		offerStatus = Status.WAITINGRESET;
	}

	/// <summary>
	/// Shows resetCost on the restock button and starts the countdown to the next reset.
	/// </summary>
	private void SetItemAbleToRestockUsingGems(long nextResetTs)
	{
		restockButtonObject.SetActive(true);
		resetButtonText.text = arenaStoreItem.resetCost.ToString();

		SetTimer(nextResetTs);

		lootItemLogic.SetLootImageAlpha(false);

		offerStatus = Status.USERCANRESET;
	}

	private void SetItemSoldOut()
	{
		soldOutObject.SetActive(true);

		offerStatus = Status.SOLDOUT;
	}

	/// <summary>
	/// resetCurrency selects resetCurrencyId. The texture loads through a Texture2DProxy added to
	/// the icon object, and the sprite uses a bottom-left pivot (Vector2.zero).
	/// </summary>
	private IEnumerator SetCurrencyIcon(ArenaStoreItemDM arenaItem, bool resetCurrency = false)
	{
		cdm = null;
		string desiredCurrencyId = resetCurrency ? arenaItem.resetCurrencyId : arenaItem.currencyId;
		if (ClientDataModel.current.currenciesDM.TryGetValue(desiredCurrencyId, out cdm))
		{
			offerCurrencyIcon.gameObject.SetActive(true);
			currencyIconsGameObject.SetActive(true);
			Texture2DProxy tpCurrency = offerCurrencyIcon.gameObject.AddComponent<Texture2DProxy>();
			yield return StartCoroutine(tpCurrency.ChangeAssetCoroutine(cdm.assetPath, cdm.bundleId));
			offerCurrencyIcon.sprite = Sprite.Create(tpCurrency.texture, new Rect(0f, 0f, tpCurrency.texture.width, tpCurrency.texture.height), Vector2.zero);
			offerButtonText.text = arenaItem.cost.ToString();
		}
		else
		{
			Log.Error("Invalid currency in rewardDm!! " + rewardDm.lootId);
		}

		yield return null;
	}
	
	
	/// <summary>
	/// Also assigns the rewardDm field, which the analytics report reads later. Hero loot always
	/// shows an amount of 1, and hideAmount is set for the waiting and restock states.
	/// </summary>
	private IEnumerator SetIconItem(ArenaStoreItemDM arenaItem, bool hideAmount = false)
	{
		if (ClientDataModel.current.lootsDM.TryGetValue(arenaItem.lootId, out rewardDm))
		{
				var ldp = LootUtility.GetLootData(rewardDm.lootType, rewardDm.lootId);
				// set background
				lootItemLogic.SetLootRarity(ldp.rarity);
				lootItemLogic.gameObject.SetActive(true);
				int arenaItemAmount = rewardDm.lootType == LootType.HERO ? 1 : arenaItem.amount;
				// download and set icon
				yield return StartCoroutine(lootItemLogic.SetAndChangeAsset(ldp.assetPath, ldp.bundleId, arenaItemAmount));
				lootItemLogic.ConfigureIconBackground(rewardDm);

				if (hideAmount)
				{
					lootItemLogic.HideLootAmount();
				}
		}
		else
		{
			Log.Error("Invalid arenaStoreReward for key: " + arenaItem.lootId);
		}

		yield return null;
	}

	/// <summary>
	/// Stores the target time and restarts the countdown coroutine.
	/// </summary>
	private void SetTimer(long nextResetTs)
	{
		nextItemResetTs = nextResetTs;
		timeRemainingText.gameObject.SetActive(true);

		if (timerUpdateCR != null)
			StopCoroutine(timerUpdateCR);

		timerUpdateCR = StartCoroutine(TimerUpdate());
	}

	/// <summary>
	/// Polls every half second, e.g. 3725 seconds left shows 01:02:05. At zero it starts
	/// SetOfferInformation without waiting for it and ends itself.
	/// </summary>
	private IEnumerator TimerUpdate()
	{
		while (true)
		{
			TimeSpan t = TimeSpan.FromMilliseconds(nextItemResetTs - TimeUtility.ServerTs);
			if (t.TotalSeconds > SECS_PER_MINUTE)
			{
				timeRemainingText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
			}
			else if (t.TotalSeconds > 0)
			{
				timeRemainingText.text = Singleton<AppLocalization>.instance.Get("timeLessThanAMinute");
			}
			else
			{
				StartCoroutine(SetOfferInformation());
				yield break;
			}

			yield return new WaitForSeconds(.5f);
		}
	}

	/// <summary>
	/// Builds the report from the current state and sends it to ArenaStorePurchase for a buy or
	/// ArenaStoreReset for a reset. The display name is resolved per loot type from the client
	/// lookup tables.
	/// </summary>
	private void AnalyticsReportArenaStorePurchase(bool wasAPurchase)
	{
		ReportingUtils.ArenaStoreOfferReport aso = new ReportingUtils.ArenaStoreOfferReport();
		aso.itemId = rewardDm.lootId;
		LootDM tlootDM;
		bool isHeroTreasure = false;
		string iName = string.Empty;
		string idName = string.Empty;
		LootType iType = LootType.NONE;

		Currency currencyType = Currency.COIN;

		//Hero Locked? If so, let's flag it every time is reported.
		bool userAlreadyHadHero = false;
		int oldTreasureAmount = 0;
		string oldTreasureId = string.Empty;

		// The lookup uses rewardDm.id, while itemId above uses rewardDm.lootId.
		if (ClientDataModel.current.lootsDM.TryGetValue(rewardDm.id, out tlootDM))
		{
			switch (tlootDM.lootType)
			{
				case LootType.TREASURE:
					TreasureDM tDM_treasure;
					if (ClientDataModel.current.treasuresDM.TryGetValue(tlootDM.lootId, out tDM_treasure))
					{
						iName = tDM_treasure.name;
					}
					else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(tlootDM.lootId, out tDM_treasure))
					{
						isHeroTreasure = true;
						iName = tDM_treasure.name;
					}
					break;
				case LootType.POWER:
					PowerDM tDM_power;
					if (ClientDataModel.current.powersDM.TryGetValue(tlootDM.lootId, out tDM_power))
					{
						iName = tDM_power.name_localizationId;
					}
					break;
				case LootType.CURRENCY:
					CurrencyDM tDM_hcurrency;
					if (ClientDataModel.current.currenciesDM.TryGetValue(tlootDM.lootId, out tDM_hcurrency))
					{
						iName = tDM_hcurrency.name;
						currencyType = tDM_hcurrency.currency;
					}
					break;
				case LootType.TOWER:
					TowerDM tDM_tower;
					if (ClientDataModel.current.heroTowersDM.TryGetValue(tlootDM.lootId, out tDM_tower) ||
						ClientDataModel.current.monsterTowersDM.TryGetValue(tlootDM.lootId, out tDM_tower))
					{
						iName = tDM_tower.towerName;
					}
					break;
				case LootType.HERO:
					LootHeroesDM loot_tDM_hero;
					if (ClientDataModel.current.lootHeroesDM.TryGetValue(tlootDM.lootId, out loot_tDM_hero))
					{
						idName = loot_tDM_hero.characterId;
						CharacterDM tDM_hero;
						if (ClientDataModel.current.heroesDM.TryGetValue(loot_tDM_hero.characterId, out tDM_hero))
						{
							iName = tDM_hero.characterName;
							userAlreadyHadHero = Singleton<UserProfileManager>.instance.userProfile.UserAlreadyHadThisHero(idName);
							// For a hero the user already owns, this records the conversion amount
							// for the hero's rarity and the treasure id mapped to that hero; in
							// each loop the last match wins.
							if (userAlreadyHadHero)
							{
								//Conversion amount for ex treasure
								foreach (KeyValuePair<string, HeroPowerRarityDM> itemStorageEx in ClientDataModel.current.heroPowerRaritiesDM)
								{
									if (itemStorageEx.Value.characterRarity.Equals(tDM_hero.characterRarity))
									{
										oldTreasureAmount = itemStorageEx.Value.treasureConversionAmount;
									}
								}
								//Treasure Id
								foreach (KeyValuePair<string, string> itemStorageEx in ClientDataModel.heroTreasuresAssignmentMap)
								{
									if (itemStorageEx.Value.Equals(tDM_hero.characterId))
									{
										oldTreasureId = itemStorageEx.Key;
									}
								}
							}
						}
					}
					break;
				default:
					break;
			}
		}
		aso.itemName = iName;
		// Currency loot is reported as CURRENCY_<currency>, for example CURRENCY_GEM. A treasure found in
		// heroTreasuresDM is reported as HEROTREASURE.
		aso.itemType = isHeroTreasure ? "HEROTREASURE" : rewardDm.lootType == LootType.CURRENCY ? rewardDm.lootType.ToString() + "_" + currencyType.ToString() : rewardDm.lootType.ToString();

		aso.itemQty = arenaStoreItem.amount;
		// A buy reports cost as tokens spent and a reset reports resetCost as coins spent,
		// whatever the real currency; the real currency goes in currencySpent.
		aso.qtyCoinsSpent = wasAPurchase ? 0 : arenaStoreItem.resetCost;
		aso.qtyTokenSpent = wasAPurchase ? arenaStoreItem.cost : 0;
		// offerStatus is read after the refresh, so these flags describe the state after the
		// transaction.
		aso.isOutOfStock = offerStatus == Status.WAITINGRESET;
		aso.countRestock = totalTimesReset;
		aso.isSoldOut = offerStatus == Status.SOLDOUT;
		aso.wasHero = false;
		aso.currencySpent = lastCurrencyUsed.ToString();

		if (wasAPurchase)
		{
			//Arena Store bought a hero, but the user already had it. Update report parameters with the "hero to treasure conversion"
			if (tlootDM.lootType == LootType.HERO && userAlreadyHadHero)
			{
				aso.itemId = oldTreasureId;

				TreasureDM tDM_treasure;
				if (ClientDataModel.current.heroTreasuresDM.TryGetValue(oldTreasureId, out tDM_treasure))
				{
					aso.itemName = tDM_treasure.name;
				}
				aso.itemType = "HEROTREASURE";
				aso.itemQty = oldTreasureAmount;
				aso.wasHero = true; //Actual result 
			}
			Reporting.ArenaStorePurchase(aso);
		}
		else
		{
			Reporting.ArenaStoreReset(aso);
		}
	}
}
