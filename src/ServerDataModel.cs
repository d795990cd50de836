/*
 * Holds a set of string-keyed tables, arrays and single records, each element a Thrift struct, and
 * moves the whole set to and from a Thrift TProtocol. Read loops over incoming field headers until
 * a Stop marker and dispatches on field ID and wire type. Maps become new Dictionary<string, T>
 * instances filled entry by entry, lists become arrays sized from the list header, and single
 * structs are built and then read through their own Read. Anything unknown or mistyped is skipped.
 * Write emits every field in a fixed sequence under its ID, hands each element to its own Write,
 * and ends with a Stop marker. The two methods share only the public fields, and they must agree
 * on each field's ID and wire type for output from one to be read back by the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Also marks the type for .NET runtime serialization, a path separate from Read and Write that
/// works on the fields directly; for it to succeed, every element type reachable from these fields
/// must be serializable as well.
/// </summary>
[Serializable]
public class ServerDataModel : TAbstractBase, TBase {

  /// <summary>
  /// None of these fields has an initializer, so each starts as null until the full constructor or
  /// Read assigns it. Write dereferences all of them, so every field must be non-null before a
  /// Write.
  /// </summary>
  public DataModelInfo infoDM;
  /// <summary>
  /// Every Dictionary field here travels as a Thrift map from string to struct. Read builds a fresh
  /// dictionary per occurrence, and Write walks the keys and writes each value through its own
  /// Write.
  /// </summary>
  public Dictionary<string, AreaDM> areasDM;
  public EntityGeneralInfoDM entityInfoDM;
  /// <summary>
  /// heroesDM and monstersDM share the CharacterDM element type but are separate wire fields, 12
  /// and 13, so they never mix on read.
  /// </summary>
  public Dictionary<string, CharacterDM> heroesDM;
  public Dictionary<string, CharacterDM> monstersDM;
  public Dictionary<string, StageDM> stagesDM;
  public Dictionary<string, WaveDM> wavesDM;
  public Dictionary<string, EnemyFlowDM> enemyFlowsDM;
  public Dictionary<string, ResourceCapDM> resourceCapDM;
  public Dictionary<string, TacticsDM> tacticsDM;
  /// <summary>
  /// heroTowersDM and monsterTowersDM both hold TowerDM values under distinct wire IDs 20 and 21.
  /// </summary>
  public Dictionary<string, TowerDM> heroTowersDM;
  public Dictionary<string, TowerDM> monsterTowersDM;
  public Dictionary<string, SkillDM> skillsDM;
  public Dictionary<string, PowerDM> powersDM;
  public Dictionary<string, LevelDM> levelsDM;
  public Dictionary<string, TreasureDM> treasuresDM;
  public Dictionary<string, SeasonDM> seasonsDM;
  public Dictionary<string, LootDM> lootsDM;
  public Dictionary<string, RewardDM> rewardsDM;
  public Dictionary<string, CurrencyDM> currenciesDM;
  /// <summary>
  /// Uses the same TreasureDM element type as treasuresDM, but travels as field 31 instead of 25.
  /// </summary>
  public Dictionary<string, TreasureDM> heroTreasuresDM;
  public Dictionary<string, NormalStoreDM> normalStoreDM;
  public Dictionary<string, GachaBoxDM> gachaBoxesDM;
  public Dictionary<string, GachaBoxContentDM> gachaRewardsDM;
  /// <summary>
  /// Single-struct fields such as this one are replaced wholesale on read: a new instance is
  /// created and filled, and nothing is merged into an earlier one.
  /// </summary>
  public StoreConfigDM storeConfigDM;
  public Dictionary<string, ArenaStoreItemDM> arenaStoreItemsDM;
  public PlayerLevelConfigDM playerLevelConfigDM;
  /// <summary>
  /// Array fields keep the exact element order they arrive in, and Write sends them back in index
  /// order. Dictionary fields carry no order they can promise.
  /// </summary>
  public PlayerLevelExpRequirementDM[] playerLevelExpRequirementDM;
  public Dictionary<string, PvpRewardDM> pvpRewardsDM;
  public Dictionary<string, BotPlayerDM> botPlayersDM;
  public ArenaLeaguesDM[] arenaLeaguesDM;
  public CoinStoreOfferDM[] coinStoreOffersDM;
  public Dictionary<string, TutorialEventDM> tutorialEventsDM;
  public Dictionary<string, ArenaRewardDM> arenaRewardsDM;
  public Dictionary<string, ArenaWeeklyRewardDM> arenaWeeklyRewardsDM;
  public Dictionary<string, SeasonWeekDM> seasonWeeksDM;
  /// <summary>
  /// Shares GachaBoxContentDM with gachaRewardsDM; the two differ only by wire ID, 51 against 36.
  /// </summary>
  public Dictionary<string, GachaBoxContentDM> premiumGachaRewardsDM;
  public TicketStoreOfferDM[] ticketStoreOffersDM;
  public GemStoreOfferDM[] gemStoreOffersDM;
  public Dictionary<string, RankUpDM> rankUpsDM;
  public Dictionary<string, RankUpDataDM> rankUpDataDM;
  public Dictionary<string, HeroGrowthDM> heroesGrowthDM;
  public Dictionary<string, EvolveRequirementsDM> evolveRequirementsDM;
  public BotSelectionTolerance[] botSelectionTolerancesDM;
  public Dictionary<string, LootHeroesDM> lootHeroesDM;
  public PvpStageTierDM[] pvpStageTiersDM;
  public HeartStoreOfferDM[] heartStoreOffersDM;
  public Dictionary<string, PromoNotificationDM> promoNotificationsDM;
  public GeneralConfigDM generalConfigDM;
  public Dictionary<string, WorldDM> worldsDM;
  public DefaultDeckConfig defaultDeckConfigDM;
  public PveLootAmountDM[] pveLootAmountsDM;
  public BucketMatchMakingInfo[] bucketMatchMakingInfos;
  public MinBattleScoreDM[] minBattleScoreDM;
  public Dictionary<string, HeroPowerRarityDM> heroPowerRaritiesDM;
  public HeroPowerRankUpDM[] heroPowerRankUpsDM;
  public ArenaPointsBonus[] arenaPointsBonuses;
  public Dictionary<string, FirstSessionBotDM> firstSessionBotsDM;
  public Dictionary<string, PveChapterDM> pveChaptersDM;
  public Dictionary<string, PveRewardSetDM> pveRewardSetsDM;
  public Dictionary<string, TerrainDM> terrainsDM;
  public Dictionary<string, PveStageDM> pveStagesDM;
  public Dictionary<string, PveStageDataDM> pveStageDataDM;
  public Dictionary<string, PveRewardDM> pveRewardsDM;
  public Dictionary<string, DialogSetDM> dialogSetDM;
  public Dictionary<string, DialogDM> dialogDM;
  public PveConfigDM pveConfigDM;
  /// <summary>
  /// The lowercase "b" in this name is also the exact string Write passes as the field name, while
  /// Read matches the field by ID 209 alone.
  /// </summary>
  public InitialBattleScoreDM[] initialbattleScoresDM;
  public Dictionary<string, PvpCurrencyRewardDM> pvpCurrencyRewardsDM;
  public Dictionary<string, DailyRewardDM> dailyRewardsDM;
  public Dictionary<string, DailyBonusSetDM> dailyBonusSetsDM;
  public Dictionary<string, ConsecutiveLoginBonusDM> consecutiveLoginBonusDM;
  public DailyBonusConfigDM dailyBonusConfigDM;
  public PlayerTaskConfigDM playerTaskConfigDM;
  public Dictionary<string, PlayerTaskCategoryDM> playerTaskCategoriesDM;
  public Dictionary<string, PlayerTaskDM> playerTasksDM;
  public Dictionary<string, StepContentDM> stepContentsDM;
  public Dictionary<string, SequenceContentDM> sequenceContentsDM;
  public Dictionary<string, GachaContentDM> gachaContentsDM;
  public Dictionary<string, StoreCategoryDM> storeCategoriesDM;
  public Dictionary<string, StoreOfferDM> storeOffersDM;
  public Dictionary<string, TowerGrowthSetDM> towerGrowthSetsDM;
  public TowerLevelDM[] towerLevelsDM;
  public Dictionary<string, TowerUpgradeDataDM> towerUpgradeDataDM;
  public Dictionary<string, TowerUpgradeSetDM> towerUpgradeSetsDM;
  public Dictionary<string, XPItemDM> xPItemsDM;
  public Dictionary<string, FriendLootRewardDM> friendLootRewardsDM;

  /// <summary>
  /// Leaves every field null. An instance made this way can take a Read, which fills only the
  /// fields present in the stream, but Write throws until every field has been assigned.
  /// </summary>
  public ServerDataModel() {
  }

  /// <summary>
  /// Stores each argument reference as given, with no copying, so the caller and this object share
  /// the same dictionaries, arrays and structs; a later change through either side shows on both.
  /// Null arguments are accepted here and fail only when Write reaches them. The chained this()
  /// sets nothing, so these assignments are the only initialization.
  /// </summary>
  public ServerDataModel(DataModelInfo infoDM, Dictionary<string, AreaDM> areasDM, EntityGeneralInfoDM entityInfoDM, Dictionary<string, CharacterDM> heroesDM, Dictionary<string, CharacterDM> monstersDM, Dictionary<string, StageDM> stagesDM, Dictionary<string, WaveDM> wavesDM, Dictionary<string, EnemyFlowDM> enemyFlowsDM, Dictionary<string, ResourceCapDM> resourceCapDM, Dictionary<string, TacticsDM> tacticsDM, Dictionary<string, TowerDM> heroTowersDM, Dictionary<string, TowerDM> monsterTowersDM, Dictionary<string, SkillDM> skillsDM, Dictionary<string, PowerDM> powersDM, Dictionary<string, LevelDM> levelsDM, Dictionary<string, TreasureDM> treasuresDM, Dictionary<string, SeasonDM> seasonsDM, Dictionary<string, LootDM> lootsDM, Dictionary<string, RewardDM> rewardsDM, Dictionary<string, CurrencyDM> currenciesDM, Dictionary<string, TreasureDM> heroTreasuresDM, Dictionary<string, NormalStoreDM> normalStoreDM, Dictionary<string, GachaBoxDM> gachaBoxesDM, Dictionary<string, GachaBoxContentDM> gachaRewardsDM, StoreConfigDM storeConfigDM, Dictionary<string, ArenaStoreItemDM> arenaStoreItemsDM, PlayerLevelConfigDM playerLevelConfigDM, PlayerLevelExpRequirementDM[] playerLevelExpRequirementDM, Dictionary<string, PvpRewardDM> pvpRewardsDM, Dictionary<string, BotPlayerDM> botPlayersDM, ArenaLeaguesDM[] arenaLeaguesDM, CoinStoreOfferDM[] coinStoreOffersDM, Dictionary<string, TutorialEventDM> tutorialEventsDM, Dictionary<string, ArenaRewardDM> arenaRewardsDM, Dictionary<string, ArenaWeeklyRewardDM> arenaWeeklyRewardsDM, Dictionary<string, SeasonWeekDM> seasonWeeksDM, Dictionary<string, GachaBoxContentDM> premiumGachaRewardsDM, TicketStoreOfferDM[] ticketStoreOffersDM, GemStoreOfferDM[] gemStoreOffersDM, Dictionary<string, RankUpDM> rankUpsDM, Dictionary<string, RankUpDataDM> rankUpDataDM, Dictionary<string, HeroGrowthDM> heroesGrowthDM, Dictionary<string, EvolveRequirementsDM> evolveRequirementsDM, BotSelectionTolerance[] botSelectionTolerancesDM, Dictionary<string, LootHeroesDM> lootHeroesDM, PvpStageTierDM[] pvpStageTiersDM, HeartStoreOfferDM[] heartStoreOffersDM, Dictionary<string, PromoNotificationDM> promoNotificationsDM, GeneralConfigDM generalConfigDM, Dictionary<string, WorldDM> worldsDM, DefaultDeckConfig defaultDeckConfigDM, PveLootAmountDM[] pveLootAmountsDM, BucketMatchMakingInfo[] bucketMatchMakingInfos, MinBattleScoreDM[] minBattleScoreDM, Dictionary<string, HeroPowerRarityDM> heroPowerRaritiesDM, HeroPowerRankUpDM[] heroPowerRankUpsDM, ArenaPointsBonus[] arenaPointsBonuses, Dictionary<string, FirstSessionBotDM> firstSessionBotsDM, Dictionary<string, PveChapterDM> pveChaptersDM, Dictionary<string, PveRewardSetDM> pveRewardSetsDM, Dictionary<string, TerrainDM> terrainsDM, Dictionary<string, PveStageDM> pveStagesDM, Dictionary<string, PveStageDataDM> pveStageDataDM, Dictionary<string, PveRewardDM> pveRewardsDM, Dictionary<string, DialogSetDM> dialogSetDM, Dictionary<string, DialogDM> dialogDM, PveConfigDM pveConfigDM, InitialBattleScoreDM[] initialbattleScoresDM, Dictionary<string, PvpCurrencyRewardDM> pvpCurrencyRewardsDM, Dictionary<string, DailyRewardDM> dailyRewardsDM, Dictionary<string, DailyBonusSetDM> dailyBonusSetsDM, Dictionary<string, ConsecutiveLoginBonusDM> consecutiveLoginBonusDM, DailyBonusConfigDM dailyBonusConfigDM, PlayerTaskConfigDM playerTaskConfigDM, Dictionary<string, PlayerTaskCategoryDM> playerTaskCategoriesDM, Dictionary<string, PlayerTaskDM> playerTasksDM, Dictionary<string, StepContentDM> stepContentsDM, Dictionary<string, SequenceContentDM> sequenceContentsDM, Dictionary<string, GachaContentDM> gachaContentsDM, Dictionary<string, StoreCategoryDM> storeCategoriesDM, Dictionary<string, StoreOfferDM> storeOffersDM, Dictionary<string, TowerGrowthSetDM> towerGrowthSetsDM, TowerLevelDM[] towerLevelsDM, Dictionary<string, TowerUpgradeDataDM> towerUpgradeDataDM, Dictionary<string, TowerUpgradeSetDM> towerUpgradeSetsDM, Dictionary<string, XPItemDM> xPItemsDM, Dictionary<string, FriendLootRewardDM> friendLootRewardsDM) : this() {
    this.infoDM = infoDM;
    this.areasDM = areasDM;
    this.entityInfoDM = entityInfoDM;
    this.heroesDM = heroesDM;
    this.monstersDM = monstersDM;
    this.stagesDM = stagesDM;
    this.wavesDM = wavesDM;
    this.enemyFlowsDM = enemyFlowsDM;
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
    this.ticketStoreOffersDM = ticketStoreOffersDM;
    this.gemStoreOffersDM = gemStoreOffersDM;
    this.rankUpsDM = rankUpsDM;
    this.rankUpDataDM = rankUpDataDM;
    this.heroesGrowthDM = heroesGrowthDM;
    this.evolveRequirementsDM = evolveRequirementsDM;
    this.botSelectionTolerancesDM = botSelectionTolerancesDM;
    this.lootHeroesDM = lootHeroesDM;
    this.pvpStageTiersDM = pvpStageTiersDM;
    this.heartStoreOffersDM = heartStoreOffersDM;
    this.promoNotificationsDM = promoNotificationsDM;
    this.generalConfigDM = generalConfigDM;
    this.worldsDM = worldsDM;
    this.defaultDeckConfigDM = defaultDeckConfigDM;
    this.pveLootAmountsDM = pveLootAmountsDM;
    this.bucketMatchMakingInfos = bucketMatchMakingInfos;
    this.minBattleScoreDM = minBattleScoreDM;
    this.heroPowerRaritiesDM = heroPowerRaritiesDM;
    this.heroPowerRankUpsDM = heroPowerRankUpsDM;
    this.arenaPointsBonuses = arenaPointsBonuses;
    this.firstSessionBotsDM = firstSessionBotsDM;
    this.pveChaptersDM = pveChaptersDM;
    this.pveRewardSetsDM = pveRewardSetsDM;
    this.terrainsDM = terrainsDM;
    this.pveStagesDM = pveStagesDM;
    this.pveStageDataDM = pveStageDataDM;
    this.pveRewardsDM = pveRewardsDM;
    this.dialogSetDM = dialogSetDM;
    this.dialogDM = dialogDM;
    this.pveConfigDM = pveConfigDM;
    this.initialbattleScoresDM = initialbattleScoresDM;
    this.pvpCurrencyRewardsDM = pvpCurrencyRewardsDM;
    this.dailyRewardsDM = dailyRewardsDM;
    this.dailyBonusSetsDM = dailyBonusSetsDM;
    this.consecutiveLoginBonusDM = consecutiveLoginBonusDM;
    this.dailyBonusConfigDM = dailyBonusConfigDM;
    this.playerTaskConfigDM = playerTaskConfigDM;
    this.playerTaskCategoriesDM = playerTaskCategoriesDM;
    this.playerTasksDM = playerTasksDM;
    this.stepContentsDM = stepContentsDM;
    this.sequenceContentsDM = sequenceContentsDM;
    this.gachaContentsDM = gachaContentsDM;
    this.storeCategoriesDM = storeCategoriesDM;
    this.storeOffersDM = storeOffersDM;
    this.towerGrowthSetsDM = towerGrowthSetsDM;
    this.towerLevelsDM = towerLevelsDM;
    this.towerUpgradeDataDM = towerUpgradeDataDM;
    this.towerUpgradeSetsDM = towerUpgradeSetsDM;
    this.xPItemsDM = xPItemsDM;
    this.friendLootRewardsDM = friendLootRewardsDM;
  }

  /// <summary>
  /// Fills fields from the protocol's current struct, field by field, in whatever order the sender
  /// used. A field that does not appear keeps its prior value: null on a fresh instance, or the old
  /// collection if this object was read before. A field that appears twice keeps only its last
  /// occurrence.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    // One TField variable is reused for every header. Only its Type and ID are consulted; the name
    // is never compared.
    TField field;
    // Must precede the first ReadFieldBegin and pairs with the ReadStructEnd after the loop.
    // Protocols that track nesting depend on the two calls matching.
    iprot.ReadStructBegin();
    // The field count is not known in advance; the loop ends only on a Stop header, or by an
    // exception from the protocol if the input ends early.
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // A Stop header has no body and no matching ReadFieldEnd, so the loop breaks before reaching
      // the ReadFieldEnd call below.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Matching is by ID first and wire type second. Changing a case number breaks exchange with
      // any peer still using the old ID, while renaming a field changes nothing on the wire here.
      switch (field.ID)
      {
        // Field 1 must arrive as a struct. A new DataModelInfo replaces any earlier infoDM, and
        // its own Read consumes nested fields up to its own Stop.
        case 1:
          if (field.Type == TType.Struct) {
            infoDM = new DataModelInfo();
            infoDM.Read(iprot);
          } else { 
            // Skip uses the wire type the sender declared to consume the whole value, nested
            // containers included, so the next ReadFieldBegin lands on a real header. Without it,
            // the unread bytes would be parsed as the next field.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 10 is a map of string to AreaDM; every other map case below follows this same read
        // pattern.
        case 10:
          if (field.Type == TType.Map) {
            {
              // The header carries an entry count plus key and value type codes. The type codes
              // are not checked, so the loop assumes string keys and struct values.
              TMap _map23 = iprot.ReadMapBegin();
              // A fresh dictionary replaces any earlier one, so if field 10 appears twice, the
              // first map's entries are dropped rather than merged.
              areasDM = new Dictionary<string, AreaDM>();
              // Runs exactly Count times. A count of 0 leaves an empty dictionary, not null, and a
              // negative count runs no iterations.
              for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
              {
                string _key25;
                AreaDM _val26;
                // The key is read before the value, matching the key-then-value order Write
                // produces.
                _key25 = iprot.ReadString();
                _val26 = new AreaDM();
                _val26.Read(iprot);
                // The indexer overwrites instead of throwing on a repeated key. For example,
                // entries ("a", X) then ("a", Y) leave one entry, "a" mapped to Y, with Count 1.
                areasDM[_key25] = _val26;
              }
              // Closes the map so protocols with container framing stay aligned before
              // ReadFieldEnd.
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 11 is the second single-struct field; like field 1, a mismatched type is skipped
        // and entityInfoDM keeps its prior value.
        case 11:
          if (field.Type == TType.Struct) {
            entityInfoDM = new EntityGeneralInfoDM();
            entityInfoDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 12 fills heroesDM with CharacterDM values, each built fresh and read in place
        // before being stored under its key.
        case 12:
          if (field.Type == TType.Map) {
            {
              TMap _map27 = iprot.ReadMapBegin();
              heroesDM = new Dictionary<string, CharacterDM>();
              for( int _i28 = 0; _i28 < _map27.Count; ++_i28)
              {
                string _key29;
                CharacterDM _val30;
                _key29 = iprot.ReadString();
                _val30 = new CharacterDM();
                _val30.Read(iprot);
                heroesDM[_key29] = _val30;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 13 fills monstersDM, using the same CharacterDM reader as field 12 but into its
        // own dictionary.
        case 13:
          if (field.Type == TType.Map) {
            {
              TMap _map31 = iprot.ReadMapBegin();
              monstersDM = new Dictionary<string, CharacterDM>();
              for( int _i32 = 0; _i32 < _map31.Count; ++_i32)
              {
                string _key33;
                CharacterDM _val34;
                _key33 = iprot.ReadString();
                _val34 = new CharacterDM();
                _val34.Read(iprot);
                monstersDM[_key33] = _val34;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 14 yields stagesDM keyed by string. A repeated key keeps the later StageDM.
        case 14:
          if (field.Type == TType.Map) {
            {
              TMap _map35 = iprot.ReadMapBegin();
              stagesDM = new Dictionary<string, StageDM>();
              for( int _i36 = 0; _i36 < _map35.Count; ++_i36)
              {
                string _key37;
                StageDM _val38;
                _key37 = iprot.ReadString();
                _val38 = new StageDM();
                _val38.Read(iprot);
                stagesDM[_key37] = _val38;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 15 becomes wavesDM, holding a new WaveDM per entry.
        case 15:
          if (field.Type == TType.Map) {
            {
              TMap _map39 = iprot.ReadMapBegin();
              wavesDM = new Dictionary<string, WaveDM>();
              for( int _i40 = 0; _i40 < _map39.Count; ++_i40)
              {
                string _key41;
                WaveDM _val42;
                _key41 = iprot.ReadString();
                _val42 = new WaveDM();
                _val42.Read(iprot);
                wavesDM[_key41] = _val42;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 16 becomes enemyFlowsDM. Nothing numbered 17 is matched, so an incoming field 17
        // goes to the default branch and is skipped.
        case 16:
          if (field.Type == TType.Map) {
            {
              TMap _map43 = iprot.ReadMapBegin();
              enemyFlowsDM = new Dictionary<string, EnemyFlowDM>();
              for( int _i44 = 0; _i44 < _map43.Count; ++_i44)
              {
                string _key45;
                EnemyFlowDM _val46;
                _key45 = iprot.ReadString();
                _val46 = new EnemyFlowDM();
                _val46.Read(iprot);
                enemyFlowsDM[_key45] = _val46;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 18 fills resourceCapDM; the name is singular, but the field is a full dictionary
        // like the others.
        case 18:
          if (field.Type == TType.Map) {
            {
              TMap _map47 = iprot.ReadMapBegin();
              resourceCapDM = new Dictionary<string, ResourceCapDM>();
              for( int _i48 = 0; _i48 < _map47.Count; ++_i48)
              {
                string _key49;
                ResourceCapDM _val50;
                _key49 = iprot.ReadString();
                _val50 = new ResourceCapDM();
                _val50.Read(iprot);
                resourceCapDM[_key49] = _val50;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 19 maps string keys to TacticsDM entries.
        case 19:
          if (field.Type == TType.Map) {
            {
              TMap _map51 = iprot.ReadMapBegin();
              tacticsDM = new Dictionary<string, TacticsDM>();
              for( int _i52 = 0; _i52 < _map51.Count; ++_i52)
              {
                string _key53;
                TacticsDM _val54;
                _key53 = iprot.ReadString();
                _val54 = new TacticsDM();
                _val54.Read(iprot);
                tacticsDM[_key53] = _val54;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 20 holds heroTowersDM; its TowerDM values are read independently of field 21's.
        case 20:
          if (field.Type == TType.Map) {
            {
              TMap _map55 = iprot.ReadMapBegin();
              heroTowersDM = new Dictionary<string, TowerDM>();
              for( int _i56 = 0; _i56 < _map55.Count; ++_i56)
              {
                string _key57;
                TowerDM _val58;
                _key57 = iprot.ReadString();
                _val58 = new TowerDM();
                _val58.Read(iprot);
                heroTowersDM[_key57] = _val58;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 21 holds monsterTowersDM, a separate dictionary even though it shares TowerDM with
        // field 20.
        case 21:
          if (field.Type == TType.Map) {
            {
              TMap _map59 = iprot.ReadMapBegin();
              monsterTowersDM = new Dictionary<string, TowerDM>();
              for( int _i60 = 0; _i60 < _map59.Count; ++_i60)
              {
                string _key61;
                TowerDM _val62;
                _key61 = iprot.ReadString();
                _val62 = new TowerDM();
                _val62.Read(iprot);
                monsterTowersDM[_key61] = _val62;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 22 becomes skillsDM of SkillDM values.
        case 22:
          if (field.Type == TType.Map) {
            {
              TMap _map63 = iprot.ReadMapBegin();
              skillsDM = new Dictionary<string, SkillDM>();
              for( int _i64 = 0; _i64 < _map63.Count; ++_i64)
              {
                string _key65;
                SkillDM _val66;
                _key65 = iprot.ReadString();
                _val66 = new SkillDM();
                _val66.Read(iprot);
                skillsDM[_key65] = _val66;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 23 becomes powersDM of PowerDM values.
        case 23:
          if (field.Type == TType.Map) {
            {
              TMap _map67 = iprot.ReadMapBegin();
              powersDM = new Dictionary<string, PowerDM>();
              for( int _i68 = 0; _i68 < _map67.Count; ++_i68)
              {
                string _key69;
                PowerDM _val70;
                _key69 = iprot.ReadString();
                _val70 = new PowerDM();
                _val70.Read(iprot);
                powersDM[_key69] = _val70;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 24 becomes levelsDM of LevelDM values.
        case 24:
          if (field.Type == TType.Map) {
            {
              TMap _map71 = iprot.ReadMapBegin();
              levelsDM = new Dictionary<string, LevelDM>();
              for( int _i72 = 0; _i72 < _map71.Count; ++_i72)
              {
                string _key73;
                LevelDM _val74;
                _key73 = iprot.ReadString();
                _val74 = new LevelDM();
                _val74.Read(iprot);
                levelsDM[_key73] = _val74;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 25 fills treasuresDM with TreasureDM entries, the same element type field 31 uses.
        case 25:
          if (field.Type == TType.Map) {
            {
              TMap _map75 = iprot.ReadMapBegin();
              treasuresDM = new Dictionary<string, TreasureDM>();
              for( int _i76 = 0; _i76 < _map75.Count; ++_i76)
              {
                string _key77;
                TreasureDM _val78;
                _key77 = iprot.ReadString();
                _val78 = new TreasureDM();
                _val78.Read(iprot);
                treasuresDM[_key77] = _val78;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 26 fills seasonsDM. ID 27 has no case and is skipped if sent.
        case 26:
          if (field.Type == TType.Map) {
            {
              TMap _map79 = iprot.ReadMapBegin();
              seasonsDM = new Dictionary<string, SeasonDM>();
              for( int _i80 = 0; _i80 < _map79.Count; ++_i80)
              {
                string _key81;
                SeasonDM _val82;
                _key81 = iprot.ReadString();
                _val82 = new SeasonDM();
                _val82.Read(iprot);
                seasonsDM[_key81] = _val82;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 28 becomes lootsDM of LootDM values.
        case 28:
          if (field.Type == TType.Map) {
            {
              TMap _map83 = iprot.ReadMapBegin();
              lootsDM = new Dictionary<string, LootDM>();
              for( int _i84 = 0; _i84 < _map83.Count; ++_i84)
              {
                string _key85;
                LootDM _val86;
                _key85 = iprot.ReadString();
                _val86 = new LootDM();
                _val86.Read(iprot);
                lootsDM[_key85] = _val86;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 29 becomes rewardsDM of RewardDM values.
        case 29:
          if (field.Type == TType.Map) {
            {
              TMap _map87 = iprot.ReadMapBegin();
              rewardsDM = new Dictionary<string, RewardDM>();
              for( int _i88 = 0; _i88 < _map87.Count; ++_i88)
              {
                string _key89;
                RewardDM _val90;
                _key89 = iprot.ReadString();
                _val90 = new RewardDM();
                _val90.Read(iprot);
                rewardsDM[_key89] = _val90;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 30 becomes currenciesDM of CurrencyDM values.
        case 30:
          if (field.Type == TType.Map) {
            {
              TMap _map91 = iprot.ReadMapBegin();
              currenciesDM = new Dictionary<string, CurrencyDM>();
              for( int _i92 = 0; _i92 < _map91.Count; ++_i92)
              {
                string _key93;
                CurrencyDM _val94;
                _key93 = iprot.ReadString();
                _val94 = new CurrencyDM();
                _val94.Read(iprot);
                currenciesDM[_key93] = _val94;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 31 fills heroTreasuresDM, a dictionary distinct from treasuresDM. IDs 32 and 33
        // have no case.
        case 31:
          if (field.Type == TType.Map) {
            {
              TMap _map95 = iprot.ReadMapBegin();
              heroTreasuresDM = new Dictionary<string, TreasureDM>();
              for( int _i96 = 0; _i96 < _map95.Count; ++_i96)
              {
                string _key97;
                TreasureDM _val98;
                _key97 = iprot.ReadString();
                _val98 = new TreasureDM();
                _val98.Read(iprot);
                heroTreasuresDM[_key97] = _val98;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 34 becomes normalStoreDM of NormalStoreDM values.
        case 34:
          if (field.Type == TType.Map) {
            {
              TMap _map99 = iprot.ReadMapBegin();
              normalStoreDM = new Dictionary<string, NormalStoreDM>();
              for( int _i100 = 0; _i100 < _map99.Count; ++_i100)
              {
                string _key101;
                NormalStoreDM _val102;
                _key101 = iprot.ReadString();
                _val102 = new NormalStoreDM();
                _val102.Read(iprot);
                normalStoreDM[_key101] = _val102;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 35 becomes gachaBoxesDM of GachaBoxDM values.
        case 35:
          if (field.Type == TType.Map) {
            {
              TMap _map103 = iprot.ReadMapBegin();
              gachaBoxesDM = new Dictionary<string, GachaBoxDM>();
              for( int _i104 = 0; _i104 < _map103.Count; ++_i104)
              {
                string _key105;
                GachaBoxDM _val106;
                _key105 = iprot.ReadString();
                _val106 = new GachaBoxDM();
                _val106.Read(iprot);
                gachaBoxesDM[_key105] = _val106;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 36 fills gachaRewardsDM with GachaBoxContentDM entries; field 51 uses the same
        // element type. ID 37 has no case.
        case 36:
          if (field.Type == TType.Map) {
            {
              TMap _map107 = iprot.ReadMapBegin();
              gachaRewardsDM = new Dictionary<string, GachaBoxContentDM>();
              for( int _i108 = 0; _i108 < _map107.Count; ++_i108)
              {
                string _key109;
                GachaBoxContentDM _val110;
                _key109 = iprot.ReadString();
                _val110 = new GachaBoxContentDM();
                _val110.Read(iprot);
                gachaRewardsDM[_key109] = _val110;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 38 is a single StoreConfigDM struct, replaced on each occurrence.
        case 38:
          if (field.Type == TType.Struct) {
            storeConfigDM = new StoreConfigDM();
            storeConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 39 becomes arenaStoreItemsDM of ArenaStoreItemDM values.
        case 39:
          if (field.Type == TType.Map) {
            {
              TMap _map111 = iprot.ReadMapBegin();
              arenaStoreItemsDM = new Dictionary<string, ArenaStoreItemDM>();
              for( int _i112 = 0; _i112 < _map111.Count; ++_i112)
              {
                string _key113;
                ArenaStoreItemDM _val114;
                _key113 = iprot.ReadString();
                _val114 = new ArenaStoreItemDM();
                _val114.Read(iprot);
                arenaStoreItemsDM[_key113] = _val114;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 40 is a single PlayerLevelConfigDM struct.
        case 40:
          if (field.Type == TType.Struct) {
            playerLevelConfigDM = new PlayerLevelConfigDM();
            playerLevelConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 41 is the first list field; the list cases below follow the same pattern and
        // produce arrays, not dictionaries.
        case 41:
          if (field.Type == TType.List) {
            {
              // The list header gives the element count. Its element type code is not checked, so
              // every element is read as a struct.
              TList _list115 = iprot.ReadListBegin();
              // The array is sized once from the header count. A count of 0 gives an empty array,
              // and a negative count makes the array allocation throw OverflowException.
              playerLevelExpRequirementDM = new PlayerLevelExpRequirementDM[_list115.Count];
              for( int _i116 = 0; _i116 < _list115.Count; ++_i116)
              {
                // Each slot needs a new instance before Read; otherwise the slot would still be
                // null and the Read call would throw.
                playerLevelExpRequirementDM[_i116] = new PlayerLevelExpRequirementDM();
                playerLevelExpRequirementDM[_i116].Read(iprot);
              }
              // Closes the list after exactly Count elements, so the element count written must
              // match what follows.
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 42 becomes pvpRewardsDM of PvpRewardDM values. ID 43 has no case.
        case 42:
          if (field.Type == TType.Map) {
            {
              TMap _map117 = iprot.ReadMapBegin();
              pvpRewardsDM = new Dictionary<string, PvpRewardDM>();
              for( int _i118 = 0; _i118 < _map117.Count; ++_i118)
              {
                string _key119;
                PvpRewardDM _val120;
                _key119 = iprot.ReadString();
                _val120 = new PvpRewardDM();
                _val120.Read(iprot);
                pvpRewardsDM[_key119] = _val120;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 44 becomes botPlayersDM of BotPlayerDM values.
        case 44:
          if (field.Type == TType.Map) {
            {
              TMap _map121 = iprot.ReadMapBegin();
              botPlayersDM = new Dictionary<string, BotPlayerDM>();
              for( int _i122 = 0; _i122 < _map121.Count; ++_i122)
              {
                string _key123;
                BotPlayerDM _val124;
                _key123 = iprot.ReadString();
                _val124 = new BotPlayerDM();
                _val124.Read(iprot);
                botPlayersDM[_key123] = _val124;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 45 is a list read into the arenaLeaguesDM array, keeping sender order.
        case 45:
          if (field.Type == TType.List) {
            {
              TList _list125 = iprot.ReadListBegin();
              arenaLeaguesDM = new ArenaLeaguesDM[_list125.Count];
              for( int _i126 = 0; _i126 < _list125.Count; ++_i126)
              {
                arenaLeaguesDM[_i126] = new ArenaLeaguesDM();
                arenaLeaguesDM[_i126].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 46 is a list read into coinStoreOffersDM, one new CoinStoreOfferDM per slot.
        case 46:
          if (field.Type == TType.List) {
            {
              TList _list127 = iprot.ReadListBegin();
              coinStoreOffersDM = new CoinStoreOfferDM[_list127.Count];
              for( int _i128 = 0; _i128 < _list127.Count; ++_i128)
              {
                coinStoreOffersDM[_i128] = new CoinStoreOfferDM();
                coinStoreOffersDM[_i128].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 47 becomes tutorialEventsDM of TutorialEventDM values.
        case 47:
          if (field.Type == TType.Map) {
            {
              TMap _map129 = iprot.ReadMapBegin();
              tutorialEventsDM = new Dictionary<string, TutorialEventDM>();
              for( int _i130 = 0; _i130 < _map129.Count; ++_i130)
              {
                string _key131;
                TutorialEventDM _val132;
                _key131 = iprot.ReadString();
                _val132 = new TutorialEventDM();
                _val132.Read(iprot);
                tutorialEventsDM[_key131] = _val132;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 48 becomes arenaRewardsDM of ArenaRewardDM values.
        case 48:
          if (field.Type == TType.Map) {
            {
              TMap _map133 = iprot.ReadMapBegin();
              arenaRewardsDM = new Dictionary<string, ArenaRewardDM>();
              for( int _i134 = 0; _i134 < _map133.Count; ++_i134)
              {
                string _key135;
                ArenaRewardDM _val136;
                _key135 = iprot.ReadString();
                _val136 = new ArenaRewardDM();
                _val136.Read(iprot);
                arenaRewardsDM[_key135] = _val136;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 49 becomes arenaWeeklyRewardsDM of ArenaWeeklyRewardDM values.
        case 49:
          if (field.Type == TType.Map) {
            {
              TMap _map137 = iprot.ReadMapBegin();
              arenaWeeklyRewardsDM = new Dictionary<string, ArenaWeeklyRewardDM>();
              for( int _i138 = 0; _i138 < _map137.Count; ++_i138)
              {
                string _key139;
                ArenaWeeklyRewardDM _val140;
                _key139 = iprot.ReadString();
                _val140 = new ArenaWeeklyRewardDM();
                _val140.Read(iprot);
                arenaWeeklyRewardsDM[_key139] = _val140;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 50 becomes seasonWeeksDM of SeasonWeekDM values.
        case 50:
          if (field.Type == TType.Map) {
            {
              TMap _map141 = iprot.ReadMapBegin();
              seasonWeeksDM = new Dictionary<string, SeasonWeekDM>();
              for( int _i142 = 0; _i142 < _map141.Count; ++_i142)
              {
                string _key143;
                SeasonWeekDM _val144;
                _key143 = iprot.ReadString();
                _val144 = new SeasonWeekDM();
                _val144.Read(iprot);
                seasonWeeksDM[_key143] = _val144;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 51 fills premiumGachaRewardsDM, separate from field 36 though both hold
        // GachaBoxContentDM. ID 52 has no case.
        case 51:
          if (field.Type == TType.Map) {
            {
              TMap _map145 = iprot.ReadMapBegin();
              premiumGachaRewardsDM = new Dictionary<string, GachaBoxContentDM>();
              for( int _i146 = 0; _i146 < _map145.Count; ++_i146)
              {
                string _key147;
                GachaBoxContentDM _val148;
                _key147 = iprot.ReadString();
                _val148 = new GachaBoxContentDM();
                _val148.Read(iprot);
                premiumGachaRewardsDM[_key147] = _val148;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 53 is a list read into ticketStoreOffersDM.
        case 53:
          if (field.Type == TType.List) {
            {
              TList _list149 = iprot.ReadListBegin();
              ticketStoreOffersDM = new TicketStoreOfferDM[_list149.Count];
              for( int _i150 = 0; _i150 < _list149.Count; ++_i150)
              {
                ticketStoreOffersDM[_i150] = new TicketStoreOfferDM();
                ticketStoreOffersDM[_i150].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 54 is a list read into gemStoreOffersDM.
        case 54:
          if (field.Type == TType.List) {
            {
              TList _list151 = iprot.ReadListBegin();
              gemStoreOffersDM = new GemStoreOfferDM[_list151.Count];
              for( int _i152 = 0; _i152 < _list151.Count; ++_i152)
              {
                gemStoreOffersDM[_i152] = new GemStoreOfferDM();
                gemStoreOffersDM[_i152].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 55 becomes rankUpsDM of RankUpDM values.
        case 55:
          if (field.Type == TType.Map) {
            {
              TMap _map153 = iprot.ReadMapBegin();
              rankUpsDM = new Dictionary<string, RankUpDM>();
              for( int _i154 = 0; _i154 < _map153.Count; ++_i154)
              {
                string _key155;
                RankUpDM _val156;
                _key155 = iprot.ReadString();
                _val156 = new RankUpDM();
                _val156.Read(iprot);
                rankUpsDM[_key155] = _val156;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 56 becomes rankUpDataDM of RankUpDataDM values.
        case 56:
          if (field.Type == TType.Map) {
            {
              TMap _map157 = iprot.ReadMapBegin();
              rankUpDataDM = new Dictionary<string, RankUpDataDM>();
              for( int _i158 = 0; _i158 < _map157.Count; ++_i158)
              {
                string _key159;
                RankUpDataDM _val160;
                _key159 = iprot.ReadString();
                _val160 = new RankUpDataDM();
                _val160.Read(iprot);
                rankUpDataDM[_key159] = _val160;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 57 becomes heroesGrowthDM of HeroGrowthDM values.
        case 57:
          if (field.Type == TType.Map) {
            {
              TMap _map161 = iprot.ReadMapBegin();
              heroesGrowthDM = new Dictionary<string, HeroGrowthDM>();
              for( int _i162 = 0; _i162 < _map161.Count; ++_i162)
              {
                string _key163;
                HeroGrowthDM _val164;
                _key163 = iprot.ReadString();
                _val164 = new HeroGrowthDM();
                _val164.Read(iprot);
                heroesGrowthDM[_key163] = _val164;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 58 becomes evolveRequirementsDM of EvolveRequirementsDM values.
        case 58:
          if (field.Type == TType.Map) {
            {
              TMap _map165 = iprot.ReadMapBegin();
              evolveRequirementsDM = new Dictionary<string, EvolveRequirementsDM>();
              for( int _i166 = 0; _i166 < _map165.Count; ++_i166)
              {
                string _key167;
                EvolveRequirementsDM _val168;
                _key167 = iprot.ReadString();
                _val168 = new EvolveRequirementsDM();
                _val168.Read(iprot);
                evolveRequirementsDM[_key167] = _val168;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 59 is a list read into botSelectionTolerancesDM, an array of
        // BotSelectionTolerance.
        case 59:
          if (field.Type == TType.List) {
            {
              TList _list169 = iprot.ReadListBegin();
              botSelectionTolerancesDM = new BotSelectionTolerance[_list169.Count];
              for( int _i170 = 0; _i170 < _list169.Count; ++_i170)
              {
                botSelectionTolerancesDM[_i170] = new BotSelectionTolerance();
                botSelectionTolerancesDM[_i170].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 60 becomes lootHeroesDM of LootHeroesDM values.
        case 60:
          if (field.Type == TType.Map) {
            {
              TMap _map171 = iprot.ReadMapBegin();
              lootHeroesDM = new Dictionary<string, LootHeroesDM>();
              for( int _i172 = 0; _i172 < _map171.Count; ++_i172)
              {
                string _key173;
                LootHeroesDM _val174;
                _key173 = iprot.ReadString();
                _val174 = new LootHeroesDM();
                _val174.Read(iprot);
                lootHeroesDM[_key173] = _val174;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 61 is a list read into pvpStageTiersDM in sender order.
        case 61:
          if (field.Type == TType.List) {
            {
              TList _list175 = iprot.ReadListBegin();
              pvpStageTiersDM = new PvpStageTierDM[_list175.Count];
              for( int _i176 = 0; _i176 < _list175.Count; ++_i176)
              {
                pvpStageTiersDM[_i176] = new PvpStageTierDM();
                pvpStageTiersDM[_i176].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 62 is a list read into heartStoreOffersDM. IDs 63 through 69 have no case.
        case 62:
          if (field.Type == TType.List) {
            {
              TList _list177 = iprot.ReadListBegin();
              heartStoreOffersDM = new HeartStoreOfferDM[_list177.Count];
              for( int _i178 = 0; _i178 < _list177.Count; ++_i178)
              {
                heartStoreOffersDM[_i178] = new HeartStoreOfferDM();
                heartStoreOffersDM[_i178].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 70 becomes promoNotificationsDM of PromoNotificationDM values.
        case 70:
          if (field.Type == TType.Map) {
            {
              TMap _map179 = iprot.ReadMapBegin();
              promoNotificationsDM = new Dictionary<string, PromoNotificationDM>();
              for( int _i180 = 0; _i180 < _map179.Count; ++_i180)
              {
                string _key181;
                PromoNotificationDM _val182;
                _key181 = iprot.ReadString();
                _val182 = new PromoNotificationDM();
                _val182.Read(iprot);
                promoNotificationsDM[_key181] = _val182;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 98 is the single GeneralConfigDM struct.
        case 98:
          if (field.Type == TType.Struct) {
            generalConfigDM = new GeneralConfigDM();
            generalConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 100 becomes worldsDM of WorldDM values.
        case 100:
          if (field.Type == TType.Map) {
            {
              TMap _map183 = iprot.ReadMapBegin();
              worldsDM = new Dictionary<string, WorldDM>();
              for( int _i184 = 0; _i184 < _map183.Count; ++_i184)
              {
                string _key185;
                WorldDM _val186;
                _key185 = iprot.ReadString();
                _val186 = new WorldDM();
                _val186.Read(iprot);
                worldsDM[_key185] = _val186;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 101 is a single struct whose type is DefaultDeckConfig, without the DM suffix the
        // field name carries.
        case 101:
          if (field.Type == TType.Struct) {
            defaultDeckConfigDM = new DefaultDeckConfig();
            defaultDeckConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 102 is a list read into pveLootAmountsDM.
        case 102:
          if (field.Type == TType.List) {
            {
              TList _list187 = iprot.ReadListBegin();
              pveLootAmountsDM = new PveLootAmountDM[_list187.Count];
              for( int _i188 = 0; _i188 < _list187.Count; ++_i188)
              {
                pveLootAmountsDM[_i188] = new PveLootAmountDM();
                pveLootAmountsDM[_i188].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 103 is a list read into bucketMatchMakingInfos.
        case 103:
          if (field.Type == TType.List) {
            {
              TList _list189 = iprot.ReadListBegin();
              bucketMatchMakingInfos = new BucketMatchMakingInfo[_list189.Count];
              for( int _i190 = 0; _i190 < _list189.Count; ++_i190)
              {
                bucketMatchMakingInfos[_i190] = new BucketMatchMakingInfo();
                bucketMatchMakingInfos[_i190].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 104 is a list read into the minBattleScoreDM array, despite the singular name.
        case 104:
          if (field.Type == TType.List) {
            {
              TList _list191 = iprot.ReadListBegin();
              minBattleScoreDM = new MinBattleScoreDM[_list191.Count];
              for( int _i192 = 0; _i192 < _list191.Count; ++_i192)
              {
                minBattleScoreDM[_i192] = new MinBattleScoreDM();
                minBattleScoreDM[_i192].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 110 becomes heroPowerRaritiesDM of HeroPowerRarityDM values.
        case 110:
          if (field.Type == TType.Map) {
            {
              TMap _map193 = iprot.ReadMapBegin();
              heroPowerRaritiesDM = new Dictionary<string, HeroPowerRarityDM>();
              for( int _i194 = 0; _i194 < _map193.Count; ++_i194)
              {
                string _key195;
                HeroPowerRarityDM _val196;
                _key195 = iprot.ReadString();
                _val196 = new HeroPowerRarityDM();
                _val196.Read(iprot);
                heroPowerRaritiesDM[_key195] = _val196;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 111 is a list read into heroPowerRankUpsDM.
        case 111:
          if (field.Type == TType.List) {
            {
              TList _list197 = iprot.ReadListBegin();
              heroPowerRankUpsDM = new HeroPowerRankUpDM[_list197.Count];
              for( int _i198 = 0; _i198 < _list197.Count; ++_i198)
              {
                heroPowerRankUpsDM[_i198] = new HeroPowerRankUpDM();
                heroPowerRankUpsDM[_i198].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 154 is a list read into arenaPointsBonuses.
        case 154:
          if (field.Type == TType.List) {
            {
              TList _list199 = iprot.ReadListBegin();
              arenaPointsBonuses = new ArenaPointsBonus[_list199.Count];
              for( int _i200 = 0; _i200 < _list199.Count; ++_i200)
              {
                arenaPointsBonuses[_i200] = new ArenaPointsBonus();
                arenaPointsBonuses[_i200].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 155 becomes firstSessionBotsDM of FirstSessionBotDM values.
        case 155:
          if (field.Type == TType.Map) {
            {
              TMap _map201 = iprot.ReadMapBegin();
              firstSessionBotsDM = new Dictionary<string, FirstSessionBotDM>();
              for( int _i202 = 0; _i202 < _map201.Count; ++_i202)
              {
                string _key203;
                FirstSessionBotDM _val204;
                _key203 = iprot.ReadString();
                _val204 = new FirstSessionBotDM();
                _val204.Read(iprot);
                firstSessionBotsDM[_key203] = _val204;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 200 becomes pveChaptersDM of PveChapterDM values.
        case 200:
          if (field.Type == TType.Map) {
            {
              TMap _map205 = iprot.ReadMapBegin();
              pveChaptersDM = new Dictionary<string, PveChapterDM>();
              for( int _i206 = 0; _i206 < _map205.Count; ++_i206)
              {
                string _key207;
                PveChapterDM _val208;
                _key207 = iprot.ReadString();
                _val208 = new PveChapterDM();
                _val208.Read(iprot);
                pveChaptersDM[_key207] = _val208;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 201 becomes pveRewardSetsDM of PveRewardSetDM values.
        case 201:
          if (field.Type == TType.Map) {
            {
              TMap _map209 = iprot.ReadMapBegin();
              pveRewardSetsDM = new Dictionary<string, PveRewardSetDM>();
              for( int _i210 = 0; _i210 < _map209.Count; ++_i210)
              {
                string _key211;
                PveRewardSetDM _val212;
                _key211 = iprot.ReadString();
                _val212 = new PveRewardSetDM();
                _val212.Read(iprot);
                pveRewardSetsDM[_key211] = _val212;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 202 becomes terrainsDM of TerrainDM values.
        case 202:
          if (field.Type == TType.Map) {
            {
              TMap _map213 = iprot.ReadMapBegin();
              terrainsDM = new Dictionary<string, TerrainDM>();
              for( int _i214 = 0; _i214 < _map213.Count; ++_i214)
              {
                string _key215;
                TerrainDM _val216;
                _key215 = iprot.ReadString();
                _val216 = new TerrainDM();
                _val216.Read(iprot);
                terrainsDM[_key215] = _val216;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 203 becomes pveStagesDM of PveStageDM values.
        case 203:
          if (field.Type == TType.Map) {
            {
              TMap _map217 = iprot.ReadMapBegin();
              pveStagesDM = new Dictionary<string, PveStageDM>();
              for( int _i218 = 0; _i218 < _map217.Count; ++_i218)
              {
                string _key219;
                PveStageDM _val220;
                _key219 = iprot.ReadString();
                _val220 = new PveStageDM();
                _val220.Read(iprot);
                pveStagesDM[_key219] = _val220;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 204 becomes pveStageDataDM of PveStageDataDM values.
        case 204:
          if (field.Type == TType.Map) {
            {
              TMap _map221 = iprot.ReadMapBegin();
              pveStageDataDM = new Dictionary<string, PveStageDataDM>();
              for( int _i222 = 0; _i222 < _map221.Count; ++_i222)
              {
                string _key223;
                PveStageDataDM _val224;
                _key223 = iprot.ReadString();
                _val224 = new PveStageDataDM();
                _val224.Read(iprot);
                pveStageDataDM[_key223] = _val224;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 205 becomes pveRewardsDM of PveRewardDM values.
        case 205:
          if (field.Type == TType.Map) {
            {
              TMap _map225 = iprot.ReadMapBegin();
              pveRewardsDM = new Dictionary<string, PveRewardDM>();
              for( int _i226 = 0; _i226 < _map225.Count; ++_i226)
              {
                string _key227;
                PveRewardDM _val228;
                _key227 = iprot.ReadString();
                _val228 = new PveRewardDM();
                _val228.Read(iprot);
                pveRewardsDM[_key227] = _val228;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 206 becomes dialogSetDM of DialogSetDM values.
        case 206:
          if (field.Type == TType.Map) {
            {
              TMap _map229 = iprot.ReadMapBegin();
              dialogSetDM = new Dictionary<string, DialogSetDM>();
              for( int _i230 = 0; _i230 < _map229.Count; ++_i230)
              {
                string _key231;
                DialogSetDM _val232;
                _key231 = iprot.ReadString();
                _val232 = new DialogSetDM();
                _val232.Read(iprot);
                dialogSetDM[_key231] = _val232;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 207 becomes dialogDM of DialogDM values.
        case 207:
          if (field.Type == TType.Map) {
            {
              TMap _map233 = iprot.ReadMapBegin();
              dialogDM = new Dictionary<string, DialogDM>();
              for( int _i234 = 0; _i234 < _map233.Count; ++_i234)
              {
                string _key235;
                DialogDM _val236;
                _key235 = iprot.ReadString();
                _val236 = new DialogDM();
                _val236.Read(iprot);
                dialogDM[_key235] = _val236;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 208 is the single PveConfigDM struct.
        case 208:
          if (field.Type == TType.Struct) {
            pveConfigDM = new PveConfigDM();
            pveConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 209 is a list read into initialbattleScoresDM.
        case 209:
          if (field.Type == TType.List) {
            {
              TList _list237 = iprot.ReadListBegin();
              initialbattleScoresDM = new InitialBattleScoreDM[_list237.Count];
              for( int _i238 = 0; _i238 < _list237.Count; ++_i238)
              {
                initialbattleScoresDM[_i238] = new InitialBattleScoreDM();
                initialbattleScoresDM[_i238].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 210 becomes pvpCurrencyRewardsDM of PvpCurrencyRewardDM values.
        case 210:
          if (field.Type == TType.Map) {
            {
              TMap _map239 = iprot.ReadMapBegin();
              pvpCurrencyRewardsDM = new Dictionary<string, PvpCurrencyRewardDM>();
              for( int _i240 = 0; _i240 < _map239.Count; ++_i240)
              {
                string _key241;
                PvpCurrencyRewardDM _val242;
                _key241 = iprot.ReadString();
                _val242 = new PvpCurrencyRewardDM();
                _val242.Read(iprot);
                pvpCurrencyRewardsDM[_key241] = _val242;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 305 becomes dailyRewardsDM. The case order here has no effect on matching, because
        // the switch picks a case by value, not by position.
        case 305:
          if (field.Type == TType.Map) {
            {
              TMap _map243 = iprot.ReadMapBegin();
              dailyRewardsDM = new Dictionary<string, DailyRewardDM>();
              for( int _i244 = 0; _i244 < _map243.Count; ++_i244)
              {
                string _key245;
                DailyRewardDM _val246;
                _key245 = iprot.ReadString();
                _val246 = new DailyRewardDM();
                _val246.Read(iprot);
                dailyRewardsDM[_key245] = _val246;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 306 becomes dailyBonusSetsDM of DailyBonusSetDM values.
        case 306:
          if (field.Type == TType.Map) {
            {
              TMap _map247 = iprot.ReadMapBegin();
              dailyBonusSetsDM = new Dictionary<string, DailyBonusSetDM>();
              for( int _i248 = 0; _i248 < _map247.Count; ++_i248)
              {
                string _key249;
                DailyBonusSetDM _val250;
                _key249 = iprot.ReadString();
                _val250 = new DailyBonusSetDM();
                _val250.Read(iprot);
                dailyBonusSetsDM[_key249] = _val250;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 307 becomes consecutiveLoginBonusDM of ConsecutiveLoginBonusDM values.
        case 307:
          if (field.Type == TType.Map) {
            {
              TMap _map251 = iprot.ReadMapBegin();
              consecutiveLoginBonusDM = new Dictionary<string, ConsecutiveLoginBonusDM>();
              for( int _i252 = 0; _i252 < _map251.Count; ++_i252)
              {
                string _key253;
                ConsecutiveLoginBonusDM _val254;
                _key253 = iprot.ReadString();
                _val254 = new ConsecutiveLoginBonusDM();
                _val254.Read(iprot);
                consecutiveLoginBonusDM[_key253] = _val254;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 308 is the single DailyBonusConfigDM struct.
        case 308:
          if (field.Type == TType.Struct) {
            dailyBonusConfigDM = new DailyBonusConfigDM();
            dailyBonusConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 250 sits after 308 in this switch, and it is still matched by ID whenever it
        // arrives.
        case 250:
          if (field.Type == TType.Struct) {
            playerTaskConfigDM = new PlayerTaskConfigDM();
            playerTaskConfigDM.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 251 becomes playerTaskCategoriesDM of PlayerTaskCategoryDM values.
        case 251:
          if (field.Type == TType.Map) {
            {
              TMap _map255 = iprot.ReadMapBegin();
              playerTaskCategoriesDM = new Dictionary<string, PlayerTaskCategoryDM>();
              for( int _i256 = 0; _i256 < _map255.Count; ++_i256)
              {
                string _key257;
                PlayerTaskCategoryDM _val258;
                _key257 = iprot.ReadString();
                _val258 = new PlayerTaskCategoryDM();
                _val258.Read(iprot);
                playerTaskCategoriesDM[_key257] = _val258;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 252 becomes playerTasksDM of PlayerTaskDM values.
        case 252:
          if (field.Type == TType.Map) {
            {
              TMap _map259 = iprot.ReadMapBegin();
              playerTasksDM = new Dictionary<string, PlayerTaskDM>();
              for( int _i260 = 0; _i260 < _map259.Count; ++_i260)
              {
                string _key261;
                PlayerTaskDM _val262;
                _key261 = iprot.ReadString();
                _val262 = new PlayerTaskDM();
                _val262.Read(iprot);
                playerTasksDM[_key261] = _val262;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 351 becomes stepContentsDM of StepContentDM values.
        case 351:
          if (field.Type == TType.Map) {
            {
              TMap _map263 = iprot.ReadMapBegin();
              stepContentsDM = new Dictionary<string, StepContentDM>();
              for( int _i264 = 0; _i264 < _map263.Count; ++_i264)
              {
                string _key265;
                StepContentDM _val266;
                _key265 = iprot.ReadString();
                _val266 = new StepContentDM();
                _val266.Read(iprot);
                stepContentsDM[_key265] = _val266;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 352 becomes sequenceContentsDM of SequenceContentDM values.
        case 352:
          if (field.Type == TType.Map) {
            {
              TMap _map267 = iprot.ReadMapBegin();
              sequenceContentsDM = new Dictionary<string, SequenceContentDM>();
              for( int _i268 = 0; _i268 < _map267.Count; ++_i268)
              {
                string _key269;
                SequenceContentDM _val270;
                _key269 = iprot.ReadString();
                _val270 = new SequenceContentDM();
                _val270.Read(iprot);
                sequenceContentsDM[_key269] = _val270;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 353 becomes gachaContentsDM of GachaContentDM values.
        case 353:
          if (field.Type == TType.Map) {
            {
              TMap _map271 = iprot.ReadMapBegin();
              gachaContentsDM = new Dictionary<string, GachaContentDM>();
              for( int _i272 = 0; _i272 < _map271.Count; ++_i272)
              {
                string _key273;
                GachaContentDM _val274;
                _key273 = iprot.ReadString();
                _val274 = new GachaContentDM();
                _val274.Read(iprot);
                gachaContentsDM[_key273] = _val274;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 354 becomes storeCategoriesDM of StoreCategoryDM values.
        case 354:
          if (field.Type == TType.Map) {
            {
              TMap _map275 = iprot.ReadMapBegin();
              storeCategoriesDM = new Dictionary<string, StoreCategoryDM>();
              for( int _i276 = 0; _i276 < _map275.Count; ++_i276)
              {
                string _key277;
                StoreCategoryDM _val278;
                _key277 = iprot.ReadString();
                _val278 = new StoreCategoryDM();
                _val278.Read(iprot);
                storeCategoriesDM[_key277] = _val278;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 355 becomes storeOffersDM of StoreOfferDM values.
        case 355:
          if (field.Type == TType.Map) {
            {
              TMap _map279 = iprot.ReadMapBegin();
              storeOffersDM = new Dictionary<string, StoreOfferDM>();
              for( int _i280 = 0; _i280 < _map279.Count; ++_i280)
              {
                string _key281;
                StoreOfferDM _val282;
                _key281 = iprot.ReadString();
                _val282 = new StoreOfferDM();
                _val282.Read(iprot);
                storeOffersDM[_key281] = _val282;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 360 becomes towerGrowthSetsDM of TowerGrowthSetDM values.
        case 360:
          if (field.Type == TType.Map) {
            {
              TMap _map283 = iprot.ReadMapBegin();
              towerGrowthSetsDM = new Dictionary<string, TowerGrowthSetDM>();
              for( int _i284 = 0; _i284 < _map283.Count; ++_i284)
              {
                string _key285;
                TowerGrowthSetDM _val286;
                _key285 = iprot.ReadString();
                _val286 = new TowerGrowthSetDM();
                _val286.Read(iprot);
                towerGrowthSetsDM[_key285] = _val286;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 361 is a list read into towerLevelsDM.
        case 361:
          if (field.Type == TType.List) {
            {
              TList _list287 = iprot.ReadListBegin();
              towerLevelsDM = new TowerLevelDM[_list287.Count];
              for( int _i288 = 0; _i288 < _list287.Count; ++_i288)
              {
                towerLevelsDM[_i288] = new TowerLevelDM();
                towerLevelsDM[_i288].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 362 becomes towerUpgradeDataDM of TowerUpgradeDataDM values.
        case 362:
          if (field.Type == TType.Map) {
            {
              TMap _map289 = iprot.ReadMapBegin();
              towerUpgradeDataDM = new Dictionary<string, TowerUpgradeDataDM>();
              for( int _i290 = 0; _i290 < _map289.Count; ++_i290)
              {
                string _key291;
                TowerUpgradeDataDM _val292;
                _key291 = iprot.ReadString();
                _val292 = new TowerUpgradeDataDM();
                _val292.Read(iprot);
                towerUpgradeDataDM[_key291] = _val292;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 363 becomes towerUpgradeSetsDM of TowerUpgradeSetDM values.
        case 363:
          if (field.Type == TType.Map) {
            {
              TMap _map293 = iprot.ReadMapBegin();
              towerUpgradeSetsDM = new Dictionary<string, TowerUpgradeSetDM>();
              for( int _i294 = 0; _i294 < _map293.Count; ++_i294)
              {
                string _key295;
                TowerUpgradeSetDM _val296;
                _key295 = iprot.ReadString();
                _val296 = new TowerUpgradeSetDM();
                _val296.Read(iprot);
                towerUpgradeSetsDM[_key295] = _val296;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 364 becomes xPItemsDM of XPItemDM values.
        case 364:
          if (field.Type == TType.Map) {
            {
              TMap _map297 = iprot.ReadMapBegin();
              xPItemsDM = new Dictionary<string, XPItemDM>();
              for( int _i298 = 0; _i298 < _map297.Count; ++_i298)
              {
                string _key299;
                XPItemDM _val300;
                _key299 = iprot.ReadString();
                _val300 = new XPItemDM();
                _val300.Read(iprot);
                xPItemsDM[_key299] = _val300;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Field 365 is the highest ID handled and becomes friendLootRewardsDM.
        case 365:
          if (field.Type == TType.Map) {
            {
              TMap _map301 = iprot.ReadMapBegin();
              friendLootRewardsDM = new Dictionary<string, FriendLootRewardDM>();
              for( int _i302 = 0; _i302 < _map301.Count; ++_i302)
              {
                string _key303;
                FriendLootRewardDM _val304;
                _key303 = iprot.ReadString();
                _val304 = new FriendLootRewardDM();
                _val304.Read(iprot);
                friendLootRewardsDM[_key303] = _val304;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Any ID without a case, such as 2 through 9, 17, 27 or 43, is consumed by its declared
          // type and dropped. A sender with extra fields can therefore still be read, but those
          // values are lost.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs after every handled or skipped field, keeping the protocol's field framing balanced
      // before the next header.
      iprot.ReadFieldEnd();
    }
    // Closes the struct opened at the top; an enclosing reader continues from here.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits all fields unconditionally in a fixed sequence, so every field must be non-null. A null
  /// field or element throws NullReferenceException partway through, after earlier fields are
  /// already in the protocol, which leaves partial output. An object whose Read saw only some
  /// fields cannot be written back until the rest are set.
  /// </summary>
  public void Write(TProtocol oprot) {
    // The struct name is handed to the protocol; Read never checks it.
    TStruct struc = new TStruct("ServerDataModel");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field. Name, Type and ID must all be reset before each
    // WriteFieldBegin; a block that skipped resetting Type would send the previous field's type
    // under its own ID.
    TField field = new TField();
    // Field 1 is written as a struct and matched by case 1 in Read.
    field.Name = "infoDM";
    field.Type = TType.Struct;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    // infoDM writes its own nested fields and Stop. If it is null, this throws after the field
    // header has been emitted.
    infoDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 10 is written as a map, the layout every map block below repeats.
    field.Name = "areasDM";
    field.Type = TType.Map;
    field.ID = 10;
    oprot.WriteFieldBegin(field);
    {
      // The header declares string keys, struct values and Count. The reader loops exactly Count
      // times, so a map with 2 entries is sent as header(2), key1, value1, key2, value2, map end.
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, areasDM.Count));
      // Entry order follows the dictionary's key enumeration, which Dictionary does not promise.
      // Changing areasDM during this loop throws InvalidOperationException. Each value is fetched
      // again by key for its Write.
      foreach (string _iter305 in areasDM.Keys)
      {
        oprot.WriteString(_iter305);
        // A null value stored under a key throws here, after its key string has already been
        // written.
        areasDM[_iter305].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 11, a struct, pairs with case 11 in Read.
    field.Name = "entityInfoDM";
    field.Type = TType.Struct;
    field.ID = 11;
    oprot.WriteFieldBegin(field);
    entityInfoDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 12 sends heroesDM; its keys and CharacterDM values mirror case 12.
    field.Name = "heroesDM";
    field.Type = TType.Map;
    field.ID = 12;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, heroesDM.Count));
      foreach (string _iter306 in heroesDM.Keys)
      {
        oprot.WriteString(_iter306);
        heroesDM[_iter306].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 13 sends monstersDM under its own ID, so it is never confused with field 12.
    field.Name = "monstersDM";
    field.Type = TType.Map;
    field.ID = 13;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, monstersDM.Count));
      foreach (string _iter307 in monstersDM.Keys)
      {
        oprot.WriteString(_iter307);
        monstersDM[_iter307].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 14 sends stagesDM as a string-to-struct map.
    field.Name = "stagesDM";
    field.Type = TType.Map;
    field.ID = 14;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, stagesDM.Count));
      foreach (string _iter308 in stagesDM.Keys)
      {
        oprot.WriteString(_iter308);
        stagesDM[_iter308].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 15 sends wavesDM.
    field.Name = "wavesDM";
    field.Type = TType.Map;
    field.ID = 15;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, wavesDM.Count));
      foreach (string _iter309 in wavesDM.Keys)
      {
        oprot.WriteString(_iter309);
        wavesDM[_iter309].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 16 sends enemyFlowsDM; no field 17 is ever written.
    field.Name = "enemyFlowsDM";
    field.Type = TType.Map;
    field.ID = 16;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, enemyFlowsDM.Count));
      foreach (string _iter310 in enemyFlowsDM.Keys)
      {
        oprot.WriteString(_iter310);
        enemyFlowsDM[_iter310].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 18 sends resourceCapDM.
    field.Name = "resourceCapDM";
    field.Type = TType.Map;
    field.ID = 18;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, resourceCapDM.Count));
      foreach (string _iter311 in resourceCapDM.Keys)
      {
        oprot.WriteString(_iter311);
        resourceCapDM[_iter311].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 19 sends tacticsDM.
    field.Name = "tacticsDM";
    field.Type = TType.Map;
    field.ID = 19;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, tacticsDM.Count));
      foreach (string _iter312 in tacticsDM.Keys)
      {
        oprot.WriteString(_iter312);
        tacticsDM[_iter312].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 20 sends heroTowersDM.
    field.Name = "heroTowersDM";
    field.Type = TType.Map;
    field.ID = 20;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, heroTowersDM.Count));
      foreach (string _iter313 in heroTowersDM.Keys)
      {
        oprot.WriteString(_iter313);
        heroTowersDM[_iter313].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 21 sends monsterTowersDM.
    field.Name = "monsterTowersDM";
    field.Type = TType.Map;
    field.ID = 21;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, monsterTowersDM.Count));
      foreach (string _iter314 in monsterTowersDM.Keys)
      {
        oprot.WriteString(_iter314);
        monsterTowersDM[_iter314].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 22 sends skillsDM.
    field.Name = "skillsDM";
    field.Type = TType.Map;
    field.ID = 22;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, skillsDM.Count));
      foreach (string _iter315 in skillsDM.Keys)
      {
        oprot.WriteString(_iter315);
        skillsDM[_iter315].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 23 sends powersDM.
    field.Name = "powersDM";
    field.Type = TType.Map;
    field.ID = 23;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, powersDM.Count));
      foreach (string _iter316 in powersDM.Keys)
      {
        oprot.WriteString(_iter316);
        powersDM[_iter316].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 24 sends levelsDM.
    field.Name = "levelsDM";
    field.Type = TType.Map;
    field.ID = 24;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, levelsDM.Count));
      foreach (string _iter317 in levelsDM.Keys)
      {
        oprot.WriteString(_iter317);
        levelsDM[_iter317].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 25 sends treasuresDM.
    field.Name = "treasuresDM";
    field.Type = TType.Map;
    field.ID = 25;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, treasuresDM.Count));
      foreach (string _iter318 in treasuresDM.Keys)
      {
        oprot.WriteString(_iter318);
        treasuresDM[_iter318].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 26 sends seasonsDM.
    field.Name = "seasonsDM";
    field.Type = TType.Map;
    field.ID = 26;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, seasonsDM.Count));
      foreach (string _iter319 in seasonsDM.Keys)
      {
        oprot.WriteString(_iter319);
        seasonsDM[_iter319].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 28 sends lootsDM.
    field.Name = "lootsDM";
    field.Type = TType.Map;
    field.ID = 28;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, lootsDM.Count));
      foreach (string _iter320 in lootsDM.Keys)
      {
        oprot.WriteString(_iter320);
        lootsDM[_iter320].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 29 sends rewardsDM.
    field.Name = "rewardsDM";
    field.Type = TType.Map;
    field.ID = 29;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, rewardsDM.Count));
      foreach (string _iter321 in rewardsDM.Keys)
      {
        oprot.WriteString(_iter321);
        rewardsDM[_iter321].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 30 sends currenciesDM.
    field.Name = "currenciesDM";
    field.Type = TType.Map;
    field.ID = 30;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, currenciesDM.Count));
      foreach (string _iter322 in currenciesDM.Keys)
      {
        oprot.WriteString(_iter322);
        currenciesDM[_iter322].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 31 sends heroTreasuresDM.
    field.Name = "heroTreasuresDM";
    field.Type = TType.Map;
    field.ID = 31;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, heroTreasuresDM.Count));
      foreach (string _iter323 in heroTreasuresDM.Keys)
      {
        oprot.WriteString(_iter323);
        heroTreasuresDM[_iter323].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 34 sends normalStoreDM.
    field.Name = "normalStoreDM";
    field.Type = TType.Map;
    field.ID = 34;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, normalStoreDM.Count));
      foreach (string _iter324 in normalStoreDM.Keys)
      {
        oprot.WriteString(_iter324);
        normalStoreDM[_iter324].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 35 sends gachaBoxesDM.
    field.Name = "gachaBoxesDM";
    field.Type = TType.Map;
    field.ID = 35;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, gachaBoxesDM.Count));
      foreach (string _iter325 in gachaBoxesDM.Keys)
      {
        oprot.WriteString(_iter325);
        gachaBoxesDM[_iter325].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 36 sends gachaRewardsDM.
    field.Name = "gachaRewardsDM";
    field.Type = TType.Map;
    field.ID = 36;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, gachaRewardsDM.Count));
      foreach (string _iter326 in gachaRewardsDM.Keys)
      {
        oprot.WriteString(_iter326);
        gachaRewardsDM[_iter326].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 38 sends the storeConfigDM struct; it must be non-null.
    field.Name = "storeConfigDM";
    field.Type = TType.Struct;
    field.ID = 38;
    oprot.WriteFieldBegin(field);
    storeConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 39 sends arenaStoreItemsDM.
    field.Name = "arenaStoreItemsDM";
    field.Type = TType.Map;
    field.ID = 39;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, arenaStoreItemsDM.Count));
      foreach (string _iter327 in arenaStoreItemsDM.Keys)
      {
        oprot.WriteString(_iter327);
        arenaStoreItemsDM[_iter327].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 40 sends the playerLevelConfigDM struct.
    field.Name = "playerLevelConfigDM";
    field.Type = TType.Struct;
    field.ID = 40;
    oprot.WriteFieldBegin(field);
    playerLevelConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 41 is the first list written, using the layout every list block below repeats.
    field.Name = "playerLevelExpRequirementDM";
    field.Type = TType.List;
    field.ID = 41;
    oprot.WriteFieldBegin(field);
    {
      // The list header declares struct elements and the array Length. An empty array sends a
      // header with count 0, which Read turns into an empty array, not null.
      oprot.WriteListBegin(new TList(TType.Struct, playerLevelExpRequirementDM.Length));
      // Elements go out in index order, which Read restores into the same slots; a null element
      // throws at its Write.
      foreach (PlayerLevelExpRequirementDM _iter328 in playerLevelExpRequirementDM)
      {
        _iter328.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 42 sends pvpRewardsDM.
    field.Name = "pvpRewardsDM";
    field.Type = TType.Map;
    field.ID = 42;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pvpRewardsDM.Count));
      foreach (string _iter329 in pvpRewardsDM.Keys)
      {
        oprot.WriteString(_iter329);
        pvpRewardsDM[_iter329].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 44 sends botPlayersDM.
    field.Name = "botPlayersDM";
    field.Type = TType.Map;
    field.ID = 44;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, botPlayersDM.Count));
      foreach (string _iter330 in botPlayersDM.Keys)
      {
        oprot.WriteString(_iter330);
        botPlayersDM[_iter330].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 45 sends the arenaLeaguesDM array.
    field.Name = "arenaLeaguesDM";
    field.Type = TType.List;
    field.ID = 45;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, arenaLeaguesDM.Length));
      foreach (ArenaLeaguesDM _iter331 in arenaLeaguesDM)
      {
        _iter331.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 46 sends the coinStoreOffersDM array.
    field.Name = "coinStoreOffersDM";
    field.Type = TType.List;
    field.ID = 46;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, coinStoreOffersDM.Length));
      foreach (CoinStoreOfferDM _iter332 in coinStoreOffersDM)
      {
        _iter332.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 47 sends tutorialEventsDM.
    field.Name = "tutorialEventsDM";
    field.Type = TType.Map;
    field.ID = 47;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, tutorialEventsDM.Count));
      foreach (string _iter333 in tutorialEventsDM.Keys)
      {
        oprot.WriteString(_iter333);
        tutorialEventsDM[_iter333].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 48 sends arenaRewardsDM.
    field.Name = "arenaRewardsDM";
    field.Type = TType.Map;
    field.ID = 48;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, arenaRewardsDM.Count));
      foreach (string _iter334 in arenaRewardsDM.Keys)
      {
        oprot.WriteString(_iter334);
        arenaRewardsDM[_iter334].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 49 sends arenaWeeklyRewardsDM.
    field.Name = "arenaWeeklyRewardsDM";
    field.Type = TType.Map;
    field.ID = 49;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, arenaWeeklyRewardsDM.Count));
      foreach (string _iter335 in arenaWeeklyRewardsDM.Keys)
      {
        oprot.WriteString(_iter335);
        arenaWeeklyRewardsDM[_iter335].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 50 sends seasonWeeksDM.
    field.Name = "seasonWeeksDM";
    field.Type = TType.Map;
    field.ID = 50;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, seasonWeeksDM.Count));
      foreach (string _iter336 in seasonWeeksDM.Keys)
      {
        oprot.WriteString(_iter336);
        seasonWeeksDM[_iter336].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 51 sends premiumGachaRewardsDM.
    field.Name = "premiumGachaRewardsDM";
    field.Type = TType.Map;
    field.ID = 51;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, premiumGachaRewardsDM.Count));
      foreach (string _iter337 in premiumGachaRewardsDM.Keys)
      {
        oprot.WriteString(_iter337);
        premiumGachaRewardsDM[_iter337].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 53 sends the ticketStoreOffersDM array.
    field.Name = "ticketStoreOffersDM";
    field.Type = TType.List;
    field.ID = 53;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, ticketStoreOffersDM.Length));
      foreach (TicketStoreOfferDM _iter338 in ticketStoreOffersDM)
      {
        _iter338.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 54 sends the gemStoreOffersDM array.
    field.Name = "gemStoreOffersDM";
    field.Type = TType.List;
    field.ID = 54;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, gemStoreOffersDM.Length));
      foreach (GemStoreOfferDM _iter339 in gemStoreOffersDM)
      {
        _iter339.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 55 sends rankUpsDM.
    field.Name = "rankUpsDM";
    field.Type = TType.Map;
    field.ID = 55;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, rankUpsDM.Count));
      foreach (string _iter340 in rankUpsDM.Keys)
      {
        oprot.WriteString(_iter340);
        rankUpsDM[_iter340].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 56 sends rankUpDataDM.
    field.Name = "rankUpDataDM";
    field.Type = TType.Map;
    field.ID = 56;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, rankUpDataDM.Count));
      foreach (string _iter341 in rankUpDataDM.Keys)
      {
        oprot.WriteString(_iter341);
        rankUpDataDM[_iter341].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 57 sends heroesGrowthDM.
    field.Name = "heroesGrowthDM";
    field.Type = TType.Map;
    field.ID = 57;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, heroesGrowthDM.Count));
      foreach (string _iter342 in heroesGrowthDM.Keys)
      {
        oprot.WriteString(_iter342);
        heroesGrowthDM[_iter342].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 58 sends evolveRequirementsDM.
    field.Name = "evolveRequirementsDM";
    field.Type = TType.Map;
    field.ID = 58;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, evolveRequirementsDM.Count));
      foreach (string _iter343 in evolveRequirementsDM.Keys)
      {
        oprot.WriteString(_iter343);
        evolveRequirementsDM[_iter343].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 59 sends the botSelectionTolerancesDM array.
    field.Name = "botSelectionTolerancesDM";
    field.Type = TType.List;
    field.ID = 59;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, botSelectionTolerancesDM.Length));
      foreach (BotSelectionTolerance _iter344 in botSelectionTolerancesDM)
      {
        _iter344.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 60 sends lootHeroesDM.
    field.Name = "lootHeroesDM";
    field.Type = TType.Map;
    field.ID = 60;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, lootHeroesDM.Count));
      foreach (string _iter345 in lootHeroesDM.Keys)
      {
        oprot.WriteString(_iter345);
        lootHeroesDM[_iter345].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 61 sends the pvpStageTiersDM array.
    field.Name = "pvpStageTiersDM";
    field.Type = TType.List;
    field.ID = 61;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, pvpStageTiersDM.Length));
      foreach (PvpStageTierDM _iter346 in pvpStageTiersDM)
      {
        _iter346.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 62 sends the heartStoreOffersDM array.
    field.Name = "heartStoreOffersDM";
    field.Type = TType.List;
    field.ID = 62;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, heartStoreOffersDM.Length));
      foreach (HeartStoreOfferDM _iter347 in heartStoreOffersDM)
      {
        _iter347.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 70 sends promoNotificationsDM.
    field.Name = "promoNotificationsDM";
    field.Type = TType.Map;
    field.ID = 70;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, promoNotificationsDM.Count));
      foreach (string _iter348 in promoNotificationsDM.Keys)
      {
        oprot.WriteString(_iter348);
        promoNotificationsDM[_iter348].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 98 sends the generalConfigDM struct.
    field.Name = "generalConfigDM";
    field.Type = TType.Struct;
    field.ID = 98;
    oprot.WriteFieldBegin(field);
    generalConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 100 sends worldsDM.
    field.Name = "worldsDM";
    field.Type = TType.Map;
    field.ID = 100;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, worldsDM.Count));
      foreach (string _iter349 in worldsDM.Keys)
      {
        oprot.WriteString(_iter349);
        worldsDM[_iter349].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 101 sends defaultDeckConfigDM as a struct.
    field.Name = "defaultDeckConfigDM";
    field.Type = TType.Struct;
    field.ID = 101;
    oprot.WriteFieldBegin(field);
    defaultDeckConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 102 sends the pveLootAmountsDM array.
    field.Name = "pveLootAmountsDM";
    field.Type = TType.List;
    field.ID = 102;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, pveLootAmountsDM.Length));
      foreach (PveLootAmountDM _iter350 in pveLootAmountsDM)
      {
        _iter350.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 103 sends the bucketMatchMakingInfos array.
    field.Name = "bucketMatchMakingInfos";
    field.Type = TType.List;
    field.ID = 103;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, bucketMatchMakingInfos.Length));
      foreach (BucketMatchMakingInfo _iter351 in bucketMatchMakingInfos)
      {
        _iter351.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 104 sends the minBattleScoreDM array.
    field.Name = "minBattleScoreDM";
    field.Type = TType.List;
    field.ID = 104;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, minBattleScoreDM.Length));
      foreach (MinBattleScoreDM _iter352 in minBattleScoreDM)
      {
        _iter352.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 110 sends heroPowerRaritiesDM.
    field.Name = "heroPowerRaritiesDM";
    field.Type = TType.Map;
    field.ID = 110;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, heroPowerRaritiesDM.Count));
      foreach (string _iter353 in heroPowerRaritiesDM.Keys)
      {
        oprot.WriteString(_iter353);
        heroPowerRaritiesDM[_iter353].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 111 sends the heroPowerRankUpsDM array.
    field.Name = "heroPowerRankUpsDM";
    field.Type = TType.List;
    field.ID = 111;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, heroPowerRankUpsDM.Length));
      foreach (HeroPowerRankUpDM _iter354 in heroPowerRankUpsDM)
      {
        _iter354.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 154 sends the arenaPointsBonuses array.
    field.Name = "arenaPointsBonuses";
    field.Type = TType.List;
    field.ID = 154;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, arenaPointsBonuses.Length));
      foreach (ArenaPointsBonus _iter355 in arenaPointsBonuses)
      {
        _iter355.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 155 sends firstSessionBotsDM.
    field.Name = "firstSessionBotsDM";
    field.Type = TType.Map;
    field.ID = 155;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, firstSessionBotsDM.Count));
      foreach (string _iter356 in firstSessionBotsDM.Keys)
      {
        oprot.WriteString(_iter356);
        firstSessionBotsDM[_iter356].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 200 sends pveChaptersDM.
    field.Name = "pveChaptersDM";
    field.Type = TType.Map;
    field.ID = 200;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pveChaptersDM.Count));
      foreach (string _iter357 in pveChaptersDM.Keys)
      {
        oprot.WriteString(_iter357);
        pveChaptersDM[_iter357].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 201 sends pveRewardSetsDM.
    field.Name = "pveRewardSetsDM";
    field.Type = TType.Map;
    field.ID = 201;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pveRewardSetsDM.Count));
      foreach (string _iter358 in pveRewardSetsDM.Keys)
      {
        oprot.WriteString(_iter358);
        pveRewardSetsDM[_iter358].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 202 sends terrainsDM.
    field.Name = "terrainsDM";
    field.Type = TType.Map;
    field.ID = 202;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, terrainsDM.Count));
      foreach (string _iter359 in terrainsDM.Keys)
      {
        oprot.WriteString(_iter359);
        terrainsDM[_iter359].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 203 sends pveStagesDM.
    field.Name = "pveStagesDM";
    field.Type = TType.Map;
    field.ID = 203;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pveStagesDM.Count));
      foreach (string _iter360 in pveStagesDM.Keys)
      {
        oprot.WriteString(_iter360);
        pveStagesDM[_iter360].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 204 sends pveStageDataDM.
    field.Name = "pveStageDataDM";
    field.Type = TType.Map;
    field.ID = 204;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pveStageDataDM.Count));
      foreach (string _iter361 in pveStageDataDM.Keys)
      {
        oprot.WriteString(_iter361);
        pveStageDataDM[_iter361].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 205 sends pveRewardsDM.
    field.Name = "pveRewardsDM";
    field.Type = TType.Map;
    field.ID = 205;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pveRewardsDM.Count));
      foreach (string _iter362 in pveRewardsDM.Keys)
      {
        oprot.WriteString(_iter362);
        pveRewardsDM[_iter362].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 206 sends dialogSetDM.
    field.Name = "dialogSetDM";
    field.Type = TType.Map;
    field.ID = 206;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, dialogSetDM.Count));
      foreach (string _iter363 in dialogSetDM.Keys)
      {
        oprot.WriteString(_iter363);
        dialogSetDM[_iter363].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 207 sends dialogDM.
    field.Name = "dialogDM";
    field.Type = TType.Map;
    field.ID = 207;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, dialogDM.Count));
      foreach (string _iter364 in dialogDM.Keys)
      {
        oprot.WriteString(_iter364);
        dialogDM[_iter364].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 208 sends the pveConfigDM struct.
    field.Name = "pveConfigDM";
    field.Type = TType.Struct;
    field.ID = 208;
    oprot.WriteFieldBegin(field);
    pveConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 209 sends the initialbattleScoresDM array under the same lowercase-b name used by the
    // field.
    field.Name = "initialbattleScoresDM";
    field.Type = TType.List;
    field.ID = 209;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, initialbattleScoresDM.Length));
      foreach (InitialBattleScoreDM _iter365 in initialbattleScoresDM)
      {
        _iter365.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 210 sends pvpCurrencyRewardsDM.
    field.Name = "pvpCurrencyRewardsDM";
    field.Type = TType.Map;
    field.ID = 210;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, pvpCurrencyRewardsDM.Count));
      foreach (string _iter366 in pvpCurrencyRewardsDM.Keys)
      {
        oprot.WriteString(_iter366);
        pvpCurrencyRewardsDM[_iter366].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 305 sends dailyRewardsDM, before 250 through 252. IDs need not ascend on the wire,
    // because Read accepts fields in any order.
    field.Name = "dailyRewardsDM";
    field.Type = TType.Map;
    field.ID = 305;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, dailyRewardsDM.Count));
      foreach (string _iter367 in dailyRewardsDM.Keys)
      {
        oprot.WriteString(_iter367);
        dailyRewardsDM[_iter367].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 306 sends dailyBonusSetsDM.
    field.Name = "dailyBonusSetsDM";
    field.Type = TType.Map;
    field.ID = 306;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, dailyBonusSetsDM.Count));
      foreach (string _iter368 in dailyBonusSetsDM.Keys)
      {
        oprot.WriteString(_iter368);
        dailyBonusSetsDM[_iter368].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 307 sends consecutiveLoginBonusDM.
    field.Name = "consecutiveLoginBonusDM";
    field.Type = TType.Map;
    field.ID = 307;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, consecutiveLoginBonusDM.Count));
      foreach (string _iter369 in consecutiveLoginBonusDM.Keys)
      {
        oprot.WriteString(_iter369);
        consecutiveLoginBonusDM[_iter369].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 308 sends the dailyBonusConfigDM struct.
    field.Name = "dailyBonusConfigDM";
    field.Type = TType.Struct;
    field.ID = 308;
    oprot.WriteFieldBegin(field);
    dailyBonusConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 250 follows 308 here, and case 250 in Read matches it all the same.
    field.Name = "playerTaskConfigDM";
    field.Type = TType.Struct;
    field.ID = 250;
    oprot.WriteFieldBegin(field);
    playerTaskConfigDM.Write(oprot);
    oprot.WriteFieldEnd();
    // Field 251 sends playerTaskCategoriesDM.
    field.Name = "playerTaskCategoriesDM";
    field.Type = TType.Map;
    field.ID = 251;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, playerTaskCategoriesDM.Count));
      foreach (string _iter370 in playerTaskCategoriesDM.Keys)
      {
        oprot.WriteString(_iter370);
        playerTaskCategoriesDM[_iter370].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 252 sends playerTasksDM.
    field.Name = "playerTasksDM";
    field.Type = TType.Map;
    field.ID = 252;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, playerTasksDM.Count));
      foreach (string _iter371 in playerTasksDM.Keys)
      {
        oprot.WriteString(_iter371);
        playerTasksDM[_iter371].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 351 sends stepContentsDM.
    field.Name = "stepContentsDM";
    field.Type = TType.Map;
    field.ID = 351;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, stepContentsDM.Count));
      foreach (string _iter372 in stepContentsDM.Keys)
      {
        oprot.WriteString(_iter372);
        stepContentsDM[_iter372].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 352 sends sequenceContentsDM.
    field.Name = "sequenceContentsDM";
    field.Type = TType.Map;
    field.ID = 352;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, sequenceContentsDM.Count));
      foreach (string _iter373 in sequenceContentsDM.Keys)
      {
        oprot.WriteString(_iter373);
        sequenceContentsDM[_iter373].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 353 sends gachaContentsDM.
    field.Name = "gachaContentsDM";
    field.Type = TType.Map;
    field.ID = 353;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, gachaContentsDM.Count));
      foreach (string _iter374 in gachaContentsDM.Keys)
      {
        oprot.WriteString(_iter374);
        gachaContentsDM[_iter374].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 354 sends storeCategoriesDM.
    field.Name = "storeCategoriesDM";
    field.Type = TType.Map;
    field.ID = 354;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, storeCategoriesDM.Count));
      foreach (string _iter375 in storeCategoriesDM.Keys)
      {
        oprot.WriteString(_iter375);
        storeCategoriesDM[_iter375].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 355 sends storeOffersDM.
    field.Name = "storeOffersDM";
    field.Type = TType.Map;
    field.ID = 355;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, storeOffersDM.Count));
      foreach (string _iter376 in storeOffersDM.Keys)
      {
        oprot.WriteString(_iter376);
        storeOffersDM[_iter376].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 360 sends towerGrowthSetsDM.
    field.Name = "towerGrowthSetsDM";
    field.Type = TType.Map;
    field.ID = 360;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, towerGrowthSetsDM.Count));
      foreach (string _iter377 in towerGrowthSetsDM.Keys)
      {
        oprot.WriteString(_iter377);
        towerGrowthSetsDM[_iter377].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 361 sends the towerLevelsDM array.
    field.Name = "towerLevelsDM";
    field.Type = TType.List;
    field.ID = 361;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.Struct, towerLevelsDM.Length));
      foreach (TowerLevelDM _iter378 in towerLevelsDM)
      {
        _iter378.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    // Field 362 sends towerUpgradeDataDM.
    field.Name = "towerUpgradeDataDM";
    field.Type = TType.Map;
    field.ID = 362;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, towerUpgradeDataDM.Count));
      foreach (string _iter379 in towerUpgradeDataDM.Keys)
      {
        oprot.WriteString(_iter379);
        towerUpgradeDataDM[_iter379].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 363 sends towerUpgradeSetsDM.
    field.Name = "towerUpgradeSetsDM";
    field.Type = TType.Map;
    field.ID = 363;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, towerUpgradeSetsDM.Count));
      foreach (string _iter380 in towerUpgradeSetsDM.Keys)
      {
        oprot.WriteString(_iter380);
        towerUpgradeSetsDM[_iter380].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 364 sends xPItemsDM.
    field.Name = "xPItemsDM";
    field.Type = TType.Map;
    field.ID = 364;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, xPItemsDM.Count));
      foreach (string _iter381 in xPItemsDM.Keys)
      {
        oprot.WriteString(_iter381);
        xPItemsDM[_iter381].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // Field 365 sends friendLootRewardsDM, the last field before the Stop marker.
    field.Name = "friendLootRewardsDM";
    field.Type = TType.Map;
    field.ID = 365;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, friendLootRewardsDM.Count));
      foreach (string _iter382 in friendLootRewardsDM.Keys)
      {
        oprot.WriteString(_iter382);
        friendLootRewardsDM[_iter382].Write(oprot);
      }
      oprot.WriteMapEnd();
    }
    oprot.WriteFieldEnd();
    // The Stop marker is what ends Read's loop on the receiving side. Without it, the reader would
    // parse whatever bytes follow as further field headers.
    oprot.WriteFieldStop();
    // Closes the struct begun at the top, pairing with ReadStructEnd on the reading side.
    oprot.WriteStructEnd();
  }
}
