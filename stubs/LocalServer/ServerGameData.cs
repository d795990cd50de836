// Stands in for the game server: its copy of the game data. The server reads the same shipped
// data-model file that the client bundles (Thrift JSON, ClientDataModel.Read through
// TJSONProtocol), serves its bytes for the data-model download, and looks up prices and rewards
// in it. It never runs the client's PostProcess: every lookup here reads the tables as stored.
// The server-only tables of the same file (ServerDataModel: the starting deck and amounts,
// defaultDeckConfigDM) are read from it as a ServerDataModel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ServerGameData
{
    public readonly ClientDataModel model;
    /// <summary>The same file read as the server's data model, for its server-only tables.</summary>
    public readonly ServerDataModel serverModel;
    /// <summary>The file's bytes, as the data-model download answers them.</summary>
    public readonly byte[] bytes;
    /// <summary>Lowercase hex SHA-1 of the bytes (DataModelFile.Hash).</summary>
    public readonly string hash;
    public readonly int version;

    public ServerGameData(string dataModelPath)
    {
        if (!File.Exists(dataModelPath))
        {
            throw new FileNotFoundException("game server stand-in: no data model at " + dataModelPath, dataModelPath);
        }
        bytes = File.ReadAllBytes(dataModelPath);
        model = ThriftUtility.DeserializeJson<ClientDataModel>(bytes);
        serverModel = ThriftUtility.DeserializeJson<ServerDataModel>(bytes);
        hash = DataModelFile.Hash(bytes);
        version = model.infoDM != null ? model.infoDM.version : 0;
    }

    public GeneralConfigDM General
    {
        get { return model.generalConfigDM ?? new GeneralConfigDM(); }
    }

    /// <summary>What a new player starts with: the starting deck and amounts (empty when absent).</summary>
    public DefaultDeckConfig DefaultDeck
    {
        get { return serverModel.defaultDeckConfigDM ?? new DefaultDeckConfig(); }
    }

    public StoreConfigDM StoreConfig
    {
        get { return model.storeConfigDM ?? new StoreConfigDM(); }
    }

    /// <summary>
    /// A currency id of the data (a currenciesDM key such as "HEART") as the Currency it names; a
    /// Currency name is taken as it is. Null for an empty or unknown id.
    /// </summary>
    public Currency? CurrencyOf(string currencyId)
    {
        if (string.IsNullOrEmpty(currencyId))
        {
            return null;
        }
        CurrencyDM currencyDM;
        if (model.currenciesDM != null && model.currenciesDM.TryGetValue(currencyId, out currencyDM))
        {
            return currencyDM.currency;
        }
        Currency currency;
        if (Enum.TryParse(currencyId, true, out currency))
        {
            return currency;
        }
        return null;
    }

    public LootDM Loot(string lootId)
    {
        LootDM loot;
        if (lootId != null && model.lootsDM != null && model.lootsDM.TryGetValue(lootId, out loot))
        {
            return loot;
        }
        return null;
    }

    public CharacterDM Hero(string characterId)
    {
        CharacterDM hero;
        if (characterId != null && model.heroesDM != null && model.heroesDM.TryGetValue(characterId, out hero))
        {
            return hero;
        }
        return null;
    }

    public CharacterDM Character(string characterId)
    {
        CharacterDM character = Hero(characterId);
        if (character == null && characterId != null && model.monstersDM != null)
        {
            model.monstersDM.TryGetValue(characterId, out character);
        }
        return character;
    }

    public TowerDM Tower(string towerId)
    {
        TowerDM tower = null;
        if (towerId == null)
        {
            return null;
        }
        if (model.heroTowersDM != null && model.heroTowersDM.TryGetValue(towerId, out tower))
        {
            return tower;
        }
        if (model.monsterTowersDM != null && model.monsterTowersDM.TryGetValue(towerId, out tower))
        {
            return tower;
        }
        return null;
    }

    /// <summary>The chapter whose stage list holds the stage, or null.</summary>
    public PveChapterDM ChapterOf(string pveStageDataId)
    {
        if (model.pveChaptersDM == null)
        {
            return null;
        }
        foreach (PveChapterDM chapter in model.pveChaptersDM.Values)
        {
            if (chapter.pveStageDataIds != null && chapter.pveStageDataIds.Contains(pveStageDataId))
            {
                return chapter;
            }
        }
        return null;
    }

    /// <summary>The starting energy cap of a battle tower (GeneralConfigDM.initial_resourceCapId).</summary>
    public ResourceCapDM InitialResourceCap
    {
        get
        {
            ResourceCapDM cap = null;
            if (model.resourceCapDM != null && General.initial_resourceCapId != null)
            {
                model.resourceCapDM.TryGetValue(General.initial_resourceCapId, out cap);
            }
            return cap;
        }
    }

    /// <summary>
    /// The player level that an experience total reaches: the highest level whose expRequired it
    /// meets (the requirements are totals), at least 1.
    /// </summary>
    public int PlayerLevelForExp(int exp)
    {
        int level = 1;
        if (model.playerLevelExpRequirementDM != null)
        {
            foreach (PlayerLevelExpRequirementDM requirement in model.playerLevelExpRequirementDM)
            {
                if (requirement.expRequired <= exp && requirement.level > level)
                {
                    level = requirement.level;
                }
            }
        }
        return level;
    }

    /// <summary>The arena week at a moment: the season week that started last (seasonWeeksDM), or null.</summary>
    public string ArenaWeek(long ts)
    {
        return (model.seasonWeeksDM ?? new Dictionary<string, SeasonWeekDM>()).Values
            .Where(w => !string.IsNullOrEmpty(w.startDate) && TimeUtility.StringToMillisecondsTs(w.startDate) <= ts)
            .OrderBy(w => TimeUtility.StringToMillisecondsTs(w.startDate)).Select(w => w.weekId).LastOrDefault();
    }

    public PlayerLevelExpRequirementDM PlayerLevel(int level)
    {
        if (model.playerLevelExpRequirementDM == null)
        {
            return null;
        }
        return model.playerLevelExpRequirementDM.FirstOrDefault(r => r.level == level);
    }

    /// <summary>
    /// A hero's level cap at a player level and hero rank (the client's
    /// CharacterDefinition.GetMaxLevelCap): the player level's cap, raised by
    /// levelCapIncreasePerRankUp for each rank past the first, at most the number of hero levels.
    /// </summary>
    public int HeroLevelCap(int playerLevel, int rank)
    {
        PlayerLevelExpRequirementDM row = LevelCapRow(playerLevel);
        if (row != null)
        {
            return Math.Min(row.heroLevelCap + Math.Max(0, rank - 1) * General.levelCapIncreasePerRankUp, HeroLevels.Count);
        }
        return model.levelsDM != null ? model.levelsDM.Count : 1;
    }

    /// <summary>The tower level cap at a player level (PlayerLevelExpRequirementDM.towerLevelCap).</summary>
    public int TowerLevelCap(int playerLevel)
    {
        PlayerLevelExpRequirementDM row = LevelCapRow(playerLevel);
        if (row != null)
        {
            return row.towerLevelCap;
        }
        return model.towerLevelsDM != null ? model.towerLevelsDM.Length : 1;
    }

    /// <summary>
    /// The player-level row that holds the level caps at a player level: the table's row at that
    /// position, kept within the table; null when the table is empty.
    /// </summary>
    private PlayerLevelExpRequirementDM LevelCapRow(int playerLevel)
    {
        PlayerLevelExpRequirementDM[] table = model.playerLevelExpRequirementDM;
        if (table == null || table.Length == 0)
        {
            return null;
        }
        return table[Math.Max(0, Math.Min(playerLevel - 1, table.Length - 1))];
    }

    /// <summary>
    /// A tower's shown level for its experience, as the client reads it (TowerLevelUtils and
    /// TowerDefinition.level): the index of the experience in the towerLevelsDM list, plus one,
    /// at most the player's tower level cap.
    /// </summary>
    public int TowerLevel(int xp, int playerLevel)
    {
        var needed = new List<int>();
        if (model.towerLevelsDM != null)
        {
            foreach (TowerLevelDM level in model.towerLevelsDM)
            {
                needed.Add(level.expNeeded);
            }
        }
        int index = needed.BinarySearch(xp);
        int stored = index < 0 ? ~index : index + 1;
        int cap = TowerLevelCap(playerLevel);
        return stored >= cap ? cap : stored + 1;
    }

    /// <summary>The hero levels in order (levelsDM by level).</summary>
    public List<LevelDM> HeroLevels
    {
        get
        {
            return model.levelsDM == null ? new List<LevelDM>() : model.levelsDM.Values.OrderBy(l => l.level).ToList();
        }
    }

    public static int LevelCap(LevelDM level, CharacterExpCurve curve)
    {
        switch (curve)
        {
            case CharacterExpCurve.SLOW: return level.slowLevelCap;
            case CharacterExpCurve.FAST: return level.fastLevelCap;
            default: return level.normalLevelCap;
        }
    }

    public static int LevelUpCost(LevelDM level, CharacterExpCurve curve)
    {
        switch (curve)
        {
            case CharacterExpCurve.SLOW: return level.slowLevelUpCost;
            case CharacterExpCurve.FAST: return level.fastLevelUpCost;
            default: return level.normalLevelUpCost;
        }
    }

    /// <summary>The cards a hero of that rarity needs to be hired or to evolve into it (evolveRequirementsDM).</summary>
    public int EvolveRequirement(CharacterRarity rarity)
    {
        if (model.evolveRequirementsDM != null)
        {
            foreach (EvolveRequirementsDM requirement in model.evolveRequirementsDM.Values)
            {
                if (requirement.characterRarity == rarity)
                {
                    return requirement.amount;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The cards a whole hero that the player already has turns into: the last
    /// heroPowerRaritiesDM entry of its rarity, as the client shows it.
    /// </summary>
    public int DuplicateHeroCards(CharacterRarity rarity)
    {
        int amount = 0;
        if (model.heroPowerRaritiesDM != null)
        {
            foreach (HeroPowerRarityDM entry in model.heroPowerRaritiesDM.Values)
            {
                if (entry.characterRarity == rarity)
                {
                    amount = entry.treasureConversionAmount;
                }
            }
        }
        return amount;
    }

    /// <summary>The upgrade ids of a tower's upgrade set, in order (empty when it has none).</summary>
    public string[] TowerUpgradeIds(TowerDM tower)
    {
        TowerUpgradeSetDM set;
        if (tower != null && tower.towerUpgradeSetId != null && model.towerUpgradeSetsDM != null
            && model.towerUpgradeSetsDM.TryGetValue(tower.towerUpgradeSetId, out set) && set.towerUpgradeDataIds != null)
        {
            return set.towerUpgradeDataIds;
        }
        return new string[0];
    }

    /// <summary>The player-task category (daily, weekly, mission) that lists the task.</summary>
    public PlayerTaskCategory? TaskCategoryOf(string taskId)
    {
        if (model.playerTaskCategoriesDM != null)
        {
            foreach (PlayerTaskCategoryDM category in model.playerTaskCategoriesDM.Values)
            {
                if (category.playerTaskIds != null && category.playerTaskIds.Contains(taskId))
                {
                    return category.playerTaskCategory;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The terrain of arena battles: the first terrain that no PvE stage uses (the data names no
    /// arena terrain otherwise), else the first terrain.
    /// </summary>
    public string ArenaTerrainId
    {
        get
        {
            if (model.terrainsDM == null || model.terrainsDM.Count == 0)
            {
                return string.Empty;
            }
            var used = new HashSet<string>();
            if (model.pveStagesDM != null)
            {
                foreach (PveStageDM stage in model.pveStagesDM.Values)
                {
                    if (stage.terrainId != null)
                    {
                        used.Add(stage.terrainId);
                    }
                }
            }
            foreach (string terrainId in model.terrainsDM.Keys)
            {
                if (!used.Contains(terrainId))
                {
                    return terrainId;
                }
            }
            return model.terrainsDM.Keys.First();
        }
    }

    /// <summary>
    /// The enemy tower of PvE stages: the data names none per stage, so the monster tower that
    /// sorts first (sortIndex, then data order).
    /// </summary>
    public TowerDM PveEnemyTower
    {
        get
        {
            if (model.monsterTowersDM == null || model.monsterTowersDM.Count == 0)
            {
                return null;
            }
            return model.monsterTowersDM.Values.OrderBy(t => t.sortIndex).First();
        }
    }
}
