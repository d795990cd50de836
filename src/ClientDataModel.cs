/*
 * Holds the game's whole static data set as one Thrift struct and turns it into runtime lookup
 * tables. Read walks the incoming struct field by field and fills dozens of keyed dictionaries,
 * arrays and single structs by numeric field id. Write emits the same fields back in ascending id
 * order, and the long constructor sets them directly instead. PostProcess must run once the tables
 * are filled: it links records to each other, converts date strings to timestamps and rebuilds a
 * set of static indexes shared by every instance, so the model post-processed last defines them.
 * SetCurrent publishes one model through the static current field and does not run PostProcess
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Marked serializable so a serializer can store the public instance fields. Static fields,
/// including every index that PostProcess builds, are never serialized this way and have to be
/// rebuilt by calling PostProcess again.
/// </summary>
[System.Serializable]
public class ClientDataModel : TAbstractBase, TBase {
	/// <summary>
	/// Model published through SetCurrent. PostProcess neither reads nor sets it, so publishing and
	/// post-processing are separate steps that callers order themselves.
	/// </summary>
	public static ClientDataModel current;

	/// <summary>
	/// Player level mapped to its XP bounds. PostProcess replaces it with a new dictionary on every
	/// run, built from playerLevelExpRequirementDM, and it stays null until the first run.
	/// </summary>
	public static Dictionary<int, PlayerXPBounds> indexedExpByLevel;

	/// <summary>
	/// Every season week sorted by ascending start date. PostProcessSortSeasonWeeks replaces the
	/// list, and PostProcess then scans it in that order to choose currentWeekDM.
	/// </summary>
	public static List<SeasonWeekDM> sortedSeasonWeeks;

	/// <summary>
	/// Latest season week whose start is not after TimeUtility.ServerTs at PostProcess time. It is
	/// only assigned when some week qualifies, so if every week lies in the future the value from
	/// an earlier run survives.
	/// </summary>
	public static SeasonWeekDM currentWeekDM;

	/// <summary>
	/// Holds the expNeeded value of each towerLevelsDM entry at the same index. PostProcessTowers
	/// copies the values as stored and computes no running sum. Write does not serialize this list,
	/// so a freshly read model has it null until PostProcess runs.
	/// </summary>
	public List<int> towerAccumulativeXP;

	/// <summary>
	/// Thrift field 1, a single struct. Write calls its Write method directly, so it must be set
	/// before serializing.
	/// </summary>
	public DataModelInfo infoDM;

	/// <summary>
	/// Thrift field 10, areas keyed by string id.
	/// </summary>
	public Dictionary<string, AreaDM> areasDM;

	/// <summary>
	/// Thrift field 11, a single struct. Like every struct field, Write needs it to be non-null.
	/// </summary>
	public EntityGeneralInfoDM entityInfoDM;

	/// <summary>
	/// Thrift field 12. PostProcess walks these values to map each hero's character_treasureId back
	/// to its characterId in heroTreasuresAssignmentMap.
	/// </summary>
	public Dictionary<string, CharacterDM> heroesDM;

	/// <summary>
	/// Thrift field 13. It uses the same CharacterDM type as heroesDM but is read and written as a
	/// separate table.
	/// </summary>
	public Dictionary<string, CharacterDM> monstersDM;

	/// <summary>
	/// Thrift field 14, stages keyed by string id.
	/// </summary>
	public Dictionary<string, StageDM> stagesDM;

	/// <summary>
	/// Thrift field 15, waves keyed by string id.
	/// </summary>
	public Dictionary<string, WaveDM> wavesDM;

	/// <summary>
	/// Thrift field 16, enemy flows keyed by string id.
	/// </summary>
	public Dictionary<string, EnemyFlowDM> enemyFlowsDM;

	/// <summary>
	/// Thrift field 17, visual effect records keyed by string id.
	/// </summary>
	public Dictionary<string, VfxDM> vfxDM;

	/// <summary>
	/// Thrift field 18, resource cap records keyed by string id.
	/// </summary>
	public Dictionary<string, ResourceCapDM> resourceCapDM;

	/// <summary>
	/// Thrift field 19, tactics records keyed by string id.
	/// </summary>
	public Dictionary<string, TacticsDM> tacticsDM;

	/// <summary>
	/// Thrift field 20. PostProcessTowers looks up each tower's towerUpgradeSetId in
	/// towerUpgradeSetsDM and stores the result on the tower as upgradeSet.
	/// </summary>
	public Dictionary<string, TowerDM> heroTowersDM;

	/// <summary>
	/// Thrift field 21. It gets the same upgradeSet linking as heroTowersDM, drawn from the same
	/// towerUpgradeSetsDM table.
	/// </summary>
	public Dictionary<string, TowerDM> monsterTowersDM;

	/// <summary>
	/// Thrift field 22. PostProcessSkills hands this whole model to each skill through
	/// UpdateFromDM. The debug cooldown override edits these objects before that call.
	/// </summary>
	public Dictionary<string, SkillDM> skillsDM;

	/// <summary>
	/// Thrift field 23. PostProcessPowersDM hands this whole model to each power through
	/// UpdateFromDM; a null or empty table is skipped.
	/// </summary>
	public Dictionary<string, PowerDM> powersDM;

	/// <summary>
	/// Thrift field 24, level records keyed by string id.
	/// </summary>
	public Dictionary<string, LevelDM> levelsDM;

	/// <summary>
	/// Thrift field 25, treasures keyed by string id.
	/// </summary>
	public Dictionary<string, TreasureDM> treasuresDM;

	/// <summary>
	/// Thrift field 26. The next id the reader handles is 28; id 27 falls through to the default
	/// case and is skipped.
	/// </summary>
	public Dictionary<string, SeasonDM> seasonsDM;

	/// <summary>
	/// Thrift field 28. Only entries whose lootType is HERO feed wholeHeroAssignmentMap, and they
	/// are joined to lootHeroesDM through their lootId.
	/// </summary>
	public Dictionary<string, LootDM> lootsDM;

	/// <summary>
	/// Thrift field 29, reward records keyed by string id.
	/// </summary>
	public Dictionary<string, RewardDM> rewardsDM;

	/// <summary>
	/// Thrift field 30, currencies keyed by string id.
	/// </summary>
	public Dictionary<string, CurrencyDM> currenciesDM;

	/// <summary>
	/// Thrift field 31. It has the same TreasureDM type as treasuresDM but is a separate table. Ids
	/// 32 and 33 have no case in Read.
	/// </summary>
	public Dictionary<string, TreasureDM> heroTreasuresDM;

	/// <summary>
	/// Thrift field 34, normal store records keyed by string id.
	/// </summary>
	public Dictionary<string, NormalStoreDM> normalStoreDM;

	/// <summary>
	/// Thrift field 35, gacha boxes keyed by string id.
	/// </summary>
	public Dictionary<string, GachaBoxDM> gachaBoxesDM;

	/// <summary>
	/// Thrift field 36. It has the same GachaBoxContentDM type as premiumGachaRewardsDM (field 51)
	/// but is a separate table.
	/// </summary>
	public Dictionary<string, GachaBoxContentDM> gachaRewardsDM;

	/// <summary>
	/// Thrift field 37, IAMoodDM records keyed by string.
	/// </summary>
	public Dictionary<string, IAMoodDM> moodsDM;

	/// <summary>
	/// Thrift field 38, a single struct that Write requires to be non-null.
	/// </summary>
	public StoreConfigDM storeConfigDM;

	/// <summary>
	/// Thrift field 39, arena store items keyed by string id.
	/// </summary>
	public Dictionary<string, ArenaStoreItemDM> arenaStoreItemsDM;

	/// <summary>
	/// Thrift field 40, a single struct that Write requires to be non-null.
	/// </summary>
	public PlayerLevelConfigDM playerLevelConfigDM;

	/// <summary>
	/// Thrift field 41, a list read into an array. Array order matters: PostProcess treats entry
	/// i+1 as the level that follows entry i when it computes nextLevelXp.
	/// </summary>
	public PlayerLevelExpRequirementDM[] playerLevelExpRequirementDM;

	/// <summary>
	/// Thrift field 42. PostProcess copies every entry into stageRewardsMap under the entry's own
	/// id field, not the dictionary key.
	/// </summary>
	public Dictionary<string, PvpRewardDM> pvpRewardsDM;

	/// <summary>
	/// Thrift field 44, bot player records keyed by string. Id 43 has no case in Read.
	/// </summary>
	public Dictionary<string, BotPlayerDM> botPlayersDM;

	/// <summary>
	/// Thrift field 45, a list of league records kept in wire order.
	/// </summary>
	public ArenaLeaguesDM[] arenaLeaguesDM;

	/// <summary>
	/// Thrift field 46, a list of coin store offers kept in wire order.
	/// </summary>
	public CoinStoreOfferDM[] coinStoreOffersDM;

	/// <summary>
	/// Thrift field 47, tutorial events keyed by string id.
	/// </summary>
	public Dictionary<string, TutorialEventDM> tutorialEventsDM;

	/// <summary>
	/// Thrift field 48, arena rewards keyed by string id.
	/// </summary>
	public Dictionary<string, ArenaRewardDM> arenaRewardsDM;

	/// <summary>
	/// Thrift field 49, weekly arena rewards keyed by string id.
	/// </summary>
	public Dictionary<string, ArenaWeeklyRewardDM> arenaWeeklyRewardsDM;

	/// <summary>
	/// Thrift field 50. PostProcess ignores the keys and sorts only the values into
	/// sortedSeasonWeeks by their startDate strings.
	/// </summary>
	public Dictionary<string, SeasonWeekDM> seasonWeeksDM;

	/// <summary>
	/// Thrift field 51, a second table of GachaBoxContentDM kept apart from gachaRewardsDM.
	/// </summary>
	public Dictionary<string, GachaBoxContentDM> premiumGachaRewardsDM;

	/// <summary>
	/// Thrift field 52, retention messages keyed by string id.
	/// </summary>
	public Dictionary<string, RetentionMessageDM> retentionMessageDM;

	/// <summary>
	/// Thrift field 53, a list of ticket store offers kept in wire order.
	/// </summary>
	public TicketStoreOfferDM[] ticketStoreOffersDM;

	/// <summary>
	/// Thrift field 54, a list of gem store offers. PostProcess copies the entries with active set
	/// into activeGemStoreOffers and keeps their order.
	/// </summary>
	public GemStoreOfferDM[] gemStoreOffersDM;

	/// <summary>
	/// Thrift field 55, rank-up records keyed by string id.
	/// </summary>
	public Dictionary<string, RankUpDM> rankUpsDM;

	/// <summary>
	/// Thrift field 56, rank-up data keyed by string id.
	/// </summary>
	public Dictionary<string, RankUpDataDM> rankUpDataDM;

	/// <summary>
	/// Thrift field 57, hero growth records keyed by string id.
	/// </summary>
	public Dictionary<string, HeroGrowthDM> heroesGrowthDM;

	/// <summary>
	/// Thrift field 58. PostProcess reindexes it by characterRarity into rarityRequirements, so
	/// each rarity may appear only once.
	/// </summary>
	public Dictionary<string, EvolveRequirementsDM> evolveRequirementsDM;

	/// <summary>
	/// Thrift field 59. PostProcess reindexes it into iaHandicaps by parsing each entry's id field
	/// as an int, so the dictionary key plays no part there.
	/// </summary>
	public Dictionary<string, IAHandicapDM> iAHandicapDM;

	/// <summary>
	/// Thrift field 60. It is looked up by a loot's lootId, not its id, when wholeHeroAssignmentMap
	/// is built.
	/// </summary>
	public Dictionary<string, LootHeroesDM> lootHeroesDM;

	/// <summary>
	/// Thrift field 62, a list of heart store offers kept in wire order. Id 61 has no case in Read.
	/// </summary>
	public HeartStoreOfferDM[] heartStoreOffersDM;

	/// <summary>
	/// Thrift field 70, promo notifications keyed by string id.
	/// </summary>
	public Dictionary<string, PromoNotificationDM> promoNotificationsDM;

	/// <summary>
	/// Thrift field 97, a single struct that Write requires to be non-null.
	/// </summary>
	public AudioConfigDM audioConfigDM;

	/// <summary>
	/// Thrift field 98, a single struct that Write requires to be non-null.
	/// </summary>
	public GeneralConfigDM generalConfigDM;

	/// <summary>
	/// Thrift field 99. It is the only table with integer keys: Read uses ReadI32 for the keys and
	/// Write declares them as TType.I32.
	/// </summary>
	public Dictionary<int, AssetBundleDM> assetBundlesDM;

	/// <summary>
	/// Thrift field 100, worlds keyed by string id.
	/// </summary>
	public Dictionary<string, WorldDM> worldsDM;

	/// <summary>
	/// Thrift field 110, hero power rarity records keyed by string.
	/// </summary>
	public Dictionary<string, HeroPowerRarityDM> heroPowerRaritiesDM;

	/// <summary>
	/// Thrift field 111, a list of hero power rank-up records kept in wire order.
	/// </summary>
	public HeroPowerRankUpDM[] heroPowerRankUpsDM;

	/// <summary>
	/// Thrift field 150, sound assets keyed by string id.
	/// </summary>
	public Dictionary<string, SoundAssetDM> soundAssetsDM;

	/// <summary>
	/// Thrift field 151, character sound effect records keyed by string id.
	/// </summary>
	public Dictionary<string, SfxCharactersDM> sfxCharactersDM;

	/// <summary>
	/// Thrift field 152, tower sound effect records keyed by string id.
	/// </summary>
	public Dictionary<string, SfxTowerDM> sfxTowerDM;

	/// <summary>
	/// Thrift field 153, the general localization table. The narrower tables with the same
	/// LocalizationDM type use ids 298 to 304.
	/// </summary>
	public Dictionary<string, LocalizationDM> localizationsDM;

	/// <summary>
	/// Thrift field 154, a list of arena point bonus records kept in wire order.
	/// </summary>
	public ArenaPointsBonus[] arenaPointsBonuses;

	/// <summary>
	/// Thrift field 200. In each chapter, the order of pveStageDataIds defines the stage chain that
	/// PostProcess links, and unlock_pveStageDataId feeds chaptersStageRequirements.
	/// </summary>
	public Dictionary<string, PveChapterDM> pveChaptersDM;

	/// <summary>
	/// Thrift field 201, PvE reward sets keyed by string id.
	/// </summary>
	public Dictionary<string, PveRewardSetDM> pveRewardSetsDM;

	/// <summary>
	/// Thrift field 202, terrains keyed by string id.
	/// </summary>
	public Dictionary<string, TerrainDM> terrainsDM;

	/// <summary>
	/// Thrift field 203, PvE stages keyed by string id.
	/// </summary>
	public Dictionary<string, PveStageDM> pveStagesDM;

	/// <summary>
	/// Thrift field 204. PostProcess sets previousStageDM and pveChapterDM on these entries. Every
	/// id a chapter lists must be a key here, or the indexer throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, PveStageDataDM> pveStageDataDM;

	/// <summary>
	/// Thrift field 205. PostProcess adds these to stageRewardsMap under pveRewardId, in the same
	/// key space as the PvP rewards.
	/// </summary>
	public Dictionary<string, PveRewardDM> pveRewardsDM;

	/// <summary>
	/// Thrift field 206, dialog sets keyed by string id.
	/// </summary>
	public Dictionary<string, DialogSetDM> dialogSetDM;

	/// <summary>
	/// Thrift field 207, dialogs keyed by string id.
	/// </summary>
	public Dictionary<string, DialogDM> dialogDM;

	/// <summary>
	/// Thrift field 208, a single struct that Write requires to be non-null.
	/// </summary>
	public PveConfigDM pveConfigDM;

	/// <summary>
	/// Thrift field 250, a single struct that Write requires to be non-null.
	/// </summary>
	public PlayerTaskConfigDM playerTaskConfigDM;

	/// <summary>
	/// Thrift field 251, player task categories keyed by string id.
	/// </summary>
	public Dictionary<string, PlayerTaskCategoryDM> playerTaskCategoriesDM;

	/// <summary>
	/// Thrift field 252, player tasks keyed by string id.
	/// </summary>
	public Dictionary<string, PlayerTaskDM> playerTasksDM;

	/// <summary>
	/// Thrift field 298, the first of seven LocalizationDM tables with consecutive ids up to 304.
	/// </summary>
	public Dictionary<string, LocalizationDM> characterDescLocalizationsDM;

	/// <summary>
	/// Thrift field 299, tower localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> towersLocalizationsDM;

	/// <summary>
	/// Thrift field 300, catchphrase localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> catchphrasesLocalizationsDM;

	/// <summary>
	/// Thrift field 301, tutorial localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> tutorialLocalizationsDM;

	/// <summary>
	/// Thrift field 302, treasure localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> treasuresLocalizationsDM;

	/// <summary>
	/// Thrift field 303, dialog localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> dialogsLocalizationsDM;

	/// <summary>
	/// Thrift field 304, stage name localizations keyed by string.
	/// </summary>
	public Dictionary<string, LocalizationDM> stageNamesLocalizationsDM;

	/// <summary>
	/// Thrift field 305, daily rewards keyed by string id.
	/// </summary>
	public Dictionary<string, DailyRewardDM> dailyRewardsDM;

	/// <summary>
	/// Thrift field 306. PostProcessDailyLogin wraps each value in a DailyBonusSetProxyDM and sorts
	/// the wrappers into dailyBonusInfoList.
	/// </summary>
	public Dictionary<string, DailyBonusSetDM> dailyBonusSetsDM;

	/// <summary>
	/// Thrift field 307, consecutive login bonuses keyed by string id.
	/// </summary>
	public Dictionary<string, ConsecutiveLoginBonusDM> consecutiveLoginBonusDM;

	/// <summary>
	/// Thrift field 308, a single struct that Write requires to be non-null.
	/// </summary>
	public DailyBonusConfigDM dailyBonusConfigDM;

	/// <summary>
	/// Thrift field 309. PostProcessSkillEffects enumerates it without a null check, so it has to
	/// be present before PostProcess.
	/// </summary>
	public Dictionary<string, SkillEffectDM> skillEffectsDM;

	/// <summary>
	/// Thrift field 310, skill assets keyed by string id.
	/// </summary>
	public Dictionary<string, SkillAssetDM> skillAssetsDM;

	/// <summary>
	/// Thrift field 351, step contents keyed by string id.
	/// </summary>
	public Dictionary<string, StepContentDM> stepContentsDM;

	/// <summary>
	/// Thrift field 352, sequence contents keyed by string id.
	/// </summary>
	public Dictionary<string, SequenceContentDM> sequenceContentsDM;

	/// <summary>
	/// Thrift field 353, gacha contents keyed by string id.
	/// </summary>
	public Dictionary<string, GachaContentDM> gachaContentsDM;

	/// <summary>
	/// Thrift field 354, store categories keyed by string id.
	/// </summary>
	public Dictionary<string, StoreCategoryDM> storeCategoriesDM;

	/// <summary>
	/// Thrift field 355. PostProcessStoreOffers writes startTimeTs and endTimeTs onto these objects
	/// and copies the unexpired ones into validStoreOffers under the same keys.
	/// </summary>
	public Dictionary<string, StoreOfferDM> storeOffersDM;

	/// <summary>
	/// Thrift field 336. PostProcessGlobalVfxsDM hands this model to each entry through
	/// UpdateFromDM unless the table is null or empty.
	/// </summary>
	public Dictionary<string, GlobalVfxDM> globalVfxsDM;

	/// <summary>
	/// Thrift field 337, global effect records keyed by string id.
	/// </summary>
	public Dictionary<string, GlobalVfxEffectDM> globalVfxEffectsDM;

	/// <summary>
	/// Thrift field 338, power sets keyed by string id.
	/// </summary>
	public Dictionary<string, PowerSetDM> powerSetsDM;

	/// <summary>
	/// Thrift field 339, skill scopes keyed by string id.
	/// </summary>
	public Dictionary<string, SkillScopeDM> skillScopesDM;

	/// <summary>
	/// Thrift field 340, skill behaviours keyed by string id.
	/// </summary>
	public Dictionary<string, SkillBehaviourDM> skillBehavioursDM;

	/// <summary>
	/// Thrift field 341. The debug cooldown override looks up each skill's skillTriggerId here to
	/// find MANUAL triggers.
	/// </summary>
	public Dictionary<string, SkillTriggerDM> skillTriggersDM;

	/// <summary>
	/// Thrift field 342. PostProcessSkillSetsDM hands this model to each set through UpdateFromDM
	/// unless the table is null or empty.
	/// </summary>
	public Dictionary<string, SkillSetDM> skillSetsDM;

	/// <summary>
	/// Thrift field 360, tower growth sets keyed by string id.
	/// </summary>
	public Dictionary<string, TowerGrowthSetDM> towerGrowthSetsDM;

	/// <summary>
	/// Thrift field 361, a list in level order. PostProcessTowers copies each expNeeded value into
	/// towerAccumulativeXP at the same index.
	/// </summary>
	public TowerLevelDM[] towerLevelsDM;

	/// <summary>
	/// Thrift field 362, tower upgrade data keyed by string id.
	/// </summary>
	public Dictionary<string, TowerUpgradeDataDM> towerUpgradeDataDM;

	/// <summary>
	/// Thrift field 363, keyed by the ids that towers carry in towerUpgradeSetId.
	/// </summary>
	public Dictionary<string, TowerUpgradeSetDM> towerUpgradeSetsDM;

	/// <summary>
	/// Thrift field 364, XP items keyed by string id.
	/// </summary>
	public Dictionary<string, XPItemDM> xPItemsDM;

	/// <summary>
	/// Thrift field 365, the highest id that Read and Write handle.
	/// </summary>
	public Dictionary<string, FriendLootRewardDM> friendLootRewardsDM;

	public static Dictionary<IAMood, IAMoodDM> indexedMoods = new Dictionary<IAMood, IAMoodDM>();

	/// <summary>
	/// Gem store offers with active set, in gemStoreOffersDM order. PostProcess clears and refills
	/// it, so the list object stays the same across runs.
	/// </summary>
	public static List<GemStoreOfferDM> activeGemStoreOffers = new List<GemStoreOfferDM>();

	/// <summary>
	/// Daily bonus sets wrapped as proxies and sorted by startDateTs. PostProcessDailyLogin assigns
	/// a new list each run instead of clearing this one, so a reference taken earlier keeps the old
	/// contents.
	/// </summary>
	public static List<DailyLoginManager.DailyBonusSetProxyDM> dailyBonusInfoList = new List<DailyLoginManager.DailyBonusSetProxyDM>();

	/// <summary>
	/// Maps a treasure id to the hero characterId that holds it. When two heroes share a treasure
	/// id, the one enumerated first keeps the mapping and the later one is only logged.
	/// </summary>
	public static Dictionary<string, string> heroTreasuresAssignmentMap = new Dictionary<string, string>();

	/// <summary>
	/// Maps a character id to the lootId of a HERO loot that grants that character. On a repeated
	/// character, the first loot enumerated wins and later ones are logged.
	/// </summary>
	public static Dictionary<string, string> wholeHeroAssignmentMap = new Dictionary<string, string>();

	/// <summary>
	/// Evolve amount per character rarity, copied from evolveRequirementsDM. A rarity listed twice
	/// makes Dictionary.Add throw and stops PostProcess at that point.
	/// </summary>
	public static Dictionary<CharacterRarity, int> rarityRequirements = new Dictionary<CharacterRarity, int>();

	/// <summary>
	/// Maps an unlock stage data id to a chapterId. Chapters with a null or empty unlock id all
	/// share the empty-string key, so only one such chapter can exist before Add throws.
	/// </summary>
	public static Dictionary<string, string> chaptersStageRequirements = new Dictionary<string, string>();

	public static Dictionary<string, List<string>> towerOnArenaWeeklyRewards = new Dictionary<string, List<string>>();

	/// <summary>
	/// Reward id mapped to StageRewardData, built from both pvpRewardsDM and pveRewardsDM. The two
	/// sources share one key space, so an id present in both throws during PostProcess.
	/// </summary>
	public static Dictionary<string, StageRewardData> stageRewardsMap = new Dictionary<string, StageRewardData>();

	/// <summary>
	/// IAHandicapDM entries keyed by their id parsed as int. An id that is not a valid integer
	/// makes int.Parse throw FormatException.
	/// </summary>
	public static Dictionary<int, IAHandicapDM> iaHandicaps = new Dictionary<int, IAHandicapDM>();

	/// <summary>
	/// Store offers that had not expired when PostProcessStoreOffers last ran, under the same keys
	/// as storeOffersDM. It is cleared first on every run.
	/// </summary>
	public static Dictionary<string, StoreOfferDM> validStoreOffers = new Dictionary<string, StoreOfferDM>();

	/// <summary>
	/// Leaves every table null, which is the state Read starts from. Either Read or the long
	/// constructor must fill the tables before PostProcess or Write.
	/// </summary>
	public ClientDataModel()
	{
	}

	/// <summary>
	/// Stores each argument in the field of the same name. Only references are assigned, so later
	/// changes to the passed dictionaries show through this model. The static indexes and
	/// towerAccumulativeXP stay untouched until PostProcess.
	/// </summary>
	public ClientDataModel(DataModelInfo infoDM, Dictionary<string, AreaDM> areasDM, EntityGeneralInfoDM entityInfoDM, Dictionary<string, CharacterDM> heroesDM, Dictionary<string, CharacterDM> monstersDM, Dictionary<string, StageDM> stagesDM, Dictionary<string, WaveDM> wavesDM, Dictionary<string, EnemyFlowDM> enemyFlowsDM, Dictionary<string, VfxDM> vfxDM, Dictionary<string, ResourceCapDM> resourceCapDM, Dictionary<string, TacticsDM> tacticsDM, Dictionary<string, TowerDM> heroTowersDM, Dictionary<string, TowerDM> monsterTowersDM, Dictionary<string, SkillDM> skillsDM, Dictionary<string, PowerDM> powersDM, Dictionary<string, LevelDM> levelsDM, Dictionary<string, TreasureDM> treasuresDM, Dictionary<string, SeasonDM> seasonsDM, Dictionary<string, LootDM> lootsDM, Dictionary<string, RewardDM> rewardsDM, Dictionary<string, CurrencyDM> currenciesDM, Dictionary<string, TreasureDM> heroTreasuresDM, Dictionary<string, NormalStoreDM> normalStoreDM, Dictionary<string, GachaBoxDM> gachaBoxesDM, Dictionary<string, GachaBoxContentDM> gachaRewardsDM, Dictionary<string, IAMoodDM> moodsDM, StoreConfigDM storeConfigDM, Dictionary<string, ArenaStoreItemDM> arenaStoreItemsDM, PlayerLevelConfigDM playerLevelConfigDM, PlayerLevelExpRequirementDM[] playerLevelExpRequirementDM, Dictionary<string, PvpRewardDM> pvpRewardsDM, Dictionary<string, BotPlayerDM> botPlayersDM, ArenaLeaguesDM[] arenaLeaguesDM, CoinStoreOfferDM[] coinStoreOffersDM, Dictionary<string, TutorialEventDM> tutorialEventsDM, Dictionary<string, ArenaRewardDM> arenaRewardsDM, Dictionary<string, ArenaWeeklyRewardDM> arenaWeeklyRewardsDM, Dictionary<string, SeasonWeekDM> seasonWeeksDM, Dictionary<string, GachaBoxContentDM> premiumGachaRewardsDM, Dictionary<string, RetentionMessageDM> retentionMessageDM, TicketStoreOfferDM[] ticketStoreOffersDM, GemStoreOfferDM[] gemStoreOffersDM, Dictionary<string, RankUpDM> rankUpsDM, Dictionary<string, RankUpDataDM> rankUpDataDM, Dictionary<string, HeroGrowthDM> heroesGrowthDM, Dictionary<string, EvolveRequirementsDM> evolveRequirementsDM, Dictionary<string, IAHandicapDM> iAHandicapDM, Dictionary<string, LootHeroesDM> lootHeroesDM, HeartStoreOfferDM[] heartStoreOffersDM, Dictionary<string, PromoNotificationDM> promoNotificationsDM, AudioConfigDM audioConfigDM, GeneralConfigDM generalConfigDM, Dictionary<int, AssetBundleDM> assetBundlesDM, Dictionary<string, WorldDM> worldsDM, Dictionary<string, HeroPowerRarityDM> heroPowerRaritiesDM, HeroPowerRankUpDM[] heroPowerRankUpsDM, Dictionary<string, SoundAssetDM> soundAssetsDM, Dictionary<string, SfxCharactersDM> sfxCharactersDM, Dictionary<string, SfxTowerDM> sfxTowerDM, Dictionary<string, LocalizationDM> localizationsDM, ArenaPointsBonus[] arenaPointsBonuses, Dictionary<string, PveChapterDM> pveChaptersDM, Dictionary<string, PveRewardSetDM> pveRewardSetsDM, Dictionary<string, TerrainDM> terrainsDM, Dictionary<string, PveStageDM> pveStagesDM, Dictionary<string, PveStageDataDM> pveStageDataDM, Dictionary<string, PveRewardDM> pveRewardsDM, Dictionary<string, DialogSetDM> dialogSetDM, Dictionary<string, DialogDM> dialogDM, PveConfigDM pveConfigDM, PlayerTaskConfigDM playerTaskConfigDM, Dictionary<string, PlayerTaskCategoryDM> playerTaskCategoriesDM, Dictionary<string, PlayerTaskDM> playerTasksDM, Dictionary<string, LocalizationDM> characterDescLocalizationsDM, Dictionary<string, LocalizationDM> towersLocalizationsDM, Dictionary<string, LocalizationDM> catchphrasesLocalizationsDM, Dictionary<string, LocalizationDM> tutorialLocalizationsDM, Dictionary<string, LocalizationDM> treasuresLocalizationsDM, Dictionary<string, LocalizationDM> dialogsLocalizationsDM, Dictionary<string, LocalizationDM> stageNamesLocalizationsDM, Dictionary<string, DailyRewardDM> dailyRewardsDM, Dictionary<string, DailyBonusSetDM> dailyBonusSetsDM, Dictionary<string, ConsecutiveLoginBonusDM> consecutiveLoginBonusDM, DailyBonusConfigDM dailyBonusConfigDM, Dictionary<string, SkillEffectDM> skillEffectsDM, Dictionary<string, SkillAssetDM> skillAssetsDM, Dictionary<string, StepContentDM> stepContentsDM, Dictionary<string, SequenceContentDM> sequenceContentsDM, Dictionary<string, GachaContentDM> gachaContentsDM, Dictionary<string, StoreCategoryDM> storeCategoriesDM, Dictionary<string, StoreOfferDM> storeOffersDM, Dictionary<string, GlobalVfxDM> globalVfxsDM, Dictionary<string, GlobalVfxEffectDM> globalVfxEffectsDM, Dictionary<string, PowerSetDM> powerSetsDM, Dictionary<string, SkillScopeDM> skillScopesDM, Dictionary<string, SkillBehaviourDM> skillBehavioursDM, Dictionary<string, SkillTriggerDM> skillTriggersDM, Dictionary<string, SkillSetDM> skillSetsDM, Dictionary<string, TowerGrowthSetDM> towerGrowthSetsDM, TowerLevelDM[] towerLevelsDM, Dictionary<string, TowerUpgradeDataDM> towerUpgradeDataDM, Dictionary<string, TowerUpgradeSetDM> towerUpgradeSetsDM, Dictionary<string, XPItemDM> xPItemsDM, Dictionary<string, FriendLootRewardDM> friendLootRewardsDM)
		: this()
	{
		this.infoDM = infoDM;
		this.areasDM = areasDM;
		this.entityInfoDM = entityInfoDM;
		this.heroesDM = heroesDM;
		this.monstersDM = monstersDM;
		this.stagesDM = stagesDM;
		this.wavesDM = wavesDM;
		this.enemyFlowsDM = enemyFlowsDM;
		this.vfxDM = vfxDM;
		this.resourceCapDM = resourceCapDM;
		this.tacticsDM = tacticsDM;
		this.heroTowersDM = heroTowersDM;
		this.monsterTowersDM = monsterTowersDM;
		this.skillsDM = skillsDM;
		this.powersDM = powersDM;
		this.levelsDM = levelsDM;
		this.treasuresDM = treasuresDM;
		this.seasonsDM = seasonsDM;
		this.lootsDM = lootsDM;
		this.rewardsDM = rewardsDM;
		this.currenciesDM = currenciesDM;
		this.heroTreasuresDM = heroTreasuresDM;
		this.normalStoreDM = normalStoreDM;
		this.gachaBoxesDM = gachaBoxesDM;
		this.gachaRewardsDM = gachaRewardsDM;
		this.moodsDM = moodsDM;
		this.storeConfigDM = storeConfigDM;
		this.arenaStoreItemsDM = arenaStoreItemsDM;
		this.playerLevelConfigDM = playerLevelConfigDM;
		this.playerLevelExpRequirementDM = playerLevelExpRequirementDM;
		this.pvpRewardsDM = pvpRewardsDM;
		this.botPlayersDM = botPlayersDM;
		this.arenaLeaguesDM = arenaLeaguesDM;
		this.coinStoreOffersDM = coinStoreOffersDM;
		this.tutorialEventsDM = tutorialEventsDM;
		this.arenaRewardsDM = arenaRewardsDM;
		this.arenaWeeklyRewardsDM = arenaWeeklyRewardsDM;
		this.seasonWeeksDM = seasonWeeksDM;
		this.premiumGachaRewardsDM = premiumGachaRewardsDM;
		this.retentionMessageDM = retentionMessageDM;
		this.ticketStoreOffersDM = ticketStoreOffersDM;
		this.gemStoreOffersDM = gemStoreOffersDM;
		this.rankUpsDM = rankUpsDM;
		this.rankUpDataDM = rankUpDataDM;
		this.heroesGrowthDM = heroesGrowthDM;
		this.evolveRequirementsDM = evolveRequirementsDM;
		this.iAHandicapDM = iAHandicapDM;
		this.lootHeroesDM = lootHeroesDM;
		this.heartStoreOffersDM = heartStoreOffersDM;
		this.promoNotificationsDM = promoNotificationsDM;
		this.audioConfigDM = audioConfigDM;
		this.generalConfigDM = generalConfigDM;
		this.assetBundlesDM = assetBundlesDM;
		this.worldsDM = worldsDM;
		this.heroPowerRaritiesDM = heroPowerRaritiesDM;
		this.heroPowerRankUpsDM = heroPowerRankUpsDM;
		this.soundAssetsDM = soundAssetsDM;
		this.sfxCharactersDM = sfxCharactersDM;
		this.sfxTowerDM = sfxTowerDM;
		this.localizationsDM = localizationsDM;
		this.arenaPointsBonuses = arenaPointsBonuses;
		this.pveChaptersDM = pveChaptersDM;
		this.pveRewardSetsDM = pveRewardSetsDM;
		this.terrainsDM = terrainsDM;
		this.pveStagesDM = pveStagesDM;
		this.pveStageDataDM = pveStageDataDM;
		this.pveRewardsDM = pveRewardsDM;
		this.dialogSetDM = dialogSetDM;
		this.dialogDM = dialogDM;
		this.pveConfigDM = pveConfigDM;
		this.playerTaskConfigDM = playerTaskConfigDM;
		this.playerTaskCategoriesDM = playerTaskCategoriesDM;
		this.playerTasksDM = playerTasksDM;
		this.characterDescLocalizationsDM = characterDescLocalizationsDM;
		this.towersLocalizationsDM = towersLocalizationsDM;
		this.catchphrasesLocalizationsDM = catchphrasesLocalizationsDM;
		this.tutorialLocalizationsDM = tutorialLocalizationsDM;
		this.treasuresLocalizationsDM = treasuresLocalizationsDM;
		this.dialogsLocalizationsDM = dialogsLocalizationsDM;
		this.stageNamesLocalizationsDM = stageNamesLocalizationsDM;
		this.dailyRewardsDM = dailyRewardsDM;
		this.dailyBonusSetsDM = dailyBonusSetsDM;
		this.consecutiveLoginBonusDM = consecutiveLoginBonusDM;
		this.dailyBonusConfigDM = dailyBonusConfigDM;
		this.skillEffectsDM = skillEffectsDM;
		this.skillAssetsDM = skillAssetsDM;
		this.stepContentsDM = stepContentsDM;
		this.sequenceContentsDM = sequenceContentsDM;
		this.gachaContentsDM = gachaContentsDM;
		this.storeCategoriesDM = storeCategoriesDM;
		this.storeOffersDM = storeOffersDM;
		this.globalVfxsDM = globalVfxsDM;
		this.globalVfxEffectsDM = globalVfxEffectsDM;
		this.powerSetsDM = powerSetsDM;
		this.skillScopesDM = skillScopesDM;
		this.skillBehavioursDM = skillBehavioursDM;
		this.skillTriggersDM = skillTriggersDM;
		this.skillSetsDM = skillSetsDM;
		this.towerGrowthSetsDM = towerGrowthSetsDM;
		this.towerLevelsDM = towerLevelsDM;
		this.towerUpgradeDataDM = towerUpgradeDataDM;
		this.towerUpgradeSetsDM = towerUpgradeSetsDM;
		this.xPItemsDM = xPItemsDM;
		this.friendLootRewardsDM = friendLootRewardsDM;
	}

	/// <summary>
	/// Only swaps the static reference. It does not run PostProcess, so the static indexes still
	/// reflect whichever model was post-processed last.
	/// </summary>
	public static void SetCurrent(ClientDataModel dataModel)
	{
		ClientDataModel.current = dataModel;
	}

	/// <summary>
	/// Derives the runtime indexes and cross-links from the loaded tables, then refreshes
	/// localizations and the loaded user profile. Most steps clear or replace their static target
	/// before filling it, so a second call rebuilds instead of appending; currentWeekDM is the
	/// exception. A duplicate key, a missing stage id or a non-numeric handicap id throws and
	/// leaves the later steps undone.
	/// </summary>
	public void PostProcess()
	{
		// Paired with the closing log at the end of the method. If any step throws, the closing
		// line is not written.
		Log.Info("Datamodel.PostProcess +");
		// The debug flag is read once per call. Turning it off later does not restore the
		// cooldowns, because the edit lands on the loaded SkillDM objects until the data is read
		// again.
		if (DebugSceneController.fastSkillCooldowns)
		{
			this.SetCooldownForAllSkillsTo1();
		}
		// Rebuilt as a new dictionary so that levels dropped from the data do not linger from an
		// earlier run.
		ClientDataModel.indexedExpByLevel = new Dictionary<int, PlayerXPBounds>();
		// Each entry's bounds run from its own expRequired to the next entry's. For example,
		// levels 1, 2 and 3 needing 0, 100 and 250 XP give {0,100}, {100,250} and {250,250}. An
		// empty array yields an empty index.
		for (int i = 0; i < this.playerLevelExpRequirementDM.Length; i++)
		{
			PlayerXPBounds playerXPBounds = new PlayerXPBounds();
			playerXPBounds.currentXp = this.playerLevelExpRequirementDM[i].expRequired;
			// The last level has no successor, so its upper bound equals its lower bound. Readers
			// can see a zero-width range there instead of an index error.
			playerXPBounds.nextLevelXp = ((i != this.playerLevelExpRequirementDM.Length - 1) ? this.playerLevelExpRequirementDM[i + 1].expRequired : this.playerLevelExpRequirementDM[i].expRequired);
			// The bounds object exposes rateUsScreenRequired under the name showRankUpScreen, so
			// readers of indexedExpByLevel see only that name.
			playerXPBounds.showRankUpScreen = this.playerLevelExpRequirementDM[i].rateUsScreenRequired;
			playerXPBounds.heroLevelCap = this.playerLevelExpRequirementDM[i].heroLevelCap;
			// The key is the entry's level field, not its array index. A level that appears twice
			// makes Add throw.
			ClientDataModel.indexedExpByLevel.Add(this.playerLevelExpRequirementDM[i].level, playerXPBounds);
		}
		// Tower linking runs before the other steps and relies only on the tower tables and
		// towerLevelsDM.
		this.PostProcessTowers();
		ClientDataModel.heroTreasuresAssignmentMap.Clear();
		// Enumeration order of heroesDM decides which hero keeps a repeated treasure id. A null
		// treasure id makes ContainsKey throw ArgumentNullException.
		foreach (CharacterDM characterDM in this.heroesDM.Values)
		{
			if (ClientDataModel.heroTreasuresAssignmentMap.ContainsKey(characterDM.character_treasureId))
			{
				Log.Warning("Hero trasure id " + characterDM.character_treasureId + " is repeated in HeroDefs! Hero " + characterDM.characterId);
			}
			else
			{
				ClientDataModel.heroTreasuresAssignmentMap.Add(characterDM.character_treasureId, characterDM.characterId);
			}
		}
		ClientDataModel.wholeHeroAssignmentMap.Clear();
		// Only HERO loots with a matching lootHeroesDM entry, found by lootId, are mapped. HERO
		// loots without one are skipped without a message.
		foreach (LootDM lootDM in this.lootsDM.Values)
		{
			if (lootDM.lootType == LootType.HERO)
			{
				LootHeroesDM lootHeroesDM;
				if (this.lootHeroesDM.TryGetValue(lootDM.lootId, out lootHeroesDM))
				{
					if (ClientDataModel.wholeHeroAssignmentMap.ContainsKey(lootHeroesDM.characterId))
					{
						Log.Warning("Hero id " + lootHeroesDM.characterId + " is repeated in wholeHeroAssignmentMap! WholeHero lootTypeHero.id  " + lootDM.id + " lootTypeHero.lootId :" + lootDM.lootId);
					}
					else
					{
						ClientDataModel.wholeHeroAssignmentMap.Add(lootHeroesDM.characterId, lootDM.lootId);
					}
				}
			}
		}
		// Builds a chain over each chapter's stage list in list order. For ids [a, b, c], a gets a
		// null previous stage, b gets a and c gets b, and all three point back to the chapter.
		foreach (PveChapterDM pveChapterDM in this.pveChaptersDM.Values)
		{
			for (int i = 0; i < pveChapterDM.pveStageDataIds.Length; i++)
			{
				// The indexer throws KeyNotFoundException when a chapter names a stage data id
				// that is missing from pveStageDataDM.
				PveStageDataDM pveStageDataDM = this.pveStageDataDM[pveChapterDM.pveStageDataIds[i]];
				// A stage listed in two chapters ends up with whichever chapter was enumerated
				// last.
				pveStageDataDM.previousStageDM = ((i <= 0) ? null : this.pveStageDataDM[pveChapterDM.pveStageDataIds[i - 1]]);
				pveStageDataDM.pveChapterDM = pveChapterDM;
			}
		}
		// The store offers step comes before the season sort. The sort has to finish before the
		// week scan below reads sortedSeasonWeeks.
		this.PostProcessStoreOffers();
		this.PostProcessSortSeasonWeeks();
		// Skills, skill effects, global effects, powers and skill sets each receive this model
		// through UpdateFromDM, in this fixed order, after the tower links and stage links above
		// are in place.
		this.PostProcessSkills();
		this.PostProcessSkillEffects();
		this.PostProcessGlobalVfxsDM();
		this.PostProcessPowersDM();
		this.PostProcessSkillSetsDM();
		if (ClientDataModel.sortedSeasonWeeks == null)
		{
			Log.Warning("Sanity Check: SortedSeasonWeeks is null !!");
		}
		else
		{
			// sortedSeasonWeeks is in ascending start order, so the loop keeps moving
			// currentWeekDM forward and stops at the first week that starts in the future. With
			// starts of 100, 200 and 300 and ServerTs 250, it picks the week starting at 200 and
			// breaks on 300.
			for (int i = 0; i < ClientDataModel.sortedSeasonWeeks.Count; i++)
			{
				// Each start date string is converted to a millisecond timestamp so it can be
				// compared against the server clock.
				long weekStartTs = TimeUtility.StringToMillisecondsTs(ClientDataModel.sortedSeasonWeeks[i].startDate);
				if (weekStartTs <= TimeUtility.ServerTs)
				{
					ClientDataModel.currentWeekDM = ClientDataModel.sortedSeasonWeeks[i];
				}
				else
				{
					if (weekStartTs > TimeUtility.ServerTs)
					{
						break;
					}
				}
			}
		}
		// Cleared first so a rerun does not hit duplicate keys from the previous run.
		ClientDataModel.rarityRequirements.Clear();
		foreach (EvolveRequirementsDM evolveRequirementsDM in this.evolveRequirementsDM.Values)
		{
			ClientDataModel.rarityRequirements.Add(evolveRequirementsDM.characterRarity, evolveRequirementsDM.amount);
		}
		// The active flag is the only filter applied, and array order is preserved.
		ClientDataModel.activeGemStoreOffers.Clear();
		foreach (GemStoreOfferDM gemStoreOfferDM in this.gemStoreOffersDM)
		{
			if (gemStoreOfferDM.active)
			{
				ClientDataModel.activeGemStoreOffers.Add(gemStoreOfferDM);
			}
		}
		ClientDataModel.chaptersStageRequirements.Clear();
		foreach (PveChapterDM pveChapterDM in this.pveChaptersDM.Values)
		{
			string unlockStageId = pveChapterDM.unlock_pveStageDataId;
			// A null unlock id and an empty one both end up under the empty-string key, so the map
			// never receives a null key.
			ClientDataModel.chaptersStageRequirements.Add((!string.IsNullOrEmpty(unlockStageId)) ? unlockStageId : string.Empty, pveChapterDM.chapterId);
		}
		// PvP rewards go in first, then PvE rewards. Because Add throws on the first PvE id that
		// repeats a PvP id, the PvE entries after it are not added.
		ClientDataModel.stageRewardsMap.Clear();
		foreach (PvpRewardDM pvpRewardDM in this.pvpRewardsDM.Values)
		{
			// The key is the reward's own id field; the dictionary key of pvpRewardsDM is not used
			// here.
			ClientDataModel.stageRewardsMap.Add(pvpRewardDM.id, new StageRewardData(pvpRewardDM.id, pvpRewardDM.lootId, pvpRewardDM.amount, pvpRewardDM.chance, pvpRewardDM.lootRarity));
		}
		foreach (PveRewardDM pveRewardDM in this.pveRewardsDM.Values)
		{
			ClientDataModel.stageRewardsMap.Add(pveRewardDM.pveRewardId, new StageRewardData(pveRewardDM.pveRewardId, pveRewardDM.lootId, pveRewardDM.amount, pveRewardDM.chance, pveRewardDM.lootRarity));
		}
		ClientDataModel.iaHandicaps.Clear();
		foreach (IAHandicapDM iahandicapDM in this.iAHandicapDM.Values)
		{
			// The dictionary key of iAHandicapDM is ignored. Each entry's id is parsed, so "3"
			// becomes key 3, while a non-numeric id throws.
			ClientDataModel.iaHandicaps.Add(int.Parse(iahandicapDM.id), iahandicapDM);
		}
		// The daily login list is rebuilt near the end, after all static indexes above are in
		// place.
		this.PostProcessDailyLogin();
		// Localizations are created from this model, not from current, so they follow whichever
		// model was passed through PostProcess.
		Singleton<AppLocalization>.instance.CreateLocalizations(this);
		// A profile is re-derived only if one is already loaded. When none is loaded yet, nothing
		// here does it later.
		UserProfile userProfile = Singleton<UserProfileManager>.instance.userProfile;
		if (userProfile != null)
		{
			userProfile.PostRead();
		}
		Log.Debug("Datamodel.PostProcess -");
	}

	/// <summary>
	/// Lets each SkillDM finish itself against the whole model. A null or empty skill table is a
	/// no-op.
	/// </summary>
	private void PostProcessSkills()
	{
		if (this.skillsDM == null || this.skillsDM.Count == 0)
		{
			return;
		}
		// Runs after the debug cooldown override, so each skill sees the edited cooldown.
		foreach (SkillDM skillDM in this.skillsDM.Values)
		{
			skillDM.UpdateFromDM(this);
		}
	}

	/// <summary>
	/// Same pattern as the skill step, but without a null or empty guard. A null skillEffectsDM
	/// throws NullReferenceException from the foreach.
	/// </summary>
	private void PostProcessSkillEffects()
	{
		foreach (SkillEffectDM skillEffectDM in this.skillEffectsDM.Values)
		{
			skillEffectDM.UpdateFromDM(this);
		}
	}

	/// <summary>
	/// Hands the model to each global effect. A null or empty table is a no-op.
	/// </summary>
	private void PostProcessGlobalVfxsDM()
	{
		if (this.globalVfxsDM == null || this.globalVfxsDM.Count == 0)
		{
			return;
		}
		foreach (GlobalVfxDM globalVfxDM in this.globalVfxsDM.Values)
		{
			globalVfxDM.UpdateFromDM(this);
		}
	}

	/// <summary>
	/// Hands the model to each power. A null or empty table is a no-op.
	/// </summary>
	private void PostProcessPowersDM()
	{
		if (this.powersDM == null || this.powersDM.Count == 0)
		{
			return;
		}
		foreach (PowerDM powerDM in this.powersDM.Values)
		{
			powerDM.UpdateFromDM(this);
		}
	}

	/// <summary>
	/// Hands the model to each skill set. A null or empty table is a no-op.
	/// </summary>
	private void PostProcessSkillSetsDM()
	{
		if (this.skillSetsDM == null || this.skillSetsDM.Count == 0)
		{
			return;
		}
		foreach (SkillSetDM skillSetDM in this.skillSetsDM.Values)
		{
			skillSetDM.UpdateFromDM(this);
		}
	}

	/// <summary>
	/// Converts each offer's date strings into millisecond timestamps stored on the offer, then
	/// indexes the offers that have not expired.
	/// </summary>
	private void PostProcessStoreOffers()
	{
		// Cleared before the null check, so a model without offers leaves validStoreOffers empty
		// instead of holding another model's offers.
		ClientDataModel.validStoreOffers.Clear();
		if (this.storeOffersDM == null)
		{
			Log.Warning("this.storeOffersDM is null!");
			return;
		}
		foreach (KeyValuePair<string, StoreOfferDM> keyValuePair in this.storeOffersDM)
		{
			// Both timestamps are written onto the shared StoreOfferDM objects, so every holder of
			// these offers sees the converted values.
			keyValuePair.Value.startTimeTs = TimeUtility.StringToMillisecondsTs(keyValuePair.Value.startDate);
			keyValuePair.Value.endTimeTs = TimeUtility.StringToMillisecondsTs(keyValuePair.Value.endDate);
			// HasExpired is evaluated only after both timestamps have been assigned.
			if (!keyValuePair.Value.HasExpired)
			{
				ClientDataModel.validStoreOffers.Add(keyValuePair.Key, keyValuePair.Value);
			}
		}
	}

	/// <summary>
	/// Copies the week values and sorts them by parsed startDate, earliest first.
	/// </summary>
	private void PostProcessSortSeasonWeeks()
	{
		ClientDataModel.sortedSeasonWeeks = new List<SeasonWeekDM>(this.seasonWeeksDM.Values);
		// The comparison never returns 0. Weeks with equal start dates therefore have no defined
		// relative order, and each comparison parses both date strings again.
		ClientDataModel.sortedSeasonWeeks.Sort(delegate(SeasonWeekDM x, SeasonWeekDM y)
		{
			if (TimeUtility.StringToMillisecondsTs(x.startDate) < TimeUtility.StringToMillisecondsTs(y.startDate))
			{
				return -1;
			}
			return 1;
		});
	}

	/// <summary>
	/// Wraps every daily bonus set and sorts the wrappers by startDateTs, earliest first.
	/// </summary>
	private void PostProcessDailyLogin()
	{
		// A new list replaces the old one instead of clearing it, so readers holding the previous
		// list are unaffected.
		ClientDataModel.dailyBonusInfoList = new List<DailyLoginManager.DailyBonusSetProxyDM>();
		foreach (KeyValuePair<string, DailyBonusSetDM> keyValuePair in this.dailyBonusSetsDM)
		{
			ClientDataModel.dailyBonusInfoList.Add(new DailyLoginManager.DailyBonusSetProxyDM(keyValuePair.Value));
		}
		// A three-way comparison on startDateTs. For starts of 300, 100 and 200 the result is 100,
		// 200, 300, and equal starts compare as 0.
		ClientDataModel.dailyBonusInfoList.Sort(delegate(DailyLoginManager.DailyBonusSetProxyDM a, DailyLoginManager.DailyBonusSetProxyDM b)
		{
			if (a.startDateTs == b.startDateTs)
			{
				return 0;
			}
			if (a.startDateTs > b.startDateTs)
			{
				return 1;
			}
			return -1;
		});
	}

	/// <summary>
	/// Attaches upgrade sets to hero and monster towers, then rebuilds towerAccumulativeXP from
	/// towerLevelsDM.
	/// </summary>
	private void PostProcessTowers()
	{
		foreach (TowerDM towerDM in this.heroTowersDM.Values)
		{
			// Looks up the set by the tower's towerUpgradeSetId in towerUpgradeSetsDM; this
			// single-argument TryGetValue returns the value directly.
			towerDM.upgradeSet = this.towerUpgradeSetsDM.TryGetValue(towerDM.towerUpgradeSetId);
		}
		foreach (TowerDM towerDM in this.monsterTowersDM.Values)
		{
			towerDM.upgradeSet = this.towerUpgradeSetsDM.TryGetValue(towerDM.towerUpgradeSetId);
		}
		// A new list on every run, with one element per towerLevelsDM entry. For expNeeded values
		// 0, 50 and 120 the list is [0, 50, 120] exactly as stored.
		this.towerAccumulativeXP = new List<int>();
		for (int i = 0; i < this.towerLevelsDM.Length; i++)
		{
			this.towerAccumulativeXP.Add(this.towerLevelsDM[i].expNeeded);
		}
	}

	/// <summary>
	/// Debug aid that sets cooldown to 1f on every skill whose trigger, found through
	/// skillTriggerId, has type MANUAL. Skills with other trigger types keep their data cooldown.
	/// </summary>
	private void SetCooldownForAllSkillsTo1()
	{
		foreach (SkillDM skillDM in this.skillsDM.Values)
		{
			SkillTriggerDM skillTriggerDM = this.skillTriggersDM.TryGetValue(skillDM.skillTriggerId);
			if (skillTriggerDM.skillTriggerType == SkillTriggerType.MANUAL)
			{
				skillDM.cooldown = 1f;
			}
		}
	}

	/// <summary>
	/// Fills the fields from one Thrift struct. Each known id is accepted only with its expected
	/// wire type; any other type is skipped and the field keeps its previous value. Ids absent from
	/// the input also keep their previous values, which are null on a new instance. A map or list
	/// field is replaced by a fresh collection each time it is read.
	/// </summary>
	public void Read(TProtocol iprot)
	{
		iprot.ReadStructBegin();
		// The only exit is a Stop field header. A protocol exception partway through leaves the
		// fields read so far assigned and the rest untouched.
		for (;;)
		{
			TField tfield = iprot.ReadFieldBegin();
			if (tfield.Type == TType.Stop)
			{
				break;
			}
			switch (tfield.ID)
			{
			// Struct fields get a new instance before reading, so a repeated id replaces the
			// earlier object instead of merging into it.
			case 1:
				if (tfield.Type == TType.Struct)
				{
					this.infoDM = new DataModelInfo();
					this.infoDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// First of the map cases. The header gives the entry count, then each entry is a
			// string key followed by a struct. The indexer assignment means a repeated key keeps
			// the last value.
			case 10:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.areasDM = new Dictionary<string, AreaDM>();
					// The count comes from the map header. A count of 0 yields an empty dictionary
					// that is not null.
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						AreaDM value = new AreaDM();
						value.Read(iprot);
						this.areasDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 11:
				if (tfield.Type == TType.Struct)
				{
					this.entityInfoDM = new EntityGeneralInfoDM();
					this.entityInfoDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 12:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.heroesDM = new Dictionary<string, CharacterDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						CharacterDM value = new CharacterDM();
						value.Read(iprot);
						this.heroesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 13:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.monstersDM = new Dictionary<string, CharacterDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						CharacterDM value = new CharacterDM();
						value.Read(iprot);
						this.monstersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 14:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.stagesDM = new Dictionary<string, StageDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						StageDM value = new StageDM();
						value.Read(iprot);
						this.stagesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 15:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.wavesDM = new Dictionary<string, WaveDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						WaveDM value = new WaveDM();
						value.Read(iprot);
						this.wavesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 16:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.enemyFlowsDM = new Dictionary<string, EnemyFlowDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						EnemyFlowDM value = new EnemyFlowDM();
						value.Read(iprot);
						this.enemyFlowsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 17:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.vfxDM = new Dictionary<string, VfxDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						VfxDM value = new VfxDM();
						value.Read(iprot);
						this.vfxDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 18:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.resourceCapDM = new Dictionary<string, ResourceCapDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						ResourceCapDM value = new ResourceCapDM();
						value.Read(iprot);
						this.resourceCapDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 19:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.tacticsDM = new Dictionary<string, TacticsDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TacticsDM value = new TacticsDM();
						value.Read(iprot);
						this.tacticsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 20:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.heroTowersDM = new Dictionary<string, TowerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TowerDM value = new TowerDM();
						value.Read(iprot);
						this.heroTowersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 21:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.monsterTowersDM = new Dictionary<string, TowerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TowerDM value = new TowerDM();
						value.Read(iprot);
						this.monsterTowersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 22:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillsDM = new Dictionary<string, SkillDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillDM value = new SkillDM();
						value.Read(iprot);
						this.skillsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 23:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.powersDM = new Dictionary<string, PowerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PowerDM value = new PowerDM();
						value.Read(iprot);
						this.powersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 24:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.levelsDM = new Dictionary<string, LevelDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LevelDM value = new LevelDM();
						value.Read(iprot);
						this.levelsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 25:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.treasuresDM = new Dictionary<string, TreasureDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TreasureDM value = new TreasureDM();
						value.Read(iprot);
						this.treasuresDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 26:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.seasonsDM = new Dictionary<string, SeasonDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SeasonDM value = new SeasonDM();
						value.Read(iprot);
						this.seasonsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Ids 27, 32, 33, 43 and 61 have no case of their own and fall through to the default
			// skip.
			case 28:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.lootsDM = new Dictionary<string, LootDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LootDM value = new LootDM();
						value.Read(iprot);
						this.lootsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 29:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.rewardsDM = new Dictionary<string, RewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						RewardDM value = new RewardDM();
						value.Read(iprot);
						this.rewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 30:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.currenciesDM = new Dictionary<string, CurrencyDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						CurrencyDM value = new CurrencyDM();
						value.Read(iprot);
						this.currenciesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 31:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.heroTreasuresDM = new Dictionary<string, TreasureDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TreasureDM value = new TreasureDM();
						value.Read(iprot);
						this.heroTreasuresDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 34:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.normalStoreDM = new Dictionary<string, NormalStoreDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						NormalStoreDM value = new NormalStoreDM();
						value.Read(iprot);
						this.normalStoreDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 35:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.gachaBoxesDM = new Dictionary<string, GachaBoxDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GachaBoxDM value = new GachaBoxDM();
						value.Read(iprot);
						this.gachaBoxesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 36:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.gachaRewardsDM = new Dictionary<string, GachaBoxContentDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GachaBoxContentDM value = new GachaBoxContentDM();
						value.Read(iprot);
						this.gachaRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 37:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.moodsDM = new Dictionary<string, IAMoodDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						IAMoodDM value = new IAMoodDM();
						value.Read(iprot);
						this.moodsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 38:
				if (tfield.Type == TType.Struct)
				{
					this.storeConfigDM = new StoreConfigDM();
					this.storeConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 39:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.arenaStoreItemsDM = new Dictionary<string, ArenaStoreItemDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						ArenaStoreItemDM value = new ArenaStoreItemDM();
						value.Read(iprot);
						this.arenaStoreItemsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 40:
				if (tfield.Type == TType.Struct)
				{
					this.playerLevelConfigDM = new PlayerLevelConfigDM();
					this.playerLevelConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// First of the list cases. The array is sized from the list header and filled in wire
			// order, which PostProcess relies on when it pairs each level with the next.
			case 41:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.playerLevelExpRequirementDM = new PlayerLevelExpRequirementDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.playerLevelExpRequirementDM[i] = new PlayerLevelExpRequirementDM();
						this.playerLevelExpRequirementDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 42:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pvpRewardsDM = new Dictionary<string, PvpRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PvpRewardDM value = new PvpRewardDM();
						value.Read(iprot);
						this.pvpRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 44:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.botPlayersDM = new Dictionary<string, BotPlayerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						BotPlayerDM value = new BotPlayerDM();
						value.Read(iprot);
						this.botPlayersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 45:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.arenaLeaguesDM = new ArenaLeaguesDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.arenaLeaguesDM[i] = new ArenaLeaguesDM();
						this.arenaLeaguesDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 46:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.coinStoreOffersDM = new CoinStoreOfferDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.coinStoreOffersDM[i] = new CoinStoreOfferDM();
						this.coinStoreOffersDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 47:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.tutorialEventsDM = new Dictionary<string, TutorialEventDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TutorialEventDM value = new TutorialEventDM();
						value.Read(iprot);
						this.tutorialEventsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 48:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.arenaRewardsDM = new Dictionary<string, ArenaRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						ArenaRewardDM value = new ArenaRewardDM();
						value.Read(iprot);
						this.arenaRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 49:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.arenaWeeklyRewardsDM = new Dictionary<string, ArenaWeeklyRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						ArenaWeeklyRewardDM value = new ArenaWeeklyRewardDM();
						value.Read(iprot);
						this.arenaWeeklyRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 50:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.seasonWeeksDM = new Dictionary<string, SeasonWeekDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SeasonWeekDM value = new SeasonWeekDM();
						value.Read(iprot);
						this.seasonWeeksDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 51:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.premiumGachaRewardsDM = new Dictionary<string, GachaBoxContentDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GachaBoxContentDM value = new GachaBoxContentDM();
						value.Read(iprot);
						this.premiumGachaRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 52:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.retentionMessageDM = new Dictionary<string, RetentionMessageDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						RetentionMessageDM value = new RetentionMessageDM();
						value.Read(iprot);
						this.retentionMessageDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 53:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.ticketStoreOffersDM = new TicketStoreOfferDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.ticketStoreOffersDM[i] = new TicketStoreOfferDM();
						this.ticketStoreOffersDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 54:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.gemStoreOffersDM = new GemStoreOfferDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.gemStoreOffersDM[i] = new GemStoreOfferDM();
						this.gemStoreOffersDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 55:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.rankUpsDM = new Dictionary<string, RankUpDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						RankUpDM value = new RankUpDM();
						value.Read(iprot);
						this.rankUpsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 56:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.rankUpDataDM = new Dictionary<string, RankUpDataDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						RankUpDataDM value = new RankUpDataDM();
						value.Read(iprot);
						this.rankUpDataDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 57:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.heroesGrowthDM = new Dictionary<string, HeroGrowthDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						HeroGrowthDM value = new HeroGrowthDM();
						value.Read(iprot);
						this.heroesGrowthDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 58:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.evolveRequirementsDM = new Dictionary<string, EvolveRequirementsDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						EvolveRequirementsDM value = new EvolveRequirementsDM();
						value.Read(iprot);
						this.evolveRequirementsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 59:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.iAHandicapDM = new Dictionary<string, IAHandicapDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						IAHandicapDM value = new IAHandicapDM();
						value.Read(iprot);
						this.iAHandicapDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 60:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.lootHeroesDM = new Dictionary<string, LootHeroesDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LootHeroesDM value = new LootHeroesDM();
						value.Read(iprot);
						this.lootHeroesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 62:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.heartStoreOffersDM = new HeartStoreOfferDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.heartStoreOffersDM[i] = new HeartStoreOfferDM();
						this.heartStoreOffersDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 70:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.promoNotificationsDM = new Dictionary<string, PromoNotificationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PromoNotificationDM value = new PromoNotificationDM();
						value.Read(iprot);
						this.promoNotificationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 97:
				if (tfield.Type == TType.Struct)
				{
					this.audioConfigDM = new AudioConfigDM();
					this.audioConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 98:
				if (tfield.Type == TType.Struct)
				{
					this.generalConfigDM = new GeneralConfigDM();
					this.generalConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// The only map whose keys are read as 32-bit integers. String keys here would fail,
			// since the key type is not checked against the header.
			case 99:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.assetBundlesDM = new Dictionary<int, AssetBundleDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						int key = iprot.ReadI32();
						AssetBundleDM value = new AssetBundleDM();
						value.Read(iprot);
						this.assetBundlesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 100:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.worldsDM = new Dictionary<string, WorldDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						WorldDM value = new WorldDM();
						value.Read(iprot);
						this.worldsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 110:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.heroPowerRaritiesDM = new Dictionary<string, HeroPowerRarityDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						HeroPowerRarityDM value = new HeroPowerRarityDM();
						value.Read(iprot);
						this.heroPowerRaritiesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 111:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.heroPowerRankUpsDM = new HeroPowerRankUpDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.heroPowerRankUpsDM[i] = new HeroPowerRankUpDM();
						this.heroPowerRankUpsDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 150:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.soundAssetsDM = new Dictionary<string, SoundAssetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SoundAssetDM value = new SoundAssetDM();
						value.Read(iprot);
						this.soundAssetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 151:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.sfxCharactersDM = new Dictionary<string, SfxCharactersDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SfxCharactersDM value = new SfxCharactersDM();
						value.Read(iprot);
						this.sfxCharactersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 152:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.sfxTowerDM = new Dictionary<string, SfxTowerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SfxTowerDM value = new SfxTowerDM();
						value.Read(iprot);
						this.sfxTowerDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 153:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.localizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.localizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 154:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.arenaPointsBonuses = new ArenaPointsBonus[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.arenaPointsBonuses[i] = new ArenaPointsBonus();
						this.arenaPointsBonuses[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 200:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pveChaptersDM = new Dictionary<string, PveChapterDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PveChapterDM value = new PveChapterDM();
						value.Read(iprot);
						this.pveChaptersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 201:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pveRewardSetsDM = new Dictionary<string, PveRewardSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PveRewardSetDM value = new PveRewardSetDM();
						value.Read(iprot);
						this.pveRewardSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 202:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.terrainsDM = new Dictionary<string, TerrainDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TerrainDM value = new TerrainDM();
						value.Read(iprot);
						this.terrainsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 203:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pveStagesDM = new Dictionary<string, PveStageDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PveStageDM value = new PveStageDM();
						value.Read(iprot);
						this.pveStagesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 204:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pveStageDataDM = new Dictionary<string, PveStageDataDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PveStageDataDM value = new PveStageDataDM();
						value.Read(iprot);
						this.pveStageDataDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 205:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.pveRewardsDM = new Dictionary<string, PveRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PveRewardDM value = new PveRewardDM();
						value.Read(iprot);
						this.pveRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 206:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.dialogSetDM = new Dictionary<string, DialogSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						DialogSetDM value = new DialogSetDM();
						value.Read(iprot);
						this.dialogSetDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 207:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.dialogDM = new Dictionary<string, DialogDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						DialogDM value = new DialogDM();
						value.Read(iprot);
						this.dialogDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 208:
				if (tfield.Type == TType.Struct)
				{
					this.pveConfigDM = new PveConfigDM();
					this.pveConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 250:
				if (tfield.Type == TType.Struct)
				{
					this.playerTaskConfigDM = new PlayerTaskConfigDM();
					this.playerTaskConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 251:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.playerTaskCategoriesDM = new Dictionary<string, PlayerTaskCategoryDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PlayerTaskCategoryDM value = new PlayerTaskCategoryDM();
						value.Read(iprot);
						this.playerTaskCategoriesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 252:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.playerTasksDM = new Dictionary<string, PlayerTaskDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PlayerTaskDM value = new PlayerTaskDM();
						value.Read(iprot);
						this.playerTasksDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Ids 298 to 304 all read LocalizationDM maps in the same way and differ only in the
			// field that receives them.
			case 298:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.characterDescLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.characterDescLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 299:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.towersLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.towersLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 300:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.catchphrasesLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.catchphrasesLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 301:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.tutorialLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.tutorialLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 302:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.treasuresLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.treasuresLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 303:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.dialogsLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.dialogsLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 304:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.stageNamesLocalizationsDM = new Dictionary<string, LocalizationDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						LocalizationDM value = new LocalizationDM();
						value.Read(iprot);
						this.stageNamesLocalizationsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 305:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.dailyRewardsDM = new Dictionary<string, DailyRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						DailyRewardDM value = new DailyRewardDM();
						value.Read(iprot);
						this.dailyRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 306:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.dailyBonusSetsDM = new Dictionary<string, DailyBonusSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						DailyBonusSetDM value = new DailyBonusSetDM();
						value.Read(iprot);
						this.dailyBonusSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 307:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.consecutiveLoginBonusDM = new Dictionary<string, ConsecutiveLoginBonusDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						ConsecutiveLoginBonusDM value = new ConsecutiveLoginBonusDM();
						value.Read(iprot);
						this.consecutiveLoginBonusDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 308:
				if (tfield.Type == TType.Struct)
				{
					this.dailyBonusConfigDM = new DailyBonusConfigDM();
					this.dailyBonusConfigDM.Read(iprot);
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 309:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillEffectsDM = new Dictionary<string, SkillEffectDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillEffectDM value = new SkillEffectDM();
						value.Read(iprot);
						this.skillEffectsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 310:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillAssetsDM = new Dictionary<string, SkillAssetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillAssetDM value = new SkillAssetDM();
						value.Read(iprot);
						this.skillAssetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Ids jump from 310 to 336, and the range in between has no case.
			case 336:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.globalVfxsDM = new Dictionary<string, GlobalVfxDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GlobalVfxDM value = new GlobalVfxDM();
						value.Read(iprot);
						this.globalVfxsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 337:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.globalVfxEffectsDM = new Dictionary<string, GlobalVfxEffectDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GlobalVfxEffectDM value = new GlobalVfxEffectDM();
						value.Read(iprot);
						this.globalVfxEffectsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 338:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.powerSetsDM = new Dictionary<string, PowerSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						PowerSetDM value = new PowerSetDM();
						value.Read(iprot);
						this.powerSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 339:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillScopesDM = new Dictionary<string, SkillScopeDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillScopeDM value = new SkillScopeDM();
						value.Read(iprot);
						this.skillScopesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 340:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillBehavioursDM = new Dictionary<string, SkillBehaviourDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillBehaviourDM value = new SkillBehaviourDM();
						value.Read(iprot);
						this.skillBehavioursDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 341:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillTriggersDM = new Dictionary<string, SkillTriggerDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillTriggerDM value = new SkillTriggerDM();
						value.Read(iprot);
						this.skillTriggersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 342:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.skillSetsDM = new Dictionary<string, SkillSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SkillSetDM value = new SkillSetDM();
						value.Read(iprot);
						this.skillSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 351:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.stepContentsDM = new Dictionary<string, StepContentDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						StepContentDM value = new StepContentDM();
						value.Read(iprot);
						this.stepContentsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 352:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.sequenceContentsDM = new Dictionary<string, SequenceContentDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						SequenceContentDM value = new SequenceContentDM();
						value.Read(iprot);
						this.sequenceContentsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 353:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.gachaContentsDM = new Dictionary<string, GachaContentDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						GachaContentDM value = new GachaContentDM();
						value.Read(iprot);
						this.gachaContentsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 354:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.storeCategoriesDM = new Dictionary<string, StoreCategoryDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						StoreCategoryDM value = new StoreCategoryDM();
						value.Read(iprot);
						this.storeCategoriesDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 355:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.storeOffersDM = new Dictionary<string, StoreOfferDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						StoreOfferDM value = new StoreOfferDM();
						value.Read(iprot);
						this.storeOffersDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Ids jump from 355 to 360.
			case 360:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.towerGrowthSetsDM = new Dictionary<string, TowerGrowthSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TowerGrowthSetDM value = new TowerGrowthSetDM();
						value.Read(iprot);
						this.towerGrowthSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Read into an array in wire order, so towerAccumulativeXP index i corresponds to the
			// i-th level on the wire.
			case 361:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					this.towerLevelsDM = new TowerLevelDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.towerLevelsDM[i] = new TowerLevelDM();
						this.towerLevelsDM[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 362:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.towerUpgradeDataDM = new Dictionary<string, TowerUpgradeDataDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TowerUpgradeDataDM value = new TowerUpgradeDataDM();
						value.Read(iprot);
						this.towerUpgradeDataDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 363:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.towerUpgradeSetsDM = new Dictionary<string, TowerUpgradeSetDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						TowerUpgradeSetDM value = new TowerUpgradeSetDM();
						value.Read(iprot);
						this.towerUpgradeSetsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 364:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.xPItemsDM = new Dictionary<string, XPItemDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						XPItemDM value = new XPItemDM();
						value.Read(iprot);
						this.xPItemsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 365:
				if (tfield.Type == TType.Map)
				{
					TMap tmap = iprot.ReadMapBegin();
					this.friendLootRewardsDM = new Dictionary<string, FriendLootRewardDM>();
					for (int i = 0; i < tmap.Count; i++)
					{
						string key = iprot.ReadString();
						FriendLootRewardDM value = new FriendLootRewardDM();
						value.Read(iprot);
						this.friendLootRewardsDM[key] = value;
					}
					iprot.ReadMapEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			// Skipping consumes the whole value of an unknown or mistyped field, so the next
			// ReadFieldBegin lines up with the following header.
			default:
				TProtocolUtil.Skip(iprot, tfield.Type);
				break;
			}
			// Runs after every field, including skipped ones, to keep the protocol's field framing
			// balanced.
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	/// <summary>
	/// Writes every field unconditionally in ascending id order, each as a header, a payload and a
	/// field end. Any null table or struct throws NullReferenceException partway, with part of the
	/// struct already written. Derived data such as towerAccumulativeXP and the static indexes is
	/// not written, so a reader must run PostProcess again.
	/// </summary>
	public void Write(TProtocol oprot)
	{
		TStruct struc = new TStruct("ClientDataModel");
		oprot.WriteStructBegin(struc);
		// TField is a value type, so this one local is reused and overwritten with a new name,
		// type and id before each WriteFieldBegin call.
		TField field = default(TField);
		field.Name = "infoDM";
		field.Type = TType.Struct;
		field.ID = 1;
		oprot.WriteFieldBegin(field);
		this.infoDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "areasDM";
		field.Type = TType.Map;
		field.ID = 10;
		oprot.WriteFieldBegin(field);
		// The header declares string keys, struct values and the entry count. The loop below
		// writes exactly Count entries, matching what Read expects.
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.areasDM.Count));
		// Each key is looked up again through the indexer. The map cannot change during this loop
		// without breaking the enumeration.
		foreach (string key in this.areasDM.Keys)
		{
			oprot.WriteString(key);
			this.areasDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "entityInfoDM";
		field.Type = TType.Struct;
		field.ID = 11;
		oprot.WriteFieldBegin(field);
		this.entityInfoDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "heroesDM";
		field.Type = TType.Map;
		field.ID = 12;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.heroesDM.Count));
		foreach (string key in this.heroesDM.Keys)
		{
			oprot.WriteString(key);
			this.heroesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "monstersDM";
		field.Type = TType.Map;
		field.ID = 13;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.monstersDM.Count));
		foreach (string key in this.monstersDM.Keys)
		{
			oprot.WriteString(key);
			this.monstersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "stagesDM";
		field.Type = TType.Map;
		field.ID = 14;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.stagesDM.Count));
		foreach (string key in this.stagesDM.Keys)
		{
			oprot.WriteString(key);
			this.stagesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "wavesDM";
		field.Type = TType.Map;
		field.ID = 15;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.wavesDM.Count));
		foreach (string key in this.wavesDM.Keys)
		{
			oprot.WriteString(key);
			this.wavesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "enemyFlowsDM";
		field.Type = TType.Map;
		field.ID = 16;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.enemyFlowsDM.Count));
		foreach (string key in this.enemyFlowsDM.Keys)
		{
			oprot.WriteString(key);
			this.enemyFlowsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "vfxDM";
		field.Type = TType.Map;
		field.ID = 17;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.vfxDM.Count));
		foreach (string key in this.vfxDM.Keys)
		{
			oprot.WriteString(key);
			this.vfxDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "resourceCapDM";
		field.Type = TType.Map;
		field.ID = 18;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.resourceCapDM.Count));
		foreach (string key in this.resourceCapDM.Keys)
		{
			oprot.WriteString(key);
			this.resourceCapDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "tacticsDM";
		field.Type = TType.Map;
		field.ID = 19;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.tacticsDM.Count));
		foreach (string key in this.tacticsDM.Keys)
		{
			oprot.WriteString(key);
			this.tacticsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heroTowersDM";
		field.Type = TType.Map;
		field.ID = 20;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.heroTowersDM.Count));
		foreach (string key in this.heroTowersDM.Keys)
		{
			oprot.WriteString(key);
			this.heroTowersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "monsterTowersDM";
		field.Type = TType.Map;
		field.ID = 21;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.monsterTowersDM.Count));
		foreach (string key in this.monsterTowersDM.Keys)
		{
			oprot.WriteString(key);
			this.monsterTowersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillsDM";
		field.Type = TType.Map;
		field.ID = 22;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillsDM.Count));
		foreach (string key in this.skillsDM.Keys)
		{
			oprot.WriteString(key);
			this.skillsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "powersDM";
		field.Type = TType.Map;
		field.ID = 23;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.powersDM.Count));
		foreach (string key in this.powersDM.Keys)
		{
			oprot.WriteString(key);
			this.powersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "levelsDM";
		field.Type = TType.Map;
		field.ID = 24;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.levelsDM.Count));
		foreach (string key in this.levelsDM.Keys)
		{
			oprot.WriteString(key);
			this.levelsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "treasuresDM";
		field.Type = TType.Map;
		field.ID = 25;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.treasuresDM.Count));
		foreach (string key in this.treasuresDM.Keys)
		{
			oprot.WriteString(key);
			this.treasuresDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "seasonsDM";
		field.Type = TType.Map;
		field.ID = 26;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.seasonsDM.Count));
		foreach (string key in this.seasonsDM.Keys)
		{
			oprot.WriteString(key);
			this.seasonsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "lootsDM";
		field.Type = TType.Map;
		field.ID = 28;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.lootsDM.Count));
		foreach (string key in this.lootsDM.Keys)
		{
			oprot.WriteString(key);
			this.lootsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "rewardsDM";
		field.Type = TType.Map;
		field.ID = 29;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.rewardsDM.Count));
		foreach (string key in this.rewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.rewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "currenciesDM";
		field.Type = TType.Map;
		field.ID = 30;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.currenciesDM.Count));
		foreach (string key in this.currenciesDM.Keys)
		{
			oprot.WriteString(key);
			this.currenciesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heroTreasuresDM";
		field.Type = TType.Map;
		field.ID = 31;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.heroTreasuresDM.Count));
		foreach (string key in this.heroTreasuresDM.Keys)
		{
			oprot.WriteString(key);
			this.heroTreasuresDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "normalStoreDM";
		field.Type = TType.Map;
		field.ID = 34;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.normalStoreDM.Count));
		foreach (string key in this.normalStoreDM.Keys)
		{
			oprot.WriteString(key);
			this.normalStoreDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "gachaBoxesDM";
		field.Type = TType.Map;
		field.ID = 35;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.gachaBoxesDM.Count));
		foreach (string key in this.gachaBoxesDM.Keys)
		{
			oprot.WriteString(key);
			this.gachaBoxesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "gachaRewardsDM";
		field.Type = TType.Map;
		field.ID = 36;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.gachaRewardsDM.Count));
		foreach (string key in this.gachaRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.gachaRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "moodsDM";
		field.Type = TType.Map;
		field.ID = 37;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.moodsDM.Count));
		foreach (string key in this.moodsDM.Keys)
		{
			oprot.WriteString(key);
			this.moodsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "storeConfigDM";
		field.Type = TType.Struct;
		field.ID = 38;
		oprot.WriteFieldBegin(field);
		// Single structs are written inline, framed only by the field header and field end.
		this.storeConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "arenaStoreItemsDM";
		field.Type = TType.Map;
		field.ID = 39;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.arenaStoreItemsDM.Count));
		foreach (string key in this.arenaStoreItemsDM.Keys)
		{
			oprot.WriteString(key);
			this.arenaStoreItemsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "playerLevelConfigDM";
		field.Type = TType.Struct;
		field.ID = 40;
		oprot.WriteFieldBegin(field);
		this.playerLevelConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "playerLevelExpRequirementDM";
		field.Type = TType.List;
		field.ID = 41;
		oprot.WriteFieldBegin(field);
		// List header with the array length. Elements are written in array order, so the level
		// order survives a round trip.
		oprot.WriteListBegin(new TList(TType.Struct, this.playerLevelExpRequirementDM.Length));
		foreach (PlayerLevelExpRequirementDM playerLevelExpRequirementDM in this.playerLevelExpRequirementDM)
		{
			playerLevelExpRequirementDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "pvpRewardsDM";
		field.Type = TType.Map;
		field.ID = 42;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pvpRewardsDM.Count));
		foreach (string key in this.pvpRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.pvpRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "botPlayersDM";
		field.Type = TType.Map;
		field.ID = 44;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.botPlayersDM.Count));
		foreach (string key in this.botPlayersDM.Keys)
		{
			oprot.WriteString(key);
			this.botPlayersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "arenaLeaguesDM";
		field.Type = TType.List;
		field.ID = 45;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.arenaLeaguesDM.Length));
		foreach (ArenaLeaguesDM arenaLeaguesDM in this.arenaLeaguesDM)
		{
			arenaLeaguesDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "coinStoreOffersDM";
		field.Type = TType.List;
		field.ID = 46;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.coinStoreOffersDM.Length));
		foreach (CoinStoreOfferDM coinStoreOfferDM in this.coinStoreOffersDM)
		{
			coinStoreOfferDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "tutorialEventsDM";
		field.Type = TType.Map;
		field.ID = 47;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.tutorialEventsDM.Count));
		foreach (string key in this.tutorialEventsDM.Keys)
		{
			oprot.WriteString(key);
			this.tutorialEventsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "arenaRewardsDM";
		field.Type = TType.Map;
		field.ID = 48;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.arenaRewardsDM.Count));
		foreach (string key in this.arenaRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.arenaRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "arenaWeeklyRewardsDM";
		field.Type = TType.Map;
		field.ID = 49;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.arenaWeeklyRewardsDM.Count));
		foreach (string key in this.arenaWeeklyRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.arenaWeeklyRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "seasonWeeksDM";
		field.Type = TType.Map;
		field.ID = 50;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.seasonWeeksDM.Count));
		foreach (string key in this.seasonWeeksDM.Keys)
		{
			oprot.WriteString(key);
			this.seasonWeeksDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "premiumGachaRewardsDM";
		field.Type = TType.Map;
		field.ID = 51;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.premiumGachaRewardsDM.Count));
		foreach (string key in this.premiumGachaRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.premiumGachaRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "retentionMessageDM";
		field.Type = TType.Map;
		field.ID = 52;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.retentionMessageDM.Count));
		foreach (string key in this.retentionMessageDM.Keys)
		{
			oprot.WriteString(key);
			this.retentionMessageDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "ticketStoreOffersDM";
		field.Type = TType.List;
		field.ID = 53;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.ticketStoreOffersDM.Length));
		foreach (TicketStoreOfferDM ticketStoreOfferDM in this.ticketStoreOffersDM)
		{
			ticketStoreOfferDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "gemStoreOffersDM";
		field.Type = TType.List;
		field.ID = 54;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.gemStoreOffersDM.Length));
		foreach (GemStoreOfferDM gemStoreOfferDM in this.gemStoreOffersDM)
		{
			gemStoreOfferDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "rankUpsDM";
		field.Type = TType.Map;
		field.ID = 55;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.rankUpsDM.Count));
		foreach (string key in this.rankUpsDM.Keys)
		{
			oprot.WriteString(key);
			this.rankUpsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "rankUpDataDM";
		field.Type = TType.Map;
		field.ID = 56;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.rankUpDataDM.Count));
		foreach (string key in this.rankUpDataDM.Keys)
		{
			oprot.WriteString(key);
			this.rankUpDataDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heroesGrowthDM";
		field.Type = TType.Map;
		field.ID = 57;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.heroesGrowthDM.Count));
		foreach (string key in this.heroesGrowthDM.Keys)
		{
			oprot.WriteString(key);
			this.heroesGrowthDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "evolveRequirementsDM";
		field.Type = TType.Map;
		field.ID = 58;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.evolveRequirementsDM.Count));
		foreach (string key in this.evolveRequirementsDM.Keys)
		{
			oprot.WriteString(key);
			this.evolveRequirementsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "iAHandicapDM";
		field.Type = TType.Map;
		field.ID = 59;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.iAHandicapDM.Count));
		foreach (string key in this.iAHandicapDM.Keys)
		{
			oprot.WriteString(key);
			this.iAHandicapDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "lootHeroesDM";
		field.Type = TType.Map;
		field.ID = 60;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.lootHeroesDM.Count));
		foreach (string key in this.lootHeroesDM.Keys)
		{
			oprot.WriteString(key);
			this.lootHeroesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heartStoreOffersDM";
		field.Type = TType.List;
		field.ID = 62;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.heartStoreOffersDM.Length));
		foreach (HeartStoreOfferDM heartStoreOfferDM in this.heartStoreOffersDM)
		{
			heartStoreOfferDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "promoNotificationsDM";
		field.Type = TType.Map;
		field.ID = 70;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.promoNotificationsDM.Count));
		foreach (string key in this.promoNotificationsDM.Keys)
		{
			oprot.WriteString(key);
			this.promoNotificationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "audioConfigDM";
		field.Type = TType.Struct;
		field.ID = 97;
		oprot.WriteFieldBegin(field);
		this.audioConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "generalConfigDM";
		field.Type = TType.Struct;
		field.ID = 98;
		oprot.WriteFieldBegin(field);
		this.generalConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "assetBundlesDM";
		field.Type = TType.Map;
		field.ID = 99;
		oprot.WriteFieldBegin(field);
		// Declares I32 keys to match the integer dictionary and the ReadI32 call in Read.
		oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, this.assetBundlesDM.Count));
		foreach (int key in this.assetBundlesDM.Keys)
		{
			oprot.WriteI32(key);
			this.assetBundlesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "worldsDM";
		field.Type = TType.Map;
		field.ID = 100;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.worldsDM.Count));
		foreach (string key in this.worldsDM.Keys)
		{
			oprot.WriteString(key);
			this.worldsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heroPowerRaritiesDM";
		field.Type = TType.Map;
		field.ID = 110;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.heroPowerRaritiesDM.Count));
		foreach (string key in this.heroPowerRaritiesDM.Keys)
		{
			oprot.WriteString(key);
			this.heroPowerRaritiesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "heroPowerRankUpsDM";
		field.Type = TType.List;
		field.ID = 111;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.heroPowerRankUpsDM.Length));
		foreach (HeroPowerRankUpDM heroPowerRankUpDM in this.heroPowerRankUpsDM)
		{
			heroPowerRankUpDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "soundAssetsDM";
		field.Type = TType.Map;
		field.ID = 150;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.soundAssetsDM.Count));
		foreach (string key in this.soundAssetsDM.Keys)
		{
			oprot.WriteString(key);
			this.soundAssetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "sfxCharactersDM";
		field.Type = TType.Map;
		field.ID = 151;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.sfxCharactersDM.Count));
		foreach (string key in this.sfxCharactersDM.Keys)
		{
			oprot.WriteString(key);
			this.sfxCharactersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "sfxTowerDM";
		field.Type = TType.Map;
		field.ID = 152;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.sfxTowerDM.Count));
		foreach (string key in this.sfxTowerDM.Keys)
		{
			oprot.WriteString(key);
			this.sfxTowerDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "localizationsDM";
		field.Type = TType.Map;
		field.ID = 153;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.localizationsDM.Count));
		foreach (string key in this.localizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.localizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "arenaPointsBonuses";
		field.Type = TType.List;
		field.ID = 154;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.arenaPointsBonuses.Length));
		foreach (ArenaPointsBonus arenaPointsBonus in this.arenaPointsBonuses)
		{
			arenaPointsBonus.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveChaptersDM";
		field.Type = TType.Map;
		field.ID = 200;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pveChaptersDM.Count));
		foreach (string key in this.pveChaptersDM.Keys)
		{
			oprot.WriteString(key);
			this.pveChaptersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveRewardSetsDM";
		field.Type = TType.Map;
		field.ID = 201;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pveRewardSetsDM.Count));
		foreach (string key in this.pveRewardSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.pveRewardSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "terrainsDM";
		field.Type = TType.Map;
		field.ID = 202;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.terrainsDM.Count));
		foreach (string key in this.terrainsDM.Keys)
		{
			oprot.WriteString(key);
			this.terrainsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveStagesDM";
		field.Type = TType.Map;
		field.ID = 203;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pveStagesDM.Count));
		foreach (string key in this.pveStagesDM.Keys)
		{
			oprot.WriteString(key);
			this.pveStagesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveStageDataDM";
		field.Type = TType.Map;
		field.ID = 204;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pveStageDataDM.Count));
		foreach (string key in this.pveStageDataDM.Keys)
		{
			oprot.WriteString(key);
			this.pveStageDataDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveRewardsDM";
		field.Type = TType.Map;
		field.ID = 205;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.pveRewardsDM.Count));
		foreach (string key in this.pveRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.pveRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dialogSetDM";
		field.Type = TType.Map;
		field.ID = 206;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.dialogSetDM.Count));
		foreach (string key in this.dialogSetDM.Keys)
		{
			oprot.WriteString(key);
			this.dialogSetDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dialogDM";
		field.Type = TType.Map;
		field.ID = 207;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.dialogDM.Count));
		foreach (string key in this.dialogDM.Keys)
		{
			oprot.WriteString(key);
			this.dialogDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "pveConfigDM";
		field.Type = TType.Struct;
		field.ID = 208;
		oprot.WriteFieldBegin(field);
		// Struct field 208 is written without a presence check, like the other single structs.
		this.pveConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "playerTaskConfigDM";
		field.Type = TType.Struct;
		field.ID = 250;
		oprot.WriteFieldBegin(field);
		this.playerTaskConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "playerTaskCategoriesDM";
		field.Type = TType.Map;
		field.ID = 251;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.playerTaskCategoriesDM.Count));
		foreach (string key in this.playerTaskCategoriesDM.Keys)
		{
			oprot.WriteString(key);
			this.playerTaskCategoriesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "playerTasksDM";
		field.Type = TType.Map;
		field.ID = 252;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.playerTasksDM.Count));
		foreach (string key in this.playerTasksDM.Keys)
		{
			oprot.WriteString(key);
			this.playerTasksDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "characterDescLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 298;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.characterDescLocalizationsDM.Count));
		foreach (string key in this.characterDescLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.characterDescLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "towersLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 299;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.towersLocalizationsDM.Count));
		foreach (string key in this.towersLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.towersLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "catchphrasesLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 300;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.catchphrasesLocalizationsDM.Count));
		foreach (string key in this.catchphrasesLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.catchphrasesLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "tutorialLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 301;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.tutorialLocalizationsDM.Count));
		foreach (string key in this.tutorialLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.tutorialLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "treasuresLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 302;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.treasuresLocalizationsDM.Count));
		foreach (string key in this.treasuresLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.treasuresLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dialogsLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 303;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.dialogsLocalizationsDM.Count));
		foreach (string key in this.dialogsLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.dialogsLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "stageNamesLocalizationsDM";
		field.Type = TType.Map;
		field.ID = 304;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.stageNamesLocalizationsDM.Count));
		foreach (string key in this.stageNamesLocalizationsDM.Keys)
		{
			oprot.WriteString(key);
			this.stageNamesLocalizationsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dailyRewardsDM";
		field.Type = TType.Map;
		field.ID = 305;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.dailyRewardsDM.Count));
		foreach (string key in this.dailyRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.dailyRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dailyBonusSetsDM";
		field.Type = TType.Map;
		field.ID = 306;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.dailyBonusSetsDM.Count));
		foreach (string key in this.dailyBonusSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.dailyBonusSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "consecutiveLoginBonusDM";
		field.Type = TType.Map;
		field.ID = 307;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.consecutiveLoginBonusDM.Count));
		foreach (string key in this.consecutiveLoginBonusDM.Keys)
		{
			oprot.WriteString(key);
			this.consecutiveLoginBonusDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "dailyBonusConfigDM";
		field.Type = TType.Struct;
		field.ID = 308;
		oprot.WriteFieldBegin(field);
		this.dailyBonusConfigDM.Write(oprot);
		oprot.WriteFieldEnd();
		field.Name = "skillEffectsDM";
		field.Type = TType.Map;
		field.ID = 309;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillEffectsDM.Count));
		foreach (string key in this.skillEffectsDM.Keys)
		{
			oprot.WriteString(key);
			this.skillEffectsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillAssetsDM";
		field.Type = TType.Map;
		field.ID = 310;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillAssetsDM.Count));
		foreach (string key in this.skillAssetsDM.Keys)
		{
			oprot.WriteString(key);
			this.skillAssetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "globalVfxsDM";
		field.Type = TType.Map;
		field.ID = 336;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.globalVfxsDM.Count));
		foreach (string key in this.globalVfxsDM.Keys)
		{
			oprot.WriteString(key);
			this.globalVfxsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "globalVfxEffectsDM";
		field.Type = TType.Map;
		field.ID = 337;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.globalVfxEffectsDM.Count));
		foreach (string key in this.globalVfxEffectsDM.Keys)
		{
			oprot.WriteString(key);
			this.globalVfxEffectsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "powerSetsDM";
		field.Type = TType.Map;
		field.ID = 338;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.powerSetsDM.Count));
		foreach (string key in this.powerSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.powerSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillScopesDM";
		field.Type = TType.Map;
		field.ID = 339;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillScopesDM.Count));
		foreach (string key in this.skillScopesDM.Keys)
		{
			oprot.WriteString(key);
			this.skillScopesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillBehavioursDM";
		field.Type = TType.Map;
		field.ID = 340;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillBehavioursDM.Count));
		foreach (string key in this.skillBehavioursDM.Keys)
		{
			oprot.WriteString(key);
			this.skillBehavioursDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillTriggersDM";
		field.Type = TType.Map;
		field.ID = 341;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillTriggersDM.Count));
		foreach (string key in this.skillTriggersDM.Keys)
		{
			oprot.WriteString(key);
			this.skillTriggersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "skillSetsDM";
		field.Type = TType.Map;
		field.ID = 342;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.skillSetsDM.Count));
		foreach (string key in this.skillSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.skillSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "stepContentsDM";
		field.Type = TType.Map;
		field.ID = 351;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.stepContentsDM.Count));
		foreach (string key in this.stepContentsDM.Keys)
		{
			oprot.WriteString(key);
			this.stepContentsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "sequenceContentsDM";
		field.Type = TType.Map;
		field.ID = 352;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.sequenceContentsDM.Count));
		foreach (string key in this.sequenceContentsDM.Keys)
		{
			oprot.WriteString(key);
			this.sequenceContentsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "gachaContentsDM";
		field.Type = TType.Map;
		field.ID = 353;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.gachaContentsDM.Count));
		foreach (string key in this.gachaContentsDM.Keys)
		{
			oprot.WriteString(key);
			this.gachaContentsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "storeCategoriesDM";
		field.Type = TType.Map;
		field.ID = 354;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.storeCategoriesDM.Count));
		foreach (string key in this.storeCategoriesDM.Keys)
		{
			oprot.WriteString(key);
			this.storeCategoriesDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "storeOffersDM";
		field.Type = TType.Map;
		field.ID = 355;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.storeOffersDM.Count));
		foreach (string key in this.storeOffersDM.Keys)
		{
			oprot.WriteString(key);
			this.storeOffersDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "towerGrowthSetsDM";
		field.Type = TType.Map;
		field.ID = 360;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.towerGrowthSetsDM.Count));
		foreach (string key in this.towerGrowthSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.towerGrowthSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "towerLevelsDM";
		field.Type = TType.List;
		field.ID = 361;
		oprot.WriteFieldBegin(field);
		// Written in array order, which is the order PostProcessTowers uses to build
		// towerAccumulativeXP after a read.
		oprot.WriteListBegin(new TList(TType.Struct, this.towerLevelsDM.Length));
		foreach (TowerLevelDM towerLevelDM in this.towerLevelsDM)
		{
			towerLevelDM.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		field.Name = "towerUpgradeDataDM";
		field.Type = TType.Map;
		field.ID = 362;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.towerUpgradeDataDM.Count));
		foreach (string key in this.towerUpgradeDataDM.Keys)
		{
			oprot.WriteString(key);
			this.towerUpgradeDataDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "towerUpgradeSetsDM";
		field.Type = TType.Map;
		field.ID = 363;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.towerUpgradeSetsDM.Count));
		foreach (string key in this.towerUpgradeSetsDM.Keys)
		{
			oprot.WriteString(key);
			this.towerUpgradeSetsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "xPItemsDM";
		field.Type = TType.Map;
		field.ID = 364;
		oprot.WriteFieldBegin(field);
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.xPItemsDM.Count));
		foreach (string key in this.xPItemsDM.Keys)
		{
			oprot.WriteString(key);
			this.xPItemsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		field.Name = "friendLootRewardsDM";
		field.Type = TType.Map;
		field.ID = 365;
		oprot.WriteFieldBegin(field);
		// Last data field, id 365. No field after it is written.
		oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, this.friendLootRewardsDM.Count));
		foreach (string key in this.friendLootRewardsDM.Keys)
		{
			oprot.WriteString(key);
			this.friendLootRewardsDM[key].Write(oprot);
		}
		oprot.WriteMapEnd();
		oprot.WriteFieldEnd();
		// The Stop marker is what ends the read loop in Read, so it must come after the last
		// field.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}

	/// <summary>
	/// Plain holder of four string fields with no behaviour of its own.
	/// </summary>
	public class ChapterData
	{
		public string lootHeroTreasureId;

		public string chapter;

		public string stage;

		public string previousStage;
	}
}
