/*
 * Defines plain serializable report classes and static helpers that turn game definitions into
 * LitJson objects for those reports. A single static battle id is shared by every caller:
 * GenerateNewBattleId sets it, GetCurrentBattleId reads it and creates one if none exists, and
 * ClearCurrentBattleId resets it. The JSON helpers take a tower, power, character or reward
 * definition. They look up extra data in the dictionaries of ClientDataModel.current and return an
 * object of string keys. A null argument or a failed primary lookup gives null. A failed secondary
 * lookup gives empty or missing fields instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LitJson;

public class ReportingUtils
{
    /// <summary>
    /// Shared by all callers of the battle id methods; null means no battle is current, and the
    /// next GetCurrentBattleId call will create one.
    /// </summary>
    private static string currentBattleId = null;

    #region Structs

    /// <summary>
    /// The classes in this region only carry public fields for serialization; apart from the
    /// PvEPowerSelectedPreBattle constructors they have no behavior.
    /// </summary>
    [Serializable]
    public class CollectRewardsReport
    {
        public string rewardId;
        public string rewardType;
        public string rewardName;
        public int qtyRewards;
        public bool wasHero;
    }

    [Serializable]
    public class BuyTicketsPackReport
    {
        public long timestamp;
        public string skuId;
        public double qtyGemsSpent;
        public int qtyTicketsObtained;
        public bool isConfirm;
    }

    [Serializable]
    public class BuyHeartsPackReport
    {
        public long timestamp;
        public string skuId;
        public CurrencySpent currencySpent;
        public int qtyHeartsObtained;
        public bool isConfirm;
    }

    [Serializable]
    public class BuyGemsPackReport
    {
        public string skuId;
        public double qtyCurrencySpent;
        public int qtyGemsObtained;
        public bool isConfirm;
        public bool isConfirmTransaction;
    }

    [Serializable]
    public class BuyCoinsPackReport
    {
        public long timestamp;
        public string skuId;
        public double qtyGemsSpent;
        public int qtyCoinsObtained;
        public bool isConfirm;
    }

    [Serializable]
    public class NotEnoughGemsReport
    {
        public long timestamp;
        public bool optionSelected;
    }

    [Serializable]
    public class ArenaStoreOfferReport
    {
        public string itemId;
        public string itemName;
        public string itemType;
        public int itemQty;
        public int qtyCoinsSpent;
        public int qtyTokenSpent;
        public bool isOutOfStock;
        public int countRestock;
        public bool isSoldOut;
        public bool wasHero;
        public string currencySpent;
    }

    [Serializable]
    public class StoreOfferReport
    {
        public string sku;
        public bool consumed;
        public int minPlayerLevel;
        public string categoryId;
        public string categoryName;
        public string currencyId;
        public int amount;
        public bool isFree;
        public bool isConfirm;
        public GachaContentDM[] gachaContents;
    }

    [Serializable]
    public class UnlockHeroCollection
    {
        public HeroCollectionInfo heroInfo;
        public int qtyHeroTreasuresSpent;
        public string placeWasObtained;
    }

    [Serializable]
    public class OpenHeroCard
    {
        public long elapsedTime;
        public HeroCollectionInfo heroInfo;
        public bool stateHero;
        public bool isHighlighted;
    }

    [Serializable]
    public class EvolveHero
    {
        public HeroCollectionInfo heroInfo;
        public string toRarity;
        public bool isMaxEvol;
        public int qtyHeroTreasuresSpent;
    }

    [Serializable]
    public class LevelUpHero
    {
        public HeroCollectionInfo heroInfo;
        public int toLevel;
        public bool isMaxLevel;
        public int qtyCoinsSpent;
    }

    [Serializable]
    public class HeroRankUp
    {
        public HeroCollectionInfo heroInfo;
        public int toRank;
        public bool isMaxRank;
        public RankUpReqDetailDM[] rankUpReqs;
        public TreasureDM[] rankUpTreasures;
    }

    [Serializable]
    public class HeroStats
    {
        public HeroCollectionInfo heroInfo;
    }

    /// <summary>
    /// Several hero reports nest this as heroInfo, so a field added here shows up in each of them.
    /// </summary>
    [Serializable]
    public class HeroCollectionInfo
    {
        public string heroId;
        public string heroName;
        public string heroType;
        public string heroRarity;
        public string heroClass;
        public int heroHp;
        public int heroAttack;
        public float heroAttackSpeed;
        public float heroMoveSpeed;
        public int heroLevel;
        public int heroRank;
        public string heroAttackType;
    }

    /// <summary>
    /// Holds the tower identity and its current level and upgrade; the tower report classes below
    /// inherit these fields and add the new values or flags for their own event.
    /// </summary>
    [Serializable]
    public class TowerLevelUpStats
    {
        public string towerId;
        public string skillId;
        public int towerLevel;
        public int towerUpgrade;
    }

    [Serializable]
    public class TowerLevelUpShowing : TowerLevelUpStats
    {
        public bool isHighlighted;
    }

    [Serializable]
    public class TowerUpgraded : TowerLevelUpStats
    {
        public int newUpgrade;
        public bool isMaxUpgrade;
    }

    [Serializable]
    public class TowerLeveledUp : TowerLevelUpStats
    {
        public int newLevel;
        public bool isMaxLevel;
        public int qtyCoinsSpent;
    }

    [Serializable]
    public class TowerTreasuresWhereToFind : TowerLevelUpStats
    {
        public string treasureId;
        public ItemLocation.LocationType destinyType;
    }

    [Serializable]
    public class PowerSelectedPreBattle
    {
        public long timestamp;
        public string battleId;
        public string itemId;
        public int qtyCoinsSpent;
        public bool isFree;
    }

    /// <summary>
    /// Reused by the hearts pack, PvE reset, pre-battle PvE and nuke reports to describe what was
    /// paid.
    /// </summary>
    [Serializable]
    public class CurrencySpent
    {
        public string id;
        public string name;
        public int qty;
        public string type;
    }

    [Serializable]
    public class PvEResetDailyWins
    {
        public int currentReset;
        public CurrencySpent currencySpent;
        public string chapterId;
        public string stageDataId;
        public bool isMax;
    }

    [Serializable]
    public class PvEPowerSelectedPreBattle : PowerSelectedPreBattle
    {
        public bool fromHowToGet;

        /// <summary>
        /// Builds the PvE variant from a generic pre-battle power report by copying its battleId,
        /// itemId, qtyCoinsSpent and isFree fields; fromHowToGet stays false.
        /// </summary>
        public PvEPowerSelectedPreBattle(PowerSelectedPreBattle power)
        {
            this.battleId = power.battleId;
            this.itemId = power.itemId;
            this.qtyCoinsSpent = power.qtyCoinsSpent;
            this.isFree = power.isFree;
        }
        /// <summary>
        /// Runs the copying constructor first, then records whether the selection came from the
        /// how-to-get flow.
        /// </summary>
        public PvEPowerSelectedPreBattle(PowerSelectedPreBattle power, bool fromHowToGet) : this(power)
        {
            this.fromHowToGet = fromHowToGet;
        }
    }

    [Serializable]
    public class PreBattlePVEReport
    {
        public string battleId;
        public CurrencySpent currencySpent;
        public float playerDeckPower;
        public float enemyDeckPower;
        public string chapterId;
        public string stageDataId;
        public int currentDailyWins;
        public int currentResetDailyWins;
        public bool fromHowToGet;

        public List<string> playerPowerIds;
        public TowerDefinition playerVessel;
        public TowerDefinition enemyVessel;
        public CharacterDefinition[] playerHeroes;
        public CharacterDefinition[] enemyDeck;
        public string[] pveRewardIds;
    }

    /// <summary>
    /// Inherits all battle counters and reward fields from MinigameReport and adds the PvE chapter,
    /// stage and daily win data.
    /// </summary>
    [Serializable]
    public class PveBattleEndReport : MinigameReport
    {
        public string chapterId;
        public string stageDataId;
        public int currentDailyWins;
        public int currentResetDailyWins;
        public bool fromHowToGet;
    }

    [Serializable]
    public class PveNukeReport
    {
        public int nukeCost;
        public string chapterId;
        public string stageDataId;
        public CurrencySpent currencySpent;
    }

    [Serializable]
    public class PveComicReport
    {
        public bool skipped;
        public string chapterId;
    }

    [Serializable]
    public class PreBattlePVPReport
    {
        public string battleId;
        public int qtyTicketsSpent;
        public float playerDeckPower;
        public float playerEventPoints;
        public string oppId;
        public string oppName;
        public bool oppIsBot;
        public float oppDeckPower;
        public int oppEventPoints;

        public List<string> playerPowerIds;
        public TowerDefinition playerVessel;
        public CharacterDefinition[] playerHeroes;
        public List<string> oppPowerIds;
        public TowerDefinition oppVessel;
        public CharacterDefinition[] opponentDeck;
    }

    [Serializable]
    public class MinigameReport
    {
        public Stopwatch stopWatch;
        public Stopwatch battleStopWatch;
        public string battleId;
        public long startTimestamp;
        public int countPlayerDeploy;
        public int countPlayerFire;
        public int countPlayerEnergy;
        public int countPlayerPower;
        public int countOppDeploy;
        public int countOppFire;
        public int countOppEnergy;
        public int countOppPower;
        public float playerDeckPower;
        public float oppDeckPower;

        public TowerDefinition heroVessel;
        public float playerEarnedXp;
        public int stageWonRewardsCounter;
        public StageRewardData[] stageRewards;
        public int earnedCoins;
        public CharacterDefinition[] playerDeck;
        public CharacterDefinition[] playerDeckPB;
        public float[] earnedHeroXPs;
        public float arenaPoints;
        public int tokensObtained;
        public bool isVictory;
        public bool isSurrender;
        public int winStreakIni;
        public int winStreakEnd;
    }

    [Serializable]
    public class BattleItemUsedReport
    {
        public string battleId;
        public string itemId;
        public string aiMoodId;
        public string aiMoodName;
        public MiniGameBattleType battleType;
    }

	[Serializable]
	public class MessageHintReport
	{
		public string hintId;
		public string hintName;
		public bool isOptionClicked;
	}

    #endregion

    public ReportingUtils()
    {
    }

    /// <summary>
    /// Replaces any current id with a fresh random GUID string, so reports made after this call
    /// carry a new battle id.
    /// </summary>
    public static void GenerateNewBattleId()
    {
        currentBattleId = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Never returns null: if no id was generated or the last one was cleared, it logs a warning
    /// and creates one on the spot.
    /// </summary>
    public static string GetCurrentBattleId()
    {
        if (currentBattleId == null)
        {
            Log.Warning("Current battle GUID = null");
            GenerateNewBattleId();
        }
        return currentBattleId;
    }

    /// <summary>
    /// After this the next GetCurrentBattleId call will warn and create a new id, unless
    /// GenerateNewBattleId runs first.
    /// </summary>
    public static void ClearCurrentBattleId()
    {
        currentBattleId = null;
    }

    /// <summary>
    /// Produces id, level and upgrade, plus skillId when the tower has a TowerDM; a missing TowerDM
    /// only logs a warning, and the object is returned without skillId.
    /// </summary>
    public static JsonData GetTowerInfoJSObject(TowerDefinition towerDef)
    {
        if (towerDef == null)
        {
            return null;
        }

        JsonData towerInfo = new JsonData();
        towerInfo.SetJsonType(JsonType.Object);
        towerInfo["id"] = towerDef.towerId;

        TowerDM towerDM = towerDef.towerDM;
        if (towerDM != null)
        {
            towerInfo["skillId"] = towerDM.skillId;
        }
        else
        {
            Log.Warning("TowerDM not found for tower id {0} when trying to acquire TowerDefinition's data", towerDef.towerId);
        }
        towerInfo["level"] = towerDef.level;
        // The stored upgradeLevel is shifted by one in the report, so an upgradeLevel of 0 is
        // written as 1.
        towerInfo["upgrade"] = towerDef.upgradeLevel + 1;

        return towerInfo;
    }

    /// <summary>
    /// Returns null only for a null id; an id unknown to powersDM still gives an object holding
    /// just "id".
    /// </summary>
    public static JsonData GetPowerInfoJSObject(string powerId)
    {
        if (powerId == null)
        {
            return null;
        }

        JsonData powerInfo = new JsonData();
        powerInfo.SetJsonType(JsonType.Object);
        powerInfo["id"] = powerId;


        PowerDM powerDM;
        // Known powers add the name localization id; the skillId comes from the power set config
        // chosen for the player's level.
        if (ClientDataModel.current.powersDM.TryGetValue(powerId, out powerDM))
        {
            powerInfo["name"] = powerDM.name_localizationId;

            if (powerDM.powerSetDM == null)
            {  
                Log.Error("Missing powerset with id: [{0}], for powerId: [{1}]", powerDM.powerSetId, powerDM.powerId);
                // With no power set the object keeps id and name but has no skillId; the same
                // happens below when no config matches the level.
                return powerInfo;
            }

            int level = UserProfileManager.instance.userProfile.basicUserData.level;
            // This call changes the shared power set's current config to match the player's level.
            // Other code reading currentPowerSetConfig afterwards sees the config for that level.
            powerDM.powerSetDM.SetPowerSetBasedOnPlayerLevel(level);
            if (powerDM.powerSetDM.currentPowerSetConfig == null)
            {
                Log.Error("Missing power set config for powerId: [{0}], powerSet [{1}] and player level: [{2}]",
                    powerDM.powerId, powerDM.powerSetId, level);
                return powerInfo;
            }

            // Example: a power whose set config for the player's level has skill "S1" gets skillId
            // "S1" alongside its id and name.
            powerInfo["skillId"] = powerDM.powerSetDM.currentPowerSetConfig.skillId;
        }

        return powerInfo;
    }

    /// <summary>
    /// Values like hp, attack, speeds, level, rank and rarity come from the definition itself.
    /// Name, type, class and attack type need the CharacterDM and are empty strings when it is not
    /// found.
    /// </summary>
    public static JsonData GetCharacterInfoJSObject(CharacterDefinition characterDef)
    {
        if (characterDef == null)
        {
            return null;
        }
        JsonData charInfo = new JsonData();

        bool characterFound = false;
        CharacterDM charDM;
        // Heroes are checked first; only on a miss is monstersDM tried, and that second lookup's
        // result decides charDM.
        if (ClientDataModel.current.heroesDM.TryGetValue(characterDef.characterId, out charDM) || ClientDataModel.current.monstersDM.TryGetValue(characterDef.characterId, out charDM))
            characterFound = true;

        charInfo.SetJsonType(JsonType.Object);
        charInfo["id"] = characterDef.characterId;
        charInfo["name"] = characterFound ? charDM.characterName : string.Empty;
        charInfo["type"] = characterFound ? charDM.characterType.ToString() : string.Empty;
        // Rarity is read from the definition, not the data model, so it is filled even for unknown
        // characters.
        charInfo["rarity"] = characterDef.rarity.ToString();
        charInfo["class"] = characterFound ? charDM.characterClass.ToString() : string.Empty;

        charInfo["hp"] = characterDef.hp;
        charInfo["attack"] = characterDef.atk;
        charInfo["attackSpeed"] = characterDef.atkSpeed;
        charInfo["moveSpeed"] = characterDef.moveSpeed;
        charInfo["level"] = characterDef.level;
        charInfo["rank"] = characterDef.rank;
        charInfo["attackType"] = characterFound ? charDM.characterAttackType.ToString()  : string.Empty;

        return charInfo;
    }

    /// <summary>
    /// Returns null for a null reward. Otherwise the object always carries id, name, qty and type,
    /// and any lookup that fails leaves name empty.
    /// </summary>
    public static JsonData GetRewardInfoJSObject(StageRewardData rewardDf)
    {
        if (rewardDf == null)
        {
            return null;
        }

        JsonData rewardInfo = new JsonData();
        rewardInfo["id"] = rewardDf._id.ToString();

        LootDM lootDM;
        string name = string.Empty;
        bool isHero = false;
        // Default used when the currency lookup fails, so a currency loot with no CurrencyDM still
        // reports "CURRENCY_COIN" with an empty name.
        Currency currency = Currency.COIN;
        if (ClientDataModel.current.lootsDM.TryGetValue(rewardDf._lootId, out lootDM))
        {
            // Each loot type reads its name from its own dictionary; loot types not listed here
            // keep an empty name but still report their type below.
            if (lootDM.lootType == LootType.TREASURE)
            {
                TreasureDM treasureDM;
                // Regular treasures win when an id is in both dictionaries; only an id found just
                // in heroTreasuresDM marks the reward as a hero treasure.
                if (ClientDataModel.current.treasuresDM.TryGetValue(lootDM.lootId, out treasureDM))
                {
                    name = treasureDM.name;
                }
                else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(lootDM.lootId, out treasureDM))
                {
                    name = treasureDM.name;
                    isHero = true;
                }
            }
            else if (lootDM.lootType == LootType.POWER)
            {
                PowerDM powerDM;
                if (ClientDataModel.current.powersDM.TryGetValue(lootDM.lootId, out powerDM))
                {
                    name = powerDM.name_localizationId;
                }
            }
            else if (lootDM.lootType == LootType.CURRENCY)
            {
                CurrencyDM currencyDM;
                if (ClientDataModel.current.currenciesDM.TryGetValue(lootDM.lootId, out currencyDM))
                {
                    name = currencyDM.name;
                    currency = currencyDM.currency;
                }
            }
            else if (lootDM.lootType == LootType.TOWER)
            {
                TowerDM towerDM;
                if (ClientDataModel.current.heroTowersDM.TryGetValue(lootDM.lootId, out towerDM) || ClientDataModel.current.monsterTowersDM.TryGetValue(lootDM.lootId, out towerDM))
                {
                    name = towerDM.towerName;
                }
            }
            else if (lootDM.lootType == LootType.XPITEM)
            {
                // The lookup used here returns the entry or null instead of a success flag, hence
                // the null check.
                XPItemDM xpItemDM = ClientDataModel.current.xPItemsDM.TryGetValue(lootDM.lootId);
                if (xpItemDM != null)
                {
                    name = xpItemDM.name;
                }
            }
            
        }

        rewardInfo["name"] = name;
        rewardInfo["qty"] = rewardDf._amount;
        // An unknown _lootId reports an empty type, like its empty name. Hero treasures report as
        // "HEROTREASURE", currency loot as the loot type plus the currency (for example
        // "CURRENCY_COIN"), and every other loot type as its own name.
        rewardInfo["type"] = lootDM == null ? string.Empty : isHero ? "HEROTREASURE" : lootDM.lootType != LootType.CURRENCY ? lootDM.lootType.ToString() : lootDM.lootType.ToString() +"_" + currency.ToString();

        return rewardInfo;
    }

    /// <summary>
    /// Same resolution as GetRewardInfoJSObject, but the starting point is a PveRewardDM found by
    /// id. The id, amount and loot id come from that entry.
    /// </summary>
    public static JsonData GetPveRewardInfoJSObject(string pveRewardId)
    {
        PveRewardDM pveRewardDM = null;

        // An id missing from pveRewardsDM returns null rather than a partial object.
        if (!ClientDataModel.current.pveRewardsDM.TryGetValue(pveRewardId, out pveRewardDM))
        {
            return null;
        }

        LootDM lootDM;
        string name = string.Empty;
        bool isHero = false;
        Currency currency = Currency.COIN;
        // A PveRewardDM whose lootId is unknown still yields id and qty, with empty name and type.
        if (ClientDataModel.current.lootsDM.TryGetValue(pveRewardDM.lootId, out lootDM))
        {
            if (lootDM.lootType == LootType.TREASURE)
            {
                TreasureDM treasureDM;
                if (ClientDataModel.current.treasuresDM.TryGetValue(lootDM.lootId, out treasureDM))
                {
                    name = treasureDM.name;
                }
                else if (ClientDataModel.current.heroTreasuresDM.TryGetValue(lootDM.lootId, out treasureDM))
                {
                    name = treasureDM.name;
                    isHero = true;
                }
            }
            else if (lootDM.lootType == LootType.POWER)
            {
                PowerDM powerDM;
                if (ClientDataModel.current.powersDM.TryGetValue(lootDM.lootId, out powerDM))
                {
                    name = powerDM.name_localizationId;
                }
            }
            else if (lootDM.lootType == LootType.CURRENCY)
            {
                CurrencyDM currencyDM;
                if (ClientDataModel.current.currenciesDM.TryGetValue(lootDM.lootId, out currencyDM))
                {
                    name = currencyDM.name;
                    currency = currencyDM.currency;
                }
            }
            else if (lootDM.lootType == LootType.TOWER)
            {
                TowerDM towerDM;
                if (ClientDataModel.current.heroTowersDM.TryGetValue(lootDM.lootId, out towerDM) || ClientDataModel.current.monsterTowersDM.TryGetValue(lootDM.lootId, out towerDM))
                {
                    name = towerDM.towerName;
                }
            }
            else if (lootDM.lootType == LootType.XPITEM)
            {
                XPItemDM xpItemDM = ClientDataModel.current.xPItemsDM.TryGetValue(lootDM.lootId);
                if (xpItemDM != null)
                {
                    name = xpItemDM.name;
                }
            }

        }

        JsonData rewardInfo = new JsonData();
        rewardInfo["id"] = pveRewardDM.pveRewardId;
        rewardInfo["name"] = name;
        rewardInfo["qty"] = pveRewardDM.amount;
        // Same type rule as the stage reward: "HEROTREASURE" for hero treasures, "CURRENCY_" plus
        // the currency for currency loot, otherwise the loot type name; empty when the lootsDM
        // lookup above failed.
        rewardInfo["type"] = lootDM == null ? string.Empty : isHero ? "HEROTREASURE" : lootDM.lootType != LootType.CURRENCY ? lootDM.lootType.ToString() : lootDM.lootType.ToString() + "_" + currency.ToString();

        return rewardInfo;
    }


    /// <summary>
    /// Turns a how-to-get location into the destination label written to tower treasure reports,
    /// for example STAGE becomes "PVE" and ARENA becomes "PVP".
    /// </summary>
    public static string HowToGetDestination(ItemLocation.LocationType destinationType)
    {
        switch (destinationType)
        {
            case ItemLocation.LocationType.ARENA:
                return "PVP";
            case ItemLocation.LocationType.ARENA_LEADERBOARD:
                return "ARENA_REWARD";
            case ItemLocation.LocationType.STAGE:
                return "PVE";
            case ItemLocation.LocationType.STORE:
                return "STORE";
            case ItemLocation.LocationType.TOKEN_STORE:
                return "TOKEN_STORE";
            // Any location type not listed above is reported as an empty string.
            default:
                return string.Empty;
        }
    }
}
