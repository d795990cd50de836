/*
 * Builds analytics events for game actions and sends each one through a single shared sender. Each
 * public method creates a LitJson object, stamps it with a timestamp, and copies fields from a
 * report object or from its parameters, mostly turning booleans into 1 or 0. Fixed-size slot
 * series such as heroes, powers, rewards and loot are padded with explicit nulls. It then calls
 * Report with the GAME category and an event id. Report serializes the payload and builds a fresh
 * player-state snapshot with GetPlayerState at send time. It logs both when tracing is on and
 * hands them to LCD.LCDSDK.ReportEvent. No state is kept between calls, so each event reflects the
 * singletons as they are when it is reported.
 */
using UnityEngine;

using System;

using LitJson;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds only static members, so callers use it directly without creating an instance. Every public
/// method ends in one call to Report with a literal event id.
/// </summary>
public class Reporting
{
	#region CONSTS
	/// <summary>
	/// Category string that every public method here passes as the first argument to Report.
	/// </summary>
	private const string GAME = "GAME";
	/// <summary>
	/// Number of hero slots written per deck (playerHero1..5, opponentHero1..5, enemy1..5,
	/// hero1..5). Longer decks are cut off after five entries, and shorter ones get null in the
	/// remaining slots.
	/// </summary>
	private const int MaxDeckLength = 5;
	/// <summary>
	/// Number of power slots written per side in PvpBegin and PveBegin. RankUpHero also uses it as
	/// the number of treasureUsedN slots.
	/// </summary>
	private const int MaxAmountOfPowers = 4;
	private const int MaxAmountOfLoot = 5;
	/// <summary>
	/// Slot count for possibleLoot1..5 in PveBegin and reward2..6 in PvEEnd. Those reward keys
	/// start at 2 because reward1 is always the coin reward.
	/// </summary>
	private const int MaxAmountOfRewards = 5;
	/// <summary>
	/// Number of lootIdN/lootAmountN pairs StoreOfferPurchase always writes, so every STR_OFFER
	/// payload carries ten pairs, with nulls for unused ones.
	/// </summary>
	private const int MaxAmountOfStoreOfferContent = 10;
	#endregion

	#region Collections
	/// <summary>
	/// Sends MAP_INBOX_COLLECTION with the reward's id, type, name and quantity. wasHero is sent as
	/// 1 or 0.
	/// </summary>
	public static void CollectReward(ReportingUtils.CollectRewardsReport data)
	{
		JsonData jsonData = NewJsonObject();
		// Uses the server clock from TimeUtility.ServerTs. Some other events (the coins, tickets
		// and hearts packs, not-enough-gems and the pre-battle power buy) send the timestamp the
		// caller stored in the report instead.
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["rewardId"] = data.rewardId;
		jsonData["rewardType"] = data.rewardType;
		jsonData["rewardName"] = data.rewardName;
		jsonData["qtyRewards"] = data.qtyRewards;
        jsonData["wasHero"] = data.wasHero ? 1 : 0;

		Report(GAME, "MAP_INBOX_COLLECTION", jsonData);
	}
	
	/// <summary>
	/// Flattens the twelve heroInfo fields into top-level keys and adds the treasures spent and
	/// where the hero was obtained. EvolveHero, LevelUpHero, RankUpHero, ShowpHeroStats and
	/// HeroCardOpen each repeat the same twelve-key block. Renaming a key in one of them without
	/// the others would make those events disagree.
	/// </summary>
	public static void UnlockHero(ReportingUtils.UnlockHeroCollection data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		
		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;
		
		jsonData["qtyHeroTreasuresSpent"] = data.qtyHeroTreasuresSpent;
		jsonData["placeWasObtained"] = data.placeWasObtained;
		
		Report(GAME, "COL_HEROCARD_UNLOCK", jsonData);
	}

	/// <summary>
	/// Same hero block as UnlockHero, plus the rarity reached, an isMaxEvol flag (1 or 0) and
	/// treasures spent. Sent as COL_HEROCARD_EVOLVE.
	/// </summary>
	public static void EvolveHero(ReportingUtils.EvolveHero data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;

		jsonData["toRarity"] = data.toRarity;
		jsonData["isMaxEvol"] = data.isMaxEvol ? 1 : 0;
		jsonData["qtyHeroTreasuresSpent"] = data.qtyHeroTreasuresSpent;

		Report(GAME, "COL_HEROCARD_EVOLVE", jsonData);
	}

	/// <summary>
	/// Same hero block, plus the new level, an isMaxLevel flag and coins spent. Sent as
	/// COL_HEROCARD_LEVEL.
	/// </summary>
	public static void LevelUpHero(ReportingUtils.LevelUpHero data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;

		jsonData["toLevel"] = data.toLevel;
		jsonData["isMaxLevel"] = data.isMaxLevel ? 1 : 0;
		jsonData["qtyCoinsSpent"] = data.qtyCoinsSpent;

		Report(GAME, "COL_HEROCARD_LEVEL", jsonData);
	}

	/// <summary>
	/// Same hero block, plus the new rank, an isMaxRank flag and up to four treasureUsedN objects
	/// describing what the rank-up consumed.
	/// </summary>
	public static void RankUpHero(ReportingUtils.HeroRankUp data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;

		jsonData["toRank"] = data.toRank;
		jsonData["isMaxRank"] = data.isMaxRank ? 1 : 0;

		// Always writes treasureUsed1..treasureUsed4. For example, with two treasures, slots 1 and
		// 2 get {id, name, qty} objects and slots 3 and 4 are null. id and name come from
		// rankUpTreasures[i], and qty comes from the matching rankUpReqs[i].amount.
		for (int i = 0; i < MaxAmountOfPowers; i++)
		{
			// The length test comes first so that && short-circuits before rankUpTreasures[i] is
			// read out of range. rankUpReqs has no length test of its own, so it must have an
			// entry at every index where rankUpTreasures has one.
			if(i < data.rankUpTreasures.Length && data.rankUpTreasures[i] != null && data.rankUpReqs[i] != null)
			{
				jsonData["treasureUsed" + (i + 1)] = NewJsonObject();
				jsonData["treasureUsed" + (i + 1)]["id"] = data.rankUpTreasures[i].id;
				jsonData["treasureUsed" + (i + 1)]["name"] = data.rankUpTreasures[i].name;
				jsonData["treasureUsed" + (i + 1)]["qty"] = data.rankUpReqs[i].amount;                
            }
            else
            {
                // The key is written even when empty, so every COL_HEROCARD_RANK payload has the
                // same four treasure keys.
                jsonData["treasureUsed" + (i + 1)] = null;
            }
		}

		Report(GAME, "COL_HEROCARD_RANK", jsonData);
	}

	/// <summary>
	/// Sends only the twelve-field hero block as COL_HEROCARD_STATS.
	/// </summary>
	public static void ShowpHeroStats(ReportingUtils.HeroStats data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;

		Report(GAME, "COL_HEROCARD_STATS", jsonData);
	}

	/// <summary>
	/// Sends COL_EDIT with the edit toggle state as 1 or 0.
	/// </summary>
	public static void EditButtonClicked(bool currentState)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		jsonData["currentState"] = currentState ? 1 : 0;

		Report(GAME, "COL_EDIT", jsonData);
	}

	/// <summary>
	/// Sends COL_HEROCARD with the caller's elapsed time, the hero block, and stateHero and
	/// isHighlighted as 1 or 0.
	/// </summary>
	public static void HeroCardOpen(ReportingUtils.OpenHeroCard data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["timeElapsed"] = data.elapsedTime;

		jsonData["heroId"] = data.heroInfo.heroId;
		jsonData["heroName"] = data.heroInfo.heroName;
		jsonData["heroType"] = data.heroInfo.heroType;
		jsonData["heroRarity"] = data.heroInfo.heroRarity;
		jsonData["heroClass"] = data.heroInfo.heroClass;
		jsonData["heroHp"] = data.heroInfo.heroHp;
		jsonData["heroAttack"] = data.heroInfo.heroAttack;
		jsonData["heroAttackSpeed"] = data.heroInfo.heroAttackSpeed;
		jsonData["heroMoveSpeed"] = data.heroInfo.heroMoveSpeed;
		jsonData["heroLevel"] = data.heroInfo.heroLevel;
		jsonData["heroRank"] = data.heroInfo.heroRank;
		jsonData["heroAttackType"] = data.heroInfo.heroAttackType;

		jsonData["stateHero"] = data.stateHero ? 1 : 0;
		jsonData["isHighlighted"] = data.isHighlighted ? 1 : 0;

		Report(GAME, "COL_HEROCARD", jsonData);
	}
	#endregion

	#region Gems
	/// <summary>
	/// Timestamp comes from data.timestamp, so the reported time is whatever the caller captured,
	/// not the moment of sending. isConfirm records whether the purchase was confirmed, as 1 or 0.
	/// </summary>
	public static void BuyCurrencyCoins(ReportingUtils.BuyCoinsPackReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = data.timestamp;
		
		jsonData["skuId"] = data.skuId;
		jsonData["qtyGemsSpent"] = data.qtyGemsSpent;
		jsonData["qtyCoinsObtained"] = data.qtyCoinsObtained;
		
		jsonData["isConfirm"] = data.isConfirm ? 1 : 0;

		Report(GAME, "SYS_COINS_PACK", jsonData);
	}
	
	/// <summary>
	/// Same shape as BuyCurrencyCoins, with tickets obtained instead of coins. Sent as
	/// SYS_TICKETS_PACK.
	/// </summary>
	public static void BuyCurrencyTickets(ReportingUtils.BuyTicketsPackReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = data.timestamp;
		
		jsonData["skuId"] = data.skuId;
		jsonData["qtyGemsSpent"] = data.qtyGemsSpent;
		jsonData["qtyTicketsObtained"] = data.qtyTicketsObtained;
		
		jsonData["isConfirm"] = data.isConfirm ? 1 : 0;
		
		Report(GAME, "SYS_TICKETS_PACK", jsonData);
	}
	
	public static void BuyCurrencyHearts(ReportingUtils.BuyHeartsPackReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = data.timestamp;
		
		jsonData["skuId"] = data.skuId;
		// Created without NewJsonObject. LitJson makes it an object on the first string-keyed
		// assignment on the next line, so the result matches the other nested objects.
		jsonData["currencySpent"] = new JsonData();
		jsonData["currencySpent"]["id"] = data.currencySpent.id;
		jsonData["currencySpent"]["name"] = data.currencySpent.name;
		jsonData["currencySpent"]["qty"] = data.currencySpent.qty;
		// The currency type gets a CURRENCY_ prefix. For example, a type that prints as COIN
		// becomes CURRENCY_COIN, which is the same form PvEEnd and PvPEnd hard-code for reward1.
		jsonData["currencySpent"]["type"] = "CURRENCY_" + data.currencySpent.type;
		jsonData["qtyHeartsObtained"] = data.qtyHeartsObtained;
		
		jsonData["isConfirm"] = data.isConfirm ? 1 : 0;
		
		Report(GAME, "SYS_HEARTS_PACK", jsonData);
	}
	
	/// <summary>
	/// Unlike the other pack events, this one stamps server time and sends two separate
	/// confirmation flags, isConfirm and isConfirmTransaction, each as 1 or 0.
	/// </summary>
	public static void BuyCurrencyGems(ReportingUtils.BuyGemsPackReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		
		jsonData["skuId"] = data.skuId;
		jsonData["qtyCurrencySpent"] = data.qtyCurrencySpent;
		jsonData["qtyGemsObtained"] = data.qtyGemsObtained;
		
		jsonData["isConfirm"] = data.isConfirm ? 1 : 0;
		jsonData["isConfirmTransaction"] = data.isConfirmTransaction ? 1 : 0;
		
		Report(GAME, "SYS_GEMS_PACK", jsonData);
	}
	
	/// <summary>
	/// Sends SYS_NOT_ENOUGH_GEMS_MSG with the caller's timestamp and the chosen option as 1 or 0.
	/// </summary>
	public static void NotEnoughGemsToBuy(ReportingUtils.NotEnoughGemsReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = data.timestamp;
		
		jsonData["optionSelected"] = data.optionSelected ? 1 : 0;
		
		Report(GAME, "SYS_NOT_ENOUGH_GEMS_MSG", jsonData);
	}
	#endregion

	#region Store
	/// <summary>
	/// Reports an arena store purchase: the item, coin and token amounts, restock count, and
	/// isOutOfStock, isSoldOut and wasHero as 1 or 0.
	/// </summary>
	public static void ArenaStorePurchase(ReportingUtils.ArenaStoreOfferReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["itemId"] = data.itemId;
		jsonData["itemName"] = data.itemName;
		jsonData["itemType"] = data.itemType;
		jsonData["itemQty"] = data.itemQty;
		jsonData["qtyCoinsSpent"] = data.qtyCoinsSpent;
		jsonData["qtyTokenSpent"] = data.qtyTokenSpent;
		jsonData["isOutOfStock"] = data.isOutOfStock ? 1:0;
		jsonData["countRestock"] = data.countRestock;
		jsonData["isSoldOut"] = data.isSoldOut ? 1:0;
        jsonData["wasHero"] = data.wasHero ? 1 : 0;

		Report(GAME, "STR_ARENA_STORE_PAID", jsonData);
	}

	/// <summary>
	/// Reuses ArenaStoreOfferReport for restocks. The amount from qtyCoinsSpent goes out under the
	/// generic key qtySpent, and its currency comes from currencySpent with the CURRENCY_ prefix.
	/// </summary>
	public static void ArenaStoreReset(ReportingUtils.ArenaStoreOfferReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["itemId"] = data.itemId;
		jsonData["itemName"] = data.itemName;
		jsonData["itemType"] = data.itemType;
		jsonData["currencyType"] = "CURRENCY_" + data.currencySpent;
		jsonData["qtySpent"] = data.qtyCoinsSpent;
		jsonData["countRestock"] = data.countRestock;

		Report(GAME, "STR_ARENA_STORE_RESTOCK", jsonData);
	}

    /// <summary>
    /// Sends STR_OFFER with the offer's sku, category, price currency and amount, and isFree and
    /// isConfirm flags, followed by exactly ten lootId/lootAmount pairs built from the gacha
    /// contents.
    /// </summary>
    public static void StoreOfferPurchase(ReportingUtils.StoreOfferReport data)
    {
        JsonData jsonData = NewJsonObject();
        jsonData["timeStamp"] = TimeUtility.ServerTs;

        jsonData["sku"] = data.sku;
        jsonData["consumed"] = data.consumed ? 1 : 0;
        jsonData["minPlayerLevel"] = data.minPlayerLevel;

        jsonData["categoryId"] = data.categoryId;
        jsonData["categoryName"] = data.categoryName;

        jsonData["currencyId"] = data.currencyId;
        jsonData["amount"] = data.amount;

        jsonData["isFree"] = data.isFree ? 1 : 0;
        jsonData["isConfirm"] = data.isConfirm ? 1 : 0;

        // Fills ten slots whatever the content count. For example, with three gacha contents,
        // slots 1–3 can be filled and slots 4–10 are written as null.
        for (int i = 0; i < MaxAmountOfStoreOfferContent; i++)
        {
            GachaContentDM gachaContentDM = null;

            // Try to load the gacha content.
            if (data.gachaContents != null && i < data.gachaContents.Length)
            {
                gachaContentDM = data.gachaContents[i];
            }

            // If we have the content, fill in the lootId and lootAmount.
            if (gachaContentDM != null)
            {
                // The id is taken from the LootDM found in ClientDataModel.current.lootsDM, not
                // from the gacha entry. If the lookup finds nothing, the slot is blanked even
                // though content exists.
                LootDM loot = ClientDataModel.current.lootsDM.TryGetValue(gachaContentDM.lootId);
                if (loot != null)
                {
                    jsonData["lootId" + (i + 1)] = loot.lootId;
                    jsonData["lootAmount" + (i + 1)] = gachaContentDM.amount;
                    // Skips the null assignments below, so a filled slot is not overwritten.
                    continue;
                }
            }

            // Otherwise we must fill in the empty value.
            jsonData["lootId" + (i + 1)] = null;
            // Reached when the index is past the array, the entry is null, or the loot lookup
            // failed. Both keys of the pair are nulled together.
            jsonData["lootAmount" + (i + 1)] = null;
        }

        Report(GAME, "STR_OFFER", jsonData);
    }
	#endregion

	#region Splash
	/// <summary>
	/// Sends MAP_SPLASH_LOAD with the server timestamp and the loadTime value as passed.
	/// </summary>
	public static void SplashSceneLoad(long timeStampEvent, long loadTime)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		jsonData["loadTime"] = loadTime;
		
		Report(GAME, "MAP_SPLASH_LOAD", jsonData);
	}
	#endregion

	#region Tower
	/// <summary>
	/// The tower events use the key "timestamp" in lowercase, while the collection, store and gem
	/// events use "timeStamp". Readers of the data must match each event's spelling.
	/// </summary>
	public static void ShowingTowerCard(ReportingUtils.TowerLevelUpShowing data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["towerId"] = data.towerId;
		jsonData["skillId"] = data.skillId;
		jsonData["towerLevel"] = data.towerLevel;
		jsonData["towerUpgrade"] = data.towerUpgrade;
		jsonData["isHighlighted"] = data.isHighlighted ? 1 : 0;
		
		Report(GAME, "TCO_TOWERCARD", jsonData);
	}

	/// <summary>
	/// Sends TCO_TOWERCARD_UPGRADE with the tower, skill, level, new upgrade value and an
	/// isMaxUpgrade flag.
	/// </summary>
	public static void TowerUpgraded(ReportingUtils.TowerUpgraded data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["towerId"] = data.towerId;
		jsonData["skillId"] = data.skillId;
		jsonData["towerLevel"] = data.towerLevel;
		jsonData["newUpgrade"] = data.newUpgrade;
		jsonData["isMaxUpgrade"] = data.isMaxUpgrade ? 1 : 0;
		
		Report(GAME, "TCO_TOWERCARD_UPGRADE", jsonData);
	}
	
	/// <summary>
	/// Sends TCO_TOWERCARD_LEVEL with the new level, current upgrade, an isMaxLevel flag and coins
	/// spent.
	/// </summary>
	public static void TowerLeveledUp(ReportingUtils.TowerLeveledUp data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;
		
		jsonData["towerId"] = data.towerId;
		jsonData["skillId"] = data.skillId;
		jsonData["newLevel"] = data.newLevel;
		jsonData["towerUpgrade"] = data.towerUpgrade;
		
		jsonData["isMaxLevel"] = data.isMaxLevel ? 1 : 0;
		jsonData["qtyCoinsSpent"] = data.qtyCoinsSpent;
		
		Report(GAME, "TCO_TOWERCARD_LEVEL", jsonData);
	}
	
	/// <summary>
	/// Sends TCO_TOWERCARD_STATS with the tower's id, skill, level and upgrade.
	/// </summary>
	public static void TowerLevelUpStats(ReportingUtils.TowerLevelUpStats data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;
		
		jsonData["towerId"] = data.towerId;
		jsonData["skillId"] = data.skillId;
		jsonData["towerLevel"] = data.towerLevel;
		jsonData["towerUpgrade"] = data.towerUpgrade;
		
		Report(GAME, "TCO_TOWERCARD_STATS", jsonData);
	}
	
	/// <summary>
	/// One method serves two events. With isReportingForTower true, it sends
	/// TCO_TOWERCARD_WHERE_TO_FIND_TOWER with only towerId and destinyType. With false, it switches
	/// to TCO_TOWERCARD_WHERE_TO_FIND_TREA and adds the skill, level, upgrade and treasure ids.
	/// </summary>
	public static void TowerUpgradeHowToGet(ReportingUtils.TowerTreasuresWhereToFind data, bool isReportingForTower)
	{
		string analyticsLabel = "TCO_TOWERCARD_WHERE_TO_FIND_TOWER";
		
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;
		
		jsonData["towerId"] = data.towerId;
		
		if(!isReportingForTower)
		{
			analyticsLabel = "TCO_TOWERCARD_WHERE_TO_FIND_TREA";
			
			jsonData["skillId"] = data.skillId;
			jsonData["towerLevel"] = data.towerLevel;
			jsonData["towerUpgrade"] = data.towerUpgrade;
			jsonData["treasureId"] = data.treasureId;
		}
		
		// The location type is converted by ReportingUtils.HowToGetDestination in both branches,
		// so both events carry the same destination encoding.
		jsonData["destinyType"] = ReportingUtils.HowToGetDestination(data.destinyType);
		
		Report(GAME, analyticsLabel, jsonData);
	}
	#endregion
	
	#region PreBattle
	/// <summary>
	/// Sends PRE_MAIN_MENU with server time, the elapsed time and the battle id. The timeStampEvent
	/// argument is not written to the payload.
	/// </summary>
	public static void PreBattleScene(long timeStampEvent, long timeElapsed, string battleGUID)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		jsonData["timeElapsed"] = timeElapsed;
		jsonData["battleId"] = battleGUID;
		
		Report(GAME, "PRE_MAIN_MENU", jsonData);
	}

	/// <summary>
	/// Sends PRE_POWER_ITEM_BUY using the caller's timestamp, with the item, coins spent and an
	/// isFree flag.
	/// </summary>
	public static void PreBattleSceneSelectedPowers(ReportingUtils.PowerSelectedPreBattle data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = data.timestamp;

		jsonData["battleId"] = data.battleId;
		jsonData["itemId"] = data.itemId;
		jsonData["qtyCoinsSpent"] = data.qtyCoinsSpent;
		jsonData["isFree"] = data.isFree ? 1 : 0;

		Report(GAME, "PRE_POWER_ITEM_BUY", jsonData);
	}

	/// <summary>
	/// Builds PRE_PLAY: deck powers and opponent info, then four power slots per side, each side's
	/// vessel, and five hero slots per side. Each entry object comes from a ReportingUtils helper.
	/// </summary>
	public static void PvpBegin(ReportingUtils.PreBattlePVPReport data)
	{
		// These are the values we send
		// Type and name
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;
		jsonData["qtyTicketsSpent"] = data.qtyTicketsSpent;
		jsonData["playerDeckPower"] = (int) data.playerDeckPower;
		jsonData["oppDeckPower"] = (int) data.oppDeckPower;
		jsonData["oppId"] = data.oppId;
		jsonData["oppName"] = data.oppName;
		jsonData["isBot"] = data.oppIsBot ? 1 : 0;
		jsonData["playerEventPoint"] = (int) data.playerEventPoints;
		jsonData["oppEventPoint"] = data.oppEventPoints;

		// playerPowerIds is read through Count, so it is a list. Indexes below Count get a power
		// object from GetPowerInfoJSObject, and the rest of the four slots are null.
		for (int i = 0; i < MaxAmountOfPowers; i++)
		{
			if(i < data.playerPowerIds.Count)
			{
				jsonData["playerPower" + (i + 1)] = ReportingUtils.GetPowerInfoJSObject(data.playerPowerIds[i]);
			}
			else
			{
				jsonData["playerPower" + (i + 1)] = null;
			}
		}

		for (int i = 0; i < MaxAmountOfPowers; i++)
		{
			if(i < data.oppPowerIds.Count)
			{
				jsonData["opponentPower" + (i + 1)] = ReportingUtils.GetPowerInfoJSObject(data.oppPowerIds[i]);
			}
			else
			{
				jsonData["opponentPower" + (i + 1)] = null;
			}
		}

		jsonData["playerVessel"] = ReportingUtils.GetTowerInfoJSObject(data.playerVessel);
		jsonData["opponentVessel"] = ReportingUtils.GetTowerInfoJSObject(data.oppVessel);

		// The hero collections are read through Length, so they are arrays. Up to five entries are
		// written, and missing ones become null.
		for (int i = 0; i < MaxDeckLength; i++)
		{
			if(i < data.playerHeroes.Length)
			{
				jsonData["playerHero" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.playerHeroes[i]);
			}
			else
			{
				jsonData["playerHero" + (i + 1)] = null;
			}
		}

		for (int i = 0; i < MaxDeckLength; i++)
		{
			if(i < data.opponentDeck.Length)
			{
				jsonData["opponentHero" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.opponentDeck[i]);
			}
			else
			{
				jsonData["opponentHero" + (i + 1)] = null;
			}
		}

		
		Report(GAME, "PRE_PLAY", jsonData);
	}

	/// <summary>
	/// Sends MIS_COMICS. Unlike most flags in this class, skipped is stored as given rather than
	/// converted to 1 or 0.
	/// </summary>
	public static void ReportComic(ReportingUtils.PveComicReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		jsonData["chapterId"] = data.chapterId;
		jsonData["skipped"] = data.skipped;

		Report(GAME, "MIS_COMICS", jsonData);
	}
	
	/// <summary>
	/// heroName is localized text from AppLocalization, so the same hero reports different names
	/// depending on the current language. Rarity is sent as the enum's name.
	/// </summary>
	public static void ReportHowToGet(CharacterDM charDM, ItemLocation.LocationType destinyType, HowToGetPopupController.AnalyticTreasureType type, string treasureId = null)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["heroId"] = charDM.characterId;
		jsonData["heroName"] = Singleton<AppLocalization>.instance.Get(charDM.characterName);
		jsonData["heroRarity"] = charDM.characterRarity.ToString();
		
		string eventLabel = "COL_HEROCARD_HOW_TO_GET";
		// For the TREASURE type, the event id becomes COL_HEROCARD_WHERE_TO_FIND and treasureId is
		// added. For any other type, treasureId is not written even if one is passed.
		if(type == HowToGetPopupController.AnalyticTreasureType.TREASURE)
		{
			eventLabel = "COL_HEROCARD_WHERE_TO_FIND";
			jsonData["treasureId"] = treasureId;
		}
		
		jsonData["destinyType"] = ReportingUtils.HowToGetDestination(destinyType);
		
		Report(GAME, eventLabel, jsonData);
	}

	/// <summary>
	/// Sends MIS_RESET_DAILY_WINS with the reset count, a nested currencySpent object built like
	/// the one in BuyCurrencyHearts, the stage ids and an isMax flag.
	/// </summary>
	public static void PvEResetDailyWins(ReportingUtils.PvEResetDailyWins data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["currentReset"] = data.currentReset;
		jsonData["currencySpent"] = new JsonData();
		jsonData["currencySpent"]["id"] = data.currencySpent.id;
		jsonData["currencySpent"]["name"] = data.currencySpent.name;
		jsonData["currencySpent"]["qty"] = data.currencySpent.qty;
		jsonData["currencySpent"]["type"] = "CURRENCY_" + data.currencySpent.type;

		jsonData["chapterId"] = data.chapterId;
		jsonData["stageDataId"] = data.stageDataId;
		jsonData["isMax"] = data.isMax ? 1 : 0;
		
		Report(GAME, "MIS_RESET_DAILY_WINS", jsonData);
	}

	/// <summary>
	/// PvE version of PreBattleSceneSelectedPowers. It uses server time instead of the report's
	/// timestamp and adds the fromHowToGet flag.
	/// </summary>
	public static void PvEPreBattleSceneSelectedPowers(ReportingUtils.PvEPowerSelectedPreBattle data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		jsonData["battleId"] = data.battleId;
		jsonData["itemId"] = data.itemId;
		jsonData["qtyCoinsSpent"] = data.qtyCoinsSpent;
		jsonData["isFree"] = data.isFree ? 1 : 0;
        jsonData["fromHowToGet"] = data.fromHowToGet ? 1 : 0;
		Report(GAME, "PRE_PVE_POWER_ITEM_BUY", jsonData);
	}

	/// <summary>
	/// PvE counterpart of PvpBegin. It adds the nested currency object, stage and daily-win
	/// counters, and possible loot. The opposing side uses enemyVessel and enemyN keys instead of
	/// opponent ones, and no enemy powers are sent.
	/// </summary>
	public static void PveBegin(ReportingUtils.PreBattlePVEReport data)
	{
		// These are the values we send
		// Type and name
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;
		jsonData["currencySpent"] = new JsonData();
		jsonData["currencySpent"]["id"] = data.currencySpent.id;
		jsonData["currencySpent"]["name"] = data.currencySpent.name;
		jsonData["currencySpent"]["qty"] = data.currencySpent.qty;
		jsonData["currencySpent"]["type"] = "CURRENCY_" + data.currencySpent.type;

		jsonData["playerDeckPower"] = (int)data.playerDeckPower;
		jsonData["enemyDeckPower"] = (int)data.enemyDeckPower;

		jsonData["chapterId"] = data.chapterId;
		jsonData["stageDataId"] = data.stageDataId;
		jsonData["currentDailyWins"] = data.currentDailyWins;
		jsonData["currentResetDailyWins"] = data.currentResetDailyWins;
        jsonData["fromHowToGet"] = data.fromHowToGet ? 1 : 0;		
		for (int i = 0; i < MaxAmountOfPowers; i++)
		{
			if(i < data.playerPowerIds.Count)
			{
				jsonData["playerPower" + (i + 1)] = ReportingUtils.GetPowerInfoJSObject(data.playerPowerIds[i]);
            }
            else
            {
                jsonData["playerPower" + (i + 1)] = null;
            }
        }
        
		jsonData["playerVessel"] = ReportingUtils.GetTowerInfoJSObject(data.playerVessel);
		jsonData["enemyVessel"] = ReportingUtils.GetTowerInfoJSObject(data.enemyVessel);

		for(int i = 0; i < MaxDeckLength; i++)
		{
			if(i < data.playerHeroes.Length)
			{
				jsonData["playerHero" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.playerHeroes[i]);
			}
			else
			{
				jsonData["playerHero" + (i + 1)] = null;
			}
		}

		for(int i = 0; i < MaxDeckLength; i++)
		{
			if(i < data.enemyDeck.Length)
			{
				jsonData["enemy" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.enemyDeck[i]);
			}
			else
			{
				jsonData["enemy" + (i + 1)] = null;
			}
		}

		// Each pveRewardIds entry becomes a possibleLoot object through GetPveRewardInfoJSObject.
		// The five slots are padded with null beyond the array length.
		for(int i = 0; i < MaxAmountOfRewards; i++)
		{
			if(i < data.pveRewardIds.Length)
			{
				jsonData["possibleLoot" + (i + 1)] = ReportingUtils.GetPveRewardInfoJSObject(data.pveRewardIds[i]);
			}
			else
			{
				jsonData["possibleLoot" + (i + 1)] = null;
			}
		}
		
		Report(GAME, "PRE_PVE_PLAY", jsonData);
	}

	/// <summary>
	/// Builds BAT_PVE_END. The timestamp is the battle's start time from data.startTimestamp, not
	/// the moment of sending.
	/// </summary>
	public static void PvEEnd(ReportingUtils.PveBattleEndReport data)
	{
		// These are the values we send
		// Type and name
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = data.startTimestamp;

		jsonData["battleId"] = data.battleId;
		// Integer division truncates to whole seconds. For example, 65,999 ms becomes 65. The same
		// applies to timeElapsedBattle on the next line.
		jsonData["timeElapsed"] = data.stopWatch.ElapsedMilliseconds / 1000L;
		jsonData["timeElapsedBattle"] = data.battleStopWatch.ElapsedMilliseconds / 1000L;

		jsonData["countPlayerDeploy"] = data.countPlayerDeploy;
		jsonData["countPlayerFire"] = data.countPlayerFire;
		jsonData["countPlayerEnergy"] = data.countPlayerEnergy;
		jsonData["countPlayerPower"] = data.countPlayerPower;

		jsonData["countOppDeploy"] = data.countOppDeploy;
		jsonData["countOppFire"] = data.countOppFire;

		jsonData["playerDeckPower"] = (int) data.playerDeckPower;
		jsonData["oppoDeckPower"] = (int) data.oppDeckPower;

		jsonData["chapterId"] = data.chapterId;
		jsonData["stageDataId"] = data.stageDataId;
		jsonData["currentDailyWins"] = data.currentDailyWins;
		jsonData["currentResetDailyWins"] = data.currentResetDailyWins;
		jsonData["fromHowToGet"] = data.fromHowToGet ? 1 : 0;

		jsonData["currentVessel"] = ReportingUtils.GetTowerInfoJSObject(data.heroVessel);
		jsonData["playerXp"] = (int) data.playerEarnedXp;

		// reward1 is always the coin reward, even on defeat, so stage rewards start at reward2.
		jsonData["reward1"] = new JsonData();
		jsonData["reward1"]["id"] = Currency.COIN.ToString();
		jsonData["reward1"]["name"] = Currency.COIN.ToString();
		jsonData["reward1"]["qty"] = data.earnedCoins;
		jsonData["reward1"]["type"] = "CURRENCY_COIN";

		for(int i = 0; i < MaxAmountOfRewards; i++)
		{
			// Stage rewards are reported only on victory. On defeat, or when stageRewards is null,
			// all of reward2..reward6 are null.
			if(data.stageRewards != null && i < data.stageRewards.Length && data.isVictory)
			{
				jsonData["reward" + (i + 2)] = ReportingUtils.GetRewardInfoJSObject(data.stageRewards[i]);
			}
			else
			{
				jsonData["reward" + (i + 2)] = null;
			}
		}

		for(int i = 0; i < MaxDeckLength; i++)
		{
			// A slot is filled only if the deck entry exists and is non-null. xpInitial is that
			// entry's exp.
			if(data != null && i < data.playerDeck.Length && data.playerDeck[i] != null)
			{
				jsonData["hero" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.playerDeck[i]);
				// playerDeckPB is indexed by the same i, so it must have an entry at every index
				// the filled slot uses.
				jsonData["hero" + (i + 1)]["xpInitial"] = data.playerDeck[i].exp;
				// playerDeck is read when the battle starts and playerDeckPB after it, so xpGained is
				// the PB entry's exp minus the deck entry's exp, for example 340 - 300 = 40.
				jsonData["hero" + (i + 1)]["xpGained"] = data.playerDeckPB[i].exp - data.playerDeck[i].exp;
			}
			else
			{
				// Empty deck positions still produce a hero key, keeping five hero keys in every
				// payload.
				jsonData["hero" + (i + 1)] = null;
			}
		}

		// Outcome flags are written last, as 1 or 0.
		jsonData["isVictory"] = data.isVictory ? 1 : 0;
		jsonData["isSurrender"] = data.isSurrender ? 1 : 0;
		
		Report(GAME, "BAT_PVE_END", jsonData);
	}

	/// <summary>
	/// Sends BAT_PVE_NUKE with the nuke cost, stage ids and a currencySpent object.
	/// </summary>
	public static void PveNuke(ReportingUtils.PveNukeReport data)
	{
		// With null data, it only logs an error and returns, so no event is sent.
		if(data == null)
		{
			Log.Error("Reporting.PveNuke: Impossible to send nuke analytics with null data.");
			return;
		}

		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;
		jsonData["nukeCost"] = data.nukeCost;

		jsonData["chapterId"] = data.chapterId;
		jsonData["stageDataId"] = data.stageDataId;

        jsonData["currencySpent"] = new JsonData();
		jsonData["currencySpent"]["id"] = data.currencySpent.id;
        jsonData["currencySpent"]["name"] = data.currencySpent.name;
        jsonData["currencySpent"]["qty"] = data.currencySpent.qty;
        jsonData["currencySpent"]["type"] = "CURRENCY_" + data.currencySpent.type;

        Report(GAME, "BAT_PVE_NUKE", jsonData);
	}
	#endregion

	#region Battle
	/// <summary>
	/// Sends BAT_POWER. battleType is sent as its enum name in lower case, so a member named Foo is
	/// sent as foo.
	/// </summary>
	public static void ReportPowerUsed(ReportingUtils.BattleItemUsedReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;
		jsonData["itemId"] = data.itemId;

		jsonData["aiMoodId"] = data.aiMoodId;
		jsonData["aiMoodName"] = data.aiMoodName;

		jsonData["battleType"] = data.battleType.ToString().ToLower();
		
		Report(GAME, "BAT_POWER", jsonData);
	}
	
	/// <summary>
	/// Same payload as ReportPowerUsed; only the event id, BAT_FIRE, differs.
	/// </summary>
	public static void ReportTowerSkillUsed(ReportingUtils.BattleItemUsedReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;
		jsonData["itemId"] = data.itemId;

		jsonData["aiMoodId"] = data.aiMoodId;
		jsonData["aiMoodName"] = data.aiMoodName;

		jsonData["battleType"] = data.battleType.ToString().ToLower();
		
		Report(GAME, "BAT_FIRE", jsonData);
	}
	
	/// <summary>
	/// Like the two methods above but without itemId. Sent as BAT_ENERGY.
	/// </summary>
	public static void ReportEnergyImprovedUsed(ReportingUtils.BattleItemUsedReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;

		jsonData["aiMoodId"] = data.aiMoodId;
		jsonData["aiMoodName"] = data.aiMoodName;

		jsonData["battleType"] = data.battleType.ToString().ToLower();
		
		Report(GAME, "BAT_ENERGY", jsonData);
	}

	/// <summary>
	/// Builds BAT_END for PvP. It has the same core as PvEEnd, plus opponent energy and power
	/// counts, win streak before and after, arena points and tokens. Its timestamp is server time.
	/// </summary>
	public static void PvPEnd(ReportingUtils.MinigameReport data)
	{
		// These are the values we send
		// Type and name
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["battleId"] = data.battleId;
		jsonData["timeElapsed"] = data.stopWatch.ElapsedMilliseconds / 1000L;
		jsonData["timeElapsedBattle"] = data.battleStopWatch.ElapsedMilliseconds / 1000L;

		jsonData["countPlayerDeploy"] = data.countPlayerDeploy;
		jsonData["countPlayerFire"] = data.countPlayerFire;
		jsonData["countPlayerEnergy"] = data.countPlayerEnergy;
		jsonData["countPlayerPower"] = data.countPlayerPower;

		jsonData["countOppDeploy"] = data.countOppDeploy;
		jsonData["countOppFire"] = data.countOppFire;
		jsonData["countOppEnergy"] = data.countOppEnergy;
		jsonData["countOppPower"] = data.countOppPower;
		
		jsonData["playerDeckPower"] = (int) data.playerDeckPower;
		jsonData["oppoDeckPower"] = (int) data.oppDeckPower;
		
		jsonData["winStreakIni"] = data.winStreakIni;
		jsonData["winStreakEnd"] = data.winStreakEnd;
		
		jsonData["currentVessel"] = ReportingUtils.GetTowerInfoJSObject(data.heroVessel);
		// playerEarnedXp is written without the int cast that PvEEnd applies.
		jsonData["playerXp"] = data.playerEarnedXp;

		jsonData["reward1"] = new JsonData();
		jsonData["reward1"]["id"] = Currency.COIN.ToString();
		jsonData["reward1"]["name"] = Currency.COIN.ToString();
		jsonData["reward1"]["qty"] = data.earnedCoins;
		jsonData["reward1"]["type"] = "CURRENCY_COIN";

		// The loop runs over the whole stageRewards array rather than MaxAmountOfRewards, and
		// fills only the first stageWonRewardsCounter entries on victory. For example, with Length
		// 3, a counter of 2 and a victory, reward2 and reward3 are objects and reward4 is null.
		for(int i = 0; i < data.stageRewards.Length; i++)
		{
			if(i < data.stageWonRewardsCounter && data.isVictory)
			{
				jsonData["reward" + (i + 2)] = ReportingUtils.GetRewardInfoJSObject(data.stageRewards[i]);
			}
			else
			{
				jsonData["reward" + (i + 2)] = null;
			}
		}

		// Same five-slot hero handling as PvEEnd, including the xpGained difference between
		// playerDeckPB and playerDeck.
		for(int i = 0; i < MaxDeckLength; i++)
		{
			if(data != null && i < data.playerDeck.Length && data.playerDeck[i] != null)
			{
				jsonData["hero" + (i + 1)] = ReportingUtils.GetCharacterInfoJSObject(data.playerDeck[i]);
				jsonData["hero" + (i + 1)]["xpInitial"] = data.playerDeck[i].exp;
				jsonData["hero" + (i + 1)]["xpGained"] = data.playerDeckPB[i].exp - data.playerDeck[i].exp;
			}
			else
			{
				jsonData["hero" + (i + 1)] = null;
			}
		}

		// Arena points are cast to int, and tokens are sent as obtained.
		jsonData["arenaPoints"] = (int) data.arenaPoints;
		jsonData["tokens"] = data.tokensObtained;
		jsonData["isVictory"] = data.isVictory ? 1 : 0;
		jsonData["isSurrender"] = data.isSurrender ? 1 : 0;
		
		Report(GAME, "BAT_END", jsonData);
	}

	#endregion

	#region Tasks
	/// <summary>
	/// Sends SYS_TASK_SYSTEM with the category and the task event as enum names, plus the task id.
	/// </summary>
	public static void PlayerTaskClaim(PlayerTaskDM taskDM, PlayerTaskCategory category)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["categoryId"] = category.ToString();
		jsonData["taskId"] = taskDM.taskId;
		jsonData["taskEvent"] = taskDM.playerTaskEvent.ToString();

		Report(GAME, "SYS_TASK_SYSTEM", jsonData);
	}
	#endregion

	#region Error
	/// <summary>
	/// Sends OVERALL_ERROR with the message. Like every event, it goes through Report and so also
	/// builds the full player state.
	/// </summary>
	public static void Error(string errorMsge)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["errorMessage"] = errorMsge;

		Report(GAME, "OVERALL_ERROR", jsonData);
	}
	#endregion

	#region Hints
	/// <summary>
	/// Sends SYS_HINT with the hint's id and name and whether its option was clicked, as 1 or 0.
	/// </summary>
	public static void SendMessageHint(ReportingUtils.MessageHintReport data)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["hintId"] = data.hintId;
		jsonData["hintName"] = data.hintName;
		jsonData["isOptionClicked"] = data.isOptionClicked ? 1 : 0;
		
		Report(GAME, "SYS_HINT", jsonData);
	}

	/// <summary>
	/// Sends MAP_PROMO_NOTIFICATION with only the promo id.
	/// </summary>
	public static void PromoNotificationSeen(string promoId)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timeStamp"] = TimeUtility.ServerTs;
		
		jsonData["promoId"] = promoId;
		
		Report(GAME, "MAP_PROMO_NOTIFICATION", jsonData);
	}
	#endregion

	#region Daily Bonus

	/// <summary>
	/// Sends SYS_DAILY_BONUS. day is sent as a string, for example 3 becomes "3", while isCompleted
	/// is the number 1 or 0.
	/// </summary>
	public static void DailyLogin(DailyBonusSetDM setDM, string dayRewardId, int day, bool isCompleted)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["setId"] = setDM.id;
		jsonData["dailyRewardId"] = dayRewardId;
		jsonData["day"] = day.ToString();
		jsonData["isCompleted"] = isCompleted ? 1 : 0;

		Report(GAME, "SYS_DAILY_BONUS", jsonData);
	}

	public static void DailyLoginConsecutive(string rewardId, int streak, bool isCompleted)
	{
		JsonData jsonData = NewJsonObject();
		jsonData["timestamp"] = TimeUtility.ServerTs;

		jsonData["id"] = rewardId;
		jsonData["loginsInARow"] = streak.ToString();
		// Here isCompleted is the string "1" or "0", and the streak is also a string.
		// SYS_CONSECUTIVE_BONUS therefore sends no numeric values for these fields.
		jsonData["isCompleted"] = isCompleted ? "1" : "0";

		Report(GAME, "SYS_CONSECUTIVE_BONUS", jsonData);
	}

	#endregion

	#region Private Methods
	/// <summary>
	/// Sets the object type up front, so string keys can be assigned right away and a payload
	/// serializes as a JSON object even before any key is set.
	/// </summary>
	private static JsonData NewJsonObject()
	{
		JsonData obj = new JsonData();
		obj.SetJsonType(JsonType.Object);
		return obj;
	}
	#endregion

	#region PlayerState
	/// <summary>
	/// Runs once per Report call, so every event carries a fresh snapshot of the app, the profile,
	/// arena and mission progress. Keys are added in stages, and some groups are left out when
	/// their source is unavailable.
	/// </summary>
	private static JsonData GetPlayerState()
	{
		JsonData stateObj = NewJsonObject();

		// These first keys are always present, even when no user profile is loaded yet.
		stateObj["environment"] = AppConfig.specName;
		stateObj["osLanguage"] = Singleton<AppLocalization>.instance.currentLanguage.ToString();
		stateObj["gameVersion"] = AppConfig.clientVersion;

		// dataModelVersion is left out, not set to null, when no client data model or info is
		// loaded.
		if (ClientDataModel.current != null && ClientDataModel.current.infoDM != null)
		{
			stateObj["dataModelVersion"] = ClientDataModel.current.infoDM.version;
		}

		// Player Profile and Basic Data
		UserProfile userProfile = Singleton<UserProfileManager>.instance.userProfile;
		BasicUserData basicUserData = userProfile != null ? userProfile.basicUserData : null;

		// Without a profile, the state holds only environment, language, version and possibly
		// dataModelVersion. The rest below needs basicUserData.
		if (userProfile == null || basicUserData == null)
		{
			return stateObj;
		}

		stateObj["fbUser"] = basicUserData.fbId;
		// fbGender is 1 when the stored gender equals "MALE" ignoring case (upper-invariant
		// compare), 0 for any other non-empty value, and null when there is none.
		if (!string.IsNullOrEmpty(Singleton<FacebookManager>.instance.fbGender))
		{
			stateObj["fbGender"] = Singleton<FacebookManager>.instance.fbGender.ToUpperInvariant().Equals("MALE") ? 1 : 0;
		}
		else
		{
			stateObj["fbGender"] = null;
		}

		// Arena Leagues
		if(ArenaSeasonManager.InstanceAvailable())
		{
			// When the manager is available but has no current season or week, the last values
			// kept in GameStateVariables are used instead. episodeName is null on every path.
			if(DisposableSingleton<ArenaSeasonManager>.instance.currentSeason != null)
			{
				stateObj["seasonId"] = DisposableSingleton<ArenaSeasonManager>.instance.currentSeason.seasonId;
				stateObj["seasonName"] = DisposableSingleton<ArenaSeasonManager>.instance.currentSeason.season;
			}
			else
			{
				stateObj["seasonId"] = Singleton<GameStateVariables>.instance.lastCurrentSeasonId;
				stateObj["seasonName"] = Singleton<GameStateVariables>.instance.lastCurrentSeasonName;
			}
			
			if(DisposableSingleton<ArenaSeasonManager>.instance.currentWeek != null)
			{
				stateObj["episodeId"] = DisposableSingleton<ArenaSeasonManager>.instance.currentWeek.weekId;
				stateObj["episodeName"] = null;
			}
			else
			{
				stateObj["episodeId"] = Singleton<GameStateVariables>.instance.lastCurrentWeekId;
				stateObj["episodeName"] = null;
			}
		}
		else
		{
			// timing issue
			stateObj["seasonId"] = Singleton<GameStateVariables>.instance.lastCurrentSeasonId;
			stateObj["seasonName"] = Singleton<GameStateVariables>.instance.lastCurrentSeasonName;
			stateObj["episodeId"] = Singleton<GameStateVariables>.instance.lastCurrentWeekId;
			stateObj["episodeName"] = null;
		}

		// If this instance check fails, all six mission keys are left out rather than written as
		// null.
		if(Singleton<MissionProgressManager>.instance != null)
		{
			PveStageDataDM lastProgressStageData = Singleton<MissionProgressManager>.instance.GetLastStageDataProgression();
			
			if(lastProgressStageData != null)
			{
				string stageDataId = lastProgressStageData.pveStageDataId;
				PveChapterDM chapterDM = lastProgressStageData.pveChapterDM;
				string chapterId = chapterDM != null ? chapterDM.chapterId : null;

				stateObj["currentChapterId"] = chapterId;
				stateObj["currentStageDataId"] = stageDataId;
				// Daily wins and reset counts are looked up by the last stage's id, while the
				// maximums come from the stage data itself.
				stateObj["currentDailyWins"] = Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(stageDataId);
				stateObj["maxDailyWins"] = lastProgressStageData.maxTries;
				stateObj["currentResetDailyWins"] = Singleton<MissionProgressManager>.instance.GetResetTimes(stageDataId);
				stateObj["maxResetDailyWins"] = lastProgressStageData.maxDailyResets;
			}
			else
			{
				// With no stage progressed yet, ids are null and the counters are zero.
				stateObj["currentChapterId"] = null;
				stateObj["currentStageDataId"] = null;
				stateObj["currentDailyWins"] = 0;
				stateObj["maxDailyWins"] = 0;
				stateObj["currentResetDailyWins"] = 0;
				stateObj["maxResetDailyWins"] = 0;
			}
		}

		stateObj["playerLevel"] = basicUserData.level;

		// League keys appear only when the league manager is available and returns a current
		// league. The next-league keys are added only when a next league also exists.
		if(ArenaLeagueLevelsManager.InstanceAvailable())
		{
			ArenaLeaguesDM currentLeague = Singleton<ArenaLeagueLevelsManager>.instance.GetPlayerCurrentArenaLeague();
			
			if(currentLeague != null)
			{
				stateObj["leagueId"] = currentLeague.leagueId;
				stateObj["leagueName"] = currentLeague.leagueName;

				ArenaLeaguesDM nextlevel = Singleton<ArenaLeagueLevelsManager>.instance.GetPlayerNextArenaLeague();
				if(nextlevel != null)
				{
					// Points still needed for the next league. For example, a requirement of 1500
					// with 1320 arena points gives 180.
					stateObj["pointLeft"] = nextlevel.leagueArenaPointsRequirement - basicUserData.arenaPoints;
					// Next league.
					stateObj["nextLeagueId"] = nextlevel.leagueId;
					stateObj["nextLeagueName"] = nextlevel.leagueName;
				}
			}
		}
		// Written outside the league check, so arena points are present whenever a profile exists.
		stateObj["arenaPoints"] = (int)basicUserData.arenaPoints;
		stateObj["rankPosition"] = basicUserData.currentRank;

		int consecutiveWins = basicUserData.consecutiveWins;
		// The streak is sent as a string, while winStreakBonus below is a number.
		stateObj["winStreak"] = consecutiveWins.ToString();

		ArenaPointsBonus[] apBonuses = (ClientDataModel.current != null ? ClientDataModel.current.arenaPointsBonuses : null);
		ArenaPointsBonus apBonusDM = null;
		if (apBonuses != null)
		{
			// The bonus index is clamped to the last entry. For example, with five bonuses,
			// streaks 0–4 use their own entry, and a streak of 8 uses index 4.
			apBonusDM = apBonuses[Math.Min(consecutiveWins, (apBonuses.Length - 1))];
		}

		if(apBonusDM != null)
		{
			int bonus = apBonusDM.apBonusPercent;

			stateObj["winStreakBonus"] = bonus;
		}
		else
		{
			// Null when no bonus table is loaded or the chosen entry is null.
			stateObj["winStreakBonus"] = null;
		}

		// Deck power is cast to int. The currency counts are read directly from the profile's
		// getters.
		stateObj["playerDeckPower"] = (int)userProfile.GetDeckPower();
		stateObj["countTickets"] = userProfile.GetCurrencyTicketAmount();
		stateObj["countGems"] = userProfile.GetCurrencyGemsAmount();
		stateObj["countCoins"] = userProfile.GetCurrencyCoinsAmount();
		stateObj["countHearts"] = userProfile.GetCurrencyHeartsAmount();
		stateObj["countTokens"] = userProfile.GetCurrencyTokenAmount();
		stateObj["countNukes"] = userProfile.GetCurrencyNukesAmount();

		// Only the lengths of these arrays are reported, as counts of locked and unlocked owned
		// heroes.
		CharacterDefinition[] lockedOwnedCharacters = userProfile.GetOwnedLockedCharacters();
		CharacterDefinition[] unlockedOwnedCharacters = userProfile.GetOwnedUnlockedCharacters();

		stateObj["countHeroesLocked"] = lockedOwnedCharacters.Length;
		stateObj["countHeroesUnlocked"] = unlockedOwnedCharacters.Length;

		return stateObj;
	}
	#endregion

	#region BaseMethod
	/// <summary>
	/// Single exit point for every event. It turns the payload and a newly built player state into
	/// JSON strings and forwards them.
	/// </summary>
	private static void Report(string evcl, string evId, JsonData _payload)
	{
		string payload = _payload.ToJson();
		JsonData stateObj = GetPlayerState();
		string state = stateObj.ToJson();

		// With tracing on, the category, id, payload and state are logged together, wrapped in an
		// orange color tag for the Unity console.
		if (AppConfig.traceAnalytics)
		{
            Log.Info("<color=orange>Reporting: {0} {1} {2} {3} </color>", evcl, evId, payload, state);
        }

		// Passes the category, event id, a null third argument, the payload JSON and the state
		// JSON to the SDK call, in that order.
		LCD.LCDSDK.ReportEvent(evcl, evId, null, payload, state);
	}
	#endregion
}
