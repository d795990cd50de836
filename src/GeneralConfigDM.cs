/*
 * Holds one flat record of game-wide settings and converts it to and from the Thrift wire format.
 * Read walks whatever fields a TProtocol delivers, matches each by numeric ID and expected wire
 * type, and stores the value in the matching public field. Write emits all seventy fields in ID
 * order and then a stop marker. The two methods share nothing but the public fields. A stream made
 * by Write therefore gives Read a value for every ID from 1 to 70. Float settings travel as Thrift
 * doubles, and the one boolean travels as a Thrift Bool.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// The attribute lets standard .NET serializers copy the public fields directly. That path is
/// separate from Read and Write and ignores the Thrift field IDs entirely.
/// </summary>
[Serializable]
public class GeneralConfigDM : TAbstractBase, TBase   {
  /// <summary>
  /// Fields are declared in wire-ID order. This one is ID 1, and each field below takes the next
  /// ID, up to facebookAppId at 70. The Read switch and the Write sequence must both use the same
  /// ID and type for a field, or values written by one will be skipped or misassigned by the other.
  /// </summary>
  public int maxLoadedAssetBundles;
  public int number;
  /// <summary>
  /// String fields such as this one (ID 3) start as null on a new instance. They stay null unless
  /// Read meets their ID with wire type String.
  /// </summary>
  public string initial_resourceCapId;
  public int secondsBeforeEnergyLootAutoCollect;
  public int coinsPerExperiencePointRequired;
  /// <summary>
  /// Float fields are carried as Thrift doubles. Write widens them exactly, so a value written here
  /// comes back bit-for-bit after Read narrows it. A double from any other source is rounded: a
  /// wire value of 0.1 becomes the nearest float, about 0.100000001.
  /// </summary>
  public float slowAttackSpeedLimit;
  public float normalAttackSpeedLimit;
  public float fastAttackSpeedLimit;
  public float slowMoveSpeedLimit;
  public float normalMoveSpeedLimit;
  public float fastMoveSpeedLimit;
  /// <summary>
  /// IDs 12 to 15 are consecutive I32 fields. Read accepts only TType.I32 for them, so a Thrift I64
  /// or I16 under these IDs is skipped rather than converted.
  /// </summary>
  public int levelCapIncreasePerRankUp;
  public int maxHeroRank;
  public int minApReward;
  public int baseApReward;
  public float apRewardFactor;
  public int minHeroExpReward;
  public int maxHeroExpReward;
  public int heroExpReferenceRivalAp;
  public float heroExpDefeatFactor;
  /// <summary>
  /// ID 21. It sits between I32 and float fields and shows that wire order follows declaration
  /// order, not grouping by type.
  /// </summary>
  public string initial_towerId;
  public int deckSize;
  public int lootsPerStage;
  public string defaultUsername;
  public float apPenaltyFactor;
  public string initialTutorialEvent;
  /// <summary>
  /// IDs 27 to 35 form an unbroken run of strings. Each is read and skipped independently, so one
  /// field arriving with a wrong type leaves its neighbours untouched.
  /// </summary>
  public string androidMinBinaryVersion;
  public string androidStoreUrl;
  public string iosMinBinaryVersion;
  public string iosStoreUrl;
  public string amazonMinBinaryVersion;
  public string amazonStoreUrl;
  public string binaryUpdateMessage;
  public string binaryUpdateTitle;
  public string binaryUpdateButtonMsg;
  public float coinDefeatFactor;
  public string coin_lootId;
  public string rateUsAndroidUrl;
  public string rateUsAppleUrl;
  /// <summary>
  /// IDs 40 to 46 are seven consecutive float factors, all Double on the wire, and each gets the
  /// same widen-on-write, narrow-on-read treatment as the other floats.
  /// </summary>
  public float heroPowerHpFactor;
  public float heroPowerDpsFactor;
  public float heroPowerRangeFactor;
  public float heroPowerMoveSpeedFactor;
  public float heroPowerSplashFactor;
  public float heroPowerCostFactor;
  public float heroPowerCooldownFactor;
  /// <summary>
  /// ID 47, the first I32 after the float run. Mixing up the expected type here with a neighbouring
  /// float ID would make Read skip the value silently.
  /// </summary>
  public int matchmakingRankingPlayersAmount;
  public int pveUnlockLevel;
  public float powerTutorialDelay;
  public string worldMapBackgroundMusicKey;
  public string missionMapBackgroundMusicKey;
  public string token_lootId;
  public int maxBattleScore;
  public string powerTutorial_pveStageDataId;
  public string hiringAgainTutorial_pveStageDataId;
  public string ticketRefill_LocalizationId;
  public string heartRefill_LocalizationId;
  public int pvpUnlockLevel;
  public int storeUnlockLevel;
  public int tokenStoreUnlockLevel;
  /// <summary>
  /// ID 61, read and written as a plain I32. Any unit conversion happens outside this class.
  /// </summary>
  public int dayLengthInMinutes;
  public int playerTaskUnlockLevel;
  public int nukeUnlockLevel;
  public int friendInviteUnlockLevel;
  public int friendInviteRewardLevel;
  public string inviterRewardId;
  public string inviteeRewardId;
  /// <summary>
  /// ID 68. This is the only Bool field. It defaults to false on a new instance and stays false if
  /// the field is absent or arrives with another type.
  /// </summary>
  public bool friendInviteActive;
  public string supportUrl;
  /// <summary>
  /// ID 70 is the highest ID. A new setting would need ID 71 plus matching entries in the
  /// constructor, the Read switch and the Write sequence.
  /// </summary>
  public string facebookAppId;

  /// <summary>
  /// Leaves every field at its CLR default: ints 0, floats 0, strings null and the bool false. This
  /// is the state Read starts from when filling a fresh instance.
  /// </summary>
  public GeneralConfigDM() {
  }

  /// <summary>
  /// Arguments follow the same order as the fields and wire IDs, from 1 to 70. Many neighbouring
  /// parameters share a type, so two swapped arguments still compile and assign the wrong settings.
  /// Check them by position against the field list. The chained this() adds nothing beyond the
  /// defaults that every assignment below then overwrites.
  /// </summary>
  public GeneralConfigDM(int maxLoadedAssetBundles, int number, string initial_resourceCapId, int secondsBeforeEnergyLootAutoCollect, int coinsPerExperiencePointRequired, float slowAttackSpeedLimit, float normalAttackSpeedLimit, float fastAttackSpeedLimit, float slowMoveSpeedLimit, float normalMoveSpeedLimit, float fastMoveSpeedLimit, int levelCapIncreasePerRankUp, int maxHeroRank, int minApReward, int baseApReward, float apRewardFactor, int minHeroExpReward, int maxHeroExpReward, int heroExpReferenceRivalAp, float heroExpDefeatFactor, string initial_towerId, int deckSize, int lootsPerStage, string defaultUsername, float apPenaltyFactor, string initialTutorialEvent, string androidMinBinaryVersion, string androidStoreUrl, string iosMinBinaryVersion, string iosStoreUrl, string amazonMinBinaryVersion, string amazonStoreUrl, string binaryUpdateMessage, string binaryUpdateTitle, string binaryUpdateButtonMsg, float coinDefeatFactor, string coin_lootId, string rateUsAndroidUrl, string rateUsAppleUrl, float heroPowerHpFactor, float heroPowerDpsFactor, float heroPowerRangeFactor, float heroPowerMoveSpeedFactor, float heroPowerSplashFactor, float heroPowerCostFactor, float heroPowerCooldownFactor, int matchmakingRankingPlayersAmount, int pveUnlockLevel, float powerTutorialDelay, string worldMapBackgroundMusicKey, string missionMapBackgroundMusicKey, string token_lootId, int maxBattleScore, string powerTutorial_pveStageDataId, string hiringAgainTutorial_pveStageDataId, string ticketRefill_LocalizationId, string heartRefill_LocalizationId, int pvpUnlockLevel, int storeUnlockLevel, int tokenStoreUnlockLevel, int dayLengthInMinutes, int playerTaskUnlockLevel, int nukeUnlockLevel, int friendInviteUnlockLevel, int friendInviteRewardLevel, string inviterRewardId, string inviteeRewardId, bool friendInviteActive, string supportUrl, string facebookAppId) : this() {
    this.maxLoadedAssetBundles = maxLoadedAssetBundles;
    this.number = number;
    this.initial_resourceCapId = initial_resourceCapId;
    this.secondsBeforeEnergyLootAutoCollect = secondsBeforeEnergyLootAutoCollect;
    this.coinsPerExperiencePointRequired = coinsPerExperiencePointRequired;
    this.slowAttackSpeedLimit = slowAttackSpeedLimit;
    this.normalAttackSpeedLimit = normalAttackSpeedLimit;
    this.fastAttackSpeedLimit = fastAttackSpeedLimit;
    this.slowMoveSpeedLimit = slowMoveSpeedLimit;
    this.normalMoveSpeedLimit = normalMoveSpeedLimit;
    this.fastMoveSpeedLimit = fastMoveSpeedLimit;
    this.levelCapIncreasePerRankUp = levelCapIncreasePerRankUp;
    this.maxHeroRank = maxHeroRank;
    this.minApReward = minApReward;
    this.baseApReward = baseApReward;
    this.apRewardFactor = apRewardFactor;
    this.minHeroExpReward = minHeroExpReward;
    this.maxHeroExpReward = maxHeroExpReward;
    this.heroExpReferenceRivalAp = heroExpReferenceRivalAp;
    this.heroExpDefeatFactor = heroExpDefeatFactor;
    this.initial_towerId = initial_towerId;
    this.deckSize = deckSize;
    this.lootsPerStage = lootsPerStage;
    this.defaultUsername = defaultUsername;
    this.apPenaltyFactor = apPenaltyFactor;
    this.initialTutorialEvent = initialTutorialEvent;
    this.androidMinBinaryVersion = androidMinBinaryVersion;
    this.androidStoreUrl = androidStoreUrl;
    this.iosMinBinaryVersion = iosMinBinaryVersion;
    this.iosStoreUrl = iosStoreUrl;
    this.amazonMinBinaryVersion = amazonMinBinaryVersion;
    this.amazonStoreUrl = amazonStoreUrl;
    this.binaryUpdateMessage = binaryUpdateMessage;
    this.binaryUpdateTitle = binaryUpdateTitle;
    this.binaryUpdateButtonMsg = binaryUpdateButtonMsg;
    this.coinDefeatFactor = coinDefeatFactor;
    this.coin_lootId = coin_lootId;
    this.rateUsAndroidUrl = rateUsAndroidUrl;
    this.rateUsAppleUrl = rateUsAppleUrl;
    this.heroPowerHpFactor = heroPowerHpFactor;
    this.heroPowerDpsFactor = heroPowerDpsFactor;
    this.heroPowerRangeFactor = heroPowerRangeFactor;
    this.heroPowerMoveSpeedFactor = heroPowerMoveSpeedFactor;
    this.heroPowerSplashFactor = heroPowerSplashFactor;
    this.heroPowerCostFactor = heroPowerCostFactor;
    this.heroPowerCooldownFactor = heroPowerCooldownFactor;
    this.matchmakingRankingPlayersAmount = matchmakingRankingPlayersAmount;
    this.pveUnlockLevel = pveUnlockLevel;
    this.powerTutorialDelay = powerTutorialDelay;
    this.worldMapBackgroundMusicKey = worldMapBackgroundMusicKey;
    this.missionMapBackgroundMusicKey = missionMapBackgroundMusicKey;
    this.token_lootId = token_lootId;
    this.maxBattleScore = maxBattleScore;
    this.powerTutorial_pveStageDataId = powerTutorial_pveStageDataId;
    this.hiringAgainTutorial_pveStageDataId = hiringAgainTutorial_pveStageDataId;
    this.ticketRefill_LocalizationId = ticketRefill_LocalizationId;
    this.heartRefill_LocalizationId = heartRefill_LocalizationId;
    this.pvpUnlockLevel = pvpUnlockLevel;
    this.storeUnlockLevel = storeUnlockLevel;
    this.tokenStoreUnlockLevel = tokenStoreUnlockLevel;
    this.dayLengthInMinutes = dayLengthInMinutes;
    this.playerTaskUnlockLevel = playerTaskUnlockLevel;
    this.nukeUnlockLevel = nukeUnlockLevel;
    this.friendInviteUnlockLevel = friendInviteUnlockLevel;
    this.friendInviteRewardLevel = friendInviteRewardLevel;
    this.inviterRewardId = inviterRewardId;
    this.inviteeRewardId = inviteeRewardId;
    this.friendInviteActive = friendInviteActive;
    this.supportUrl = supportUrl;
    this.facebookAppId = facebookAppId;
  }

  /// <summary>
  /// Fills fields from the protocol in whatever order they arrive. Read never clears a field first.
  /// Calling it on an already populated instance merges: fields present on the wire are overwritten
  /// and absent ones keep their previous values. If ID 2 appears twice, the second ReadI32 wins.
  /// </summary>
  public void Read (TProtocol iprot) {
    // Opens the struct frame. It must be balanced by the ReadStructEnd after the loop, or the
    // protocol state is left inside this struct for whatever the caller reads next.
    iprot.ReadStructBegin();
    // The loop has no count. It ends only when the protocol reports a Stop field, which Write
    // emits as its final field.
    while (true)
    {
      // Each iteration reads one field header carrying the ID and wire type. Binary-style
      // protocols carry no field name, so the ID is the only key used below.
      TField field = iprot.ReadFieldBegin();
      // Stop marks the end of this struct. Breaking here skips ReadFieldEnd, matching the fact
      // that a stop marker has no field body.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatches on the numeric ID, then checks the wire type inside each case. Both must match
      // before a value is stored.
      switch (field.ID)
      {
        // Each case follows the same pattern: if the type matches, read the value into the field;
        // otherwise skip it. After the switch, ReadFieldEnd closes the field.
        case 1:
          if (field.Type == TType.I32) {
            maxLoadedAssetBundles = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            number = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Strings are stored exactly as ReadString returns them. No trimming, validation or
          // fallback value is applied here.
          if (field.Type == TType.String) {
            initial_resourceCapId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            secondsBeforeEnergyLootAutoCollect = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            coinsPerExperiencePointRequired = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          // ReadDouble returns a double, and the cast narrows it to float. Values beyond float
          // range become infinity, and extra precision is rounded away.
          if (field.Type == TType.Double) {
            slowAttackSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Double) {
            normalAttackSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Double) {
            fastAttackSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Double) {
            slowMoveSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Double) {
            normalMoveSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Double) {
            fastMoveSpeedLimit = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.I32) {
            levelCapIncreasePerRankUp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            maxHeroRank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.I32) {
            minApReward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            baseApReward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Double) {
            apRewardFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.I32) {
            minHeroExpReward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.I32) {
            maxHeroExpReward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.I32) {
            heroExpReferenceRivalAp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Double) {
            heroExpDefeatFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.String) {
            initial_towerId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.I32) {
            deckSize = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.I32) {
            lootsPerStage = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.String) {
            // ID 24. An empty string read here is kept as empty rather than replaced by any
            // default name.
            defaultUsername = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.Double) {
            apPenaltyFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 26:
          if (field.Type == TType.String) {
            initialTutorialEvent = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 27:
          if (field.Type == TType.String) {
            androidMinBinaryVersion = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 28:
          if (field.Type == TType.String) {
            androidStoreUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 29:
          if (field.Type == TType.String) {
            iosMinBinaryVersion = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 30:
          if (field.Type == TType.String) {
            iosStoreUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 31:
          if (field.Type == TType.String) {
            amazonMinBinaryVersion = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 32:
          if (field.Type == TType.String) {
            amazonStoreUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 33:
          if (field.Type == TType.String) {
            binaryUpdateMessage = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 34:
          if (field.Type == TType.String) {
            binaryUpdateTitle = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 35:
          if (field.Type == TType.String) {
            binaryUpdateButtonMsg = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 36:
          // ID 36 uses the same Double-to-float narrowing as the other factor fields. A Thrift I32
          // sent under this ID is skipped, not converted.
          if (field.Type == TType.Double) {
            coinDefeatFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 37:
          if (field.Type == TType.String) {
            coin_lootId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 38:
          if (field.Type == TType.String) {
            rateUsAndroidUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 39:
          if (field.Type == TType.String) {
            rateUsAppleUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 40:
          if (field.Type == TType.Double) {
            heroPowerHpFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 41:
          if (field.Type == TType.Double) {
            heroPowerDpsFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 42:
          if (field.Type == TType.Double) {
            heroPowerRangeFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 43:
          if (field.Type == TType.Double) {
            heroPowerMoveSpeedFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 44:
          if (field.Type == TType.Double) {
            heroPowerSplashFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 45:
          if (field.Type == TType.Double) {
            heroPowerCostFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 46:
          if (field.Type == TType.Double) {
            heroPowerCooldownFactor = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 47:
          // ID 47 requires I32. A Double value here is skipped even if it holds a whole number.
          if (field.Type == TType.I32) {
            matchmakingRankingPlayersAmount = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 48:
          if (field.Type == TType.I32) {
            pveUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 49:
          if (field.Type == TType.Double) {
            powerTutorialDelay = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 50:
          if (field.Type == TType.String) {
            worldMapBackgroundMusicKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 51:
          if (field.Type == TType.String) {
            missionMapBackgroundMusicKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 52:
          if (field.Type == TType.String) {
            token_lootId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 53:
          if (field.Type == TType.I32) {
            maxBattleScore = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 54:
          if (field.Type == TType.String) {
            powerTutorial_pveStageDataId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 55:
          if (field.Type == TType.String) {
            hiringAgainTutorial_pveStageDataId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 56:
          if (field.Type == TType.String) {
            ticketRefill_LocalizationId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 57:
          if (field.Type == TType.String) {
            heartRefill_LocalizationId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 58:
          if (field.Type == TType.I32) {
            pvpUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 59:
          if (field.Type == TType.I32) {
            storeUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 60:
          if (field.Type == TType.I32) {
            tokenStoreUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 61:
          if (field.Type == TType.I32) {
            dayLengthInMinutes = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 62:
          if (field.Type == TType.I32) {
            playerTaskUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 63:
          if (field.Type == TType.I32) {
            nukeUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 64:
          if (field.Type == TType.I32) {
            friendInviteUnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 65:
          if (field.Type == TType.I32) {
            friendInviteRewardLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 66:
          if (field.Type == TType.String) {
            inviterRewardId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 67:
          if (field.Type == TType.String) {
            inviteeRewardId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 68:
          // ID 68 is the only case that checks TType.Bool and calls ReadBool.
          if (field.Type == TType.Bool) {
            friendInviteActive = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 69:
          if (field.Type == TType.String) {
            supportUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 70:
          if (field.Type == TType.String) {
            // ID 70 is the last known ID. Anything above it falls through to the default branch.
            facebookAppId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs, such as 71 or 0, are skipped whatever their type. Skip also walks nested
        // structs and containers, so a field this class does not know cannot desynchronize the
        // stream.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Runs for every non-stop field, whether its value was stored or skipped, so each
      // ReadFieldBegin is balanced.
      iprot.ReadFieldEnd();
    }
    // Closes the frame opened by ReadStructBegin once the Stop field has been seen.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits every field unconditionally, in ascending ID from 1 to 70, whatever values the fields
  /// currently hold. Reading the output with Read on a fresh instance therefore visits every case
  /// of the switch.
  /// </summary>
  public void Write(TProtocol oprot) {
    // The struct name is passed to the protocol. Only name-aware protocols use it, and Read never
    // checks it.
    TStruct struc = new TStruct("GeneralConfigDM");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused for all seventy fields. Each block must set Name, Type and ID
    // before WriteFieldBegin, or values left over from the previous field would go out with this
    // one.
    TField field = new TField();
    field.Name = "maxLoadedAssetBundles";
    field.Type = TType.I32;
    // Each ID and type written here must match the case in Read. If this said 2, Read would store
    // the value in number, not maxLoadedAssetBundles.
    field.ID = 1;
    // Writes the field header. The body follows, and WriteFieldEnd must close it before the next
    // header.
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(maxLoadedAssetBundles);
    oprot.WriteFieldEnd();
    field.Name = "number";
    field.Type = TType.I32;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(number);
    oprot.WriteFieldEnd();
    field.Name = "initial_resourceCapId";
    field.Type = TType.String;
    field.ID = 3;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(initial_resourceCapId);
    oprot.WriteFieldEnd();
    field.Name = "secondsBeforeEnergyLootAutoCollect";
    field.Type = TType.I32;
    field.ID = 4;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(secondsBeforeEnergyLootAutoCollect);
    oprot.WriteFieldEnd();
    field.Name = "coinsPerExperiencePointRequired";
    field.Type = TType.I32;
    field.ID = 5;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(coinsPerExperiencePointRequired);
    oprot.WriteFieldEnd();
    field.Name = "slowAttackSpeedLimit";
    field.Type = TType.Double;
    field.ID = 6;
    oprot.WriteFieldBegin(field);
    // The float is widened to double for WriteDouble. This is exact, and it is why the cast in
    // Read gives back the same float. For example, 1.25f goes out as 1.25.
    oprot.WriteDouble(slowAttackSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "normalAttackSpeedLimit";
    field.Type = TType.Double;
    field.ID = 7;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(normalAttackSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "fastAttackSpeedLimit";
    field.Type = TType.Double;
    field.ID = 8;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(fastAttackSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "slowMoveSpeedLimit";
    field.Type = TType.Double;
    field.ID = 9;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(slowMoveSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "normalMoveSpeedLimit";
    field.Type = TType.Double;
    field.ID = 10;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(normalMoveSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "fastMoveSpeedLimit";
    field.Type = TType.Double;
    field.ID = 11;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(fastMoveSpeedLimit);
    oprot.WriteFieldEnd();
    field.Name = "levelCapIncreasePerRankUp";
    field.Type = TType.I32;
    field.ID = 12;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(levelCapIncreasePerRankUp);
    oprot.WriteFieldEnd();
    field.Name = "maxHeroRank";
    field.Type = TType.I32;
    field.ID = 13;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(maxHeroRank);
    oprot.WriteFieldEnd();
    field.Name = "minApReward";
    field.Type = TType.I32;
    field.ID = 14;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(minApReward);
    oprot.WriteFieldEnd();
    field.Name = "baseApReward";
    field.Type = TType.I32;
    field.ID = 15;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(baseApReward);
    oprot.WriteFieldEnd();
    field.Name = "apRewardFactor";
    field.Type = TType.Double;
    field.ID = 16;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(apRewardFactor);
    oprot.WriteFieldEnd();
    field.Name = "minHeroExpReward";
    field.Type = TType.I32;
    field.ID = 17;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(minHeroExpReward);
    oprot.WriteFieldEnd();
    field.Name = "maxHeroExpReward";
    field.Type = TType.I32;
    field.ID = 18;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(maxHeroExpReward);
    oprot.WriteFieldEnd();
    field.Name = "heroExpReferenceRivalAp";
    field.Type = TType.I32;
    field.ID = 19;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(heroExpReferenceRivalAp);
    oprot.WriteFieldEnd();
    field.Name = "heroExpDefeatFactor";
    field.Type = TType.Double;
    field.ID = 20;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroExpDefeatFactor);
    oprot.WriteFieldEnd();
    field.Name = "initial_towerId";
    field.Type = TType.String;
    field.ID = 21;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(initial_towerId);
    oprot.WriteFieldEnd();
    field.Name = "deckSize";
    field.Type = TType.I32;
    field.ID = 22;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(deckSize);
    oprot.WriteFieldEnd();
    field.Name = "lootsPerStage";
    field.Type = TType.I32;
    field.ID = 23;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(lootsPerStage);
    oprot.WriteFieldEnd();
    field.Name = "defaultUsername";
    field.Type = TType.String;
    field.ID = 24;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(defaultUsername);
    oprot.WriteFieldEnd();
    field.Name = "apPenaltyFactor";
    field.Type = TType.Double;
    field.ID = 25;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(apPenaltyFactor);
    oprot.WriteFieldEnd();
    field.Name = "initialTutorialEvent";
    field.Type = TType.String;
    field.ID = 26;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(initialTutorialEvent);
    oprot.WriteFieldEnd();
    field.Name = "androidMinBinaryVersion";
    field.Type = TType.String;
    field.ID = 27;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(androidMinBinaryVersion);
    oprot.WriteFieldEnd();
    field.Name = "androidStoreUrl";
    field.Type = TType.String;
    field.ID = 28;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(androidStoreUrl);
    oprot.WriteFieldEnd();
    field.Name = "iosMinBinaryVersion";
    field.Type = TType.String;
    field.ID = 29;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(iosMinBinaryVersion);
    oprot.WriteFieldEnd();
    field.Name = "iosStoreUrl";
    field.Type = TType.String;
    field.ID = 30;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(iosStoreUrl);
    oprot.WriteFieldEnd();
    field.Name = "amazonMinBinaryVersion";
    field.Type = TType.String;
    field.ID = 31;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(amazonMinBinaryVersion);
    oprot.WriteFieldEnd();
    field.Name = "amazonStoreUrl";
    field.Type = TType.String;
    field.ID = 32;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(amazonStoreUrl);
    oprot.WriteFieldEnd();
    field.Name = "binaryUpdateMessage";
    field.Type = TType.String;
    field.ID = 33;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(binaryUpdateMessage);
    oprot.WriteFieldEnd();
    field.Name = "binaryUpdateTitle";
    field.Type = TType.String;
    field.ID = 34;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(binaryUpdateTitle);
    oprot.WriteFieldEnd();
    field.Name = "binaryUpdateButtonMsg";
    field.Type = TType.String;
    field.ID = 35;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(binaryUpdateButtonMsg);
    oprot.WriteFieldEnd();
    field.Name = "coinDefeatFactor";
    field.Type = TType.Double;
    field.ID = 36;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(coinDefeatFactor);
    oprot.WriteFieldEnd();
    field.Name = "coin_lootId";
    field.Type = TType.String;
    field.ID = 37;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(coin_lootId);
    oprot.WriteFieldEnd();
    field.Name = "rateUsAndroidUrl";
    field.Type = TType.String;
    field.ID = 38;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(rateUsAndroidUrl);
    oprot.WriteFieldEnd();
    field.Name = "rateUsAppleUrl";
    field.Type = TType.String;
    field.ID = 39;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(rateUsAppleUrl);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerHpFactor";
    field.Type = TType.Double;
    field.ID = 40;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerHpFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerDpsFactor";
    field.Type = TType.Double;
    field.ID = 41;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerDpsFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerRangeFactor";
    field.Type = TType.Double;
    field.ID = 42;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerRangeFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerMoveSpeedFactor";
    field.Type = TType.Double;
    field.ID = 43;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerMoveSpeedFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerSplashFactor";
    field.Type = TType.Double;
    field.ID = 44;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerSplashFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerCostFactor";
    field.Type = TType.Double;
    field.ID = 45;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerCostFactor);
    oprot.WriteFieldEnd();
    field.Name = "heroPowerCooldownFactor";
    field.Type = TType.Double;
    field.ID = 46;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(heroPowerCooldownFactor);
    oprot.WriteFieldEnd();
    field.Name = "matchmakingRankingPlayersAmount";
    field.Type = TType.I32;
    field.ID = 47;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(matchmakingRankingPlayersAmount);
    oprot.WriteFieldEnd();
    field.Name = "pveUnlockLevel";
    field.Type = TType.I32;
    field.ID = 48;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(pveUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "powerTutorialDelay";
    field.Type = TType.Double;
    field.ID = 49;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(powerTutorialDelay);
    oprot.WriteFieldEnd();
    field.Name = "worldMapBackgroundMusicKey";
    field.Type = TType.String;
    field.ID = 50;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(worldMapBackgroundMusicKey);
    oprot.WriteFieldEnd();
    field.Name = "missionMapBackgroundMusicKey";
    field.Type = TType.String;
    field.ID = 51;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(missionMapBackgroundMusicKey);
    oprot.WriteFieldEnd();
    field.Name = "token_lootId";
    field.Type = TType.String;
    field.ID = 52;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(token_lootId);
    oprot.WriteFieldEnd();
    field.Name = "maxBattleScore";
    field.Type = TType.I32;
    field.ID = 53;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(maxBattleScore);
    oprot.WriteFieldEnd();
    field.Name = "powerTutorial_pveStageDataId";
    field.Type = TType.String;
    field.ID = 54;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(powerTutorial_pveStageDataId);
    oprot.WriteFieldEnd();
    field.Name = "hiringAgainTutorial_pveStageDataId";
    field.Type = TType.String;
    field.ID = 55;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(hiringAgainTutorial_pveStageDataId);
    oprot.WriteFieldEnd();
    field.Name = "ticketRefill_LocalizationId";
    field.Type = TType.String;
    field.ID = 56;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(ticketRefill_LocalizationId);
    oprot.WriteFieldEnd();
    field.Name = "heartRefill_LocalizationId";
    field.Type = TType.String;
    field.ID = 57;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(heartRefill_LocalizationId);
    oprot.WriteFieldEnd();
    field.Name = "pvpUnlockLevel";
    field.Type = TType.I32;
    field.ID = 58;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(pvpUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "storeUnlockLevel";
    field.Type = TType.I32;
    field.ID = 59;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(storeUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "tokenStoreUnlockLevel";
    field.Type = TType.I32;
    field.ID = 60;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(tokenStoreUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "dayLengthInMinutes";
    field.Type = TType.I32;
    field.ID = 61;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(dayLengthInMinutes);
    oprot.WriteFieldEnd();
    field.Name = "playerTaskUnlockLevel";
    field.Type = TType.I32;
    field.ID = 62;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(playerTaskUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "nukeUnlockLevel";
    field.Type = TType.I32;
    field.ID = 63;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(nukeUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "friendInviteUnlockLevel";
    field.Type = TType.I32;
    field.ID = 64;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(friendInviteUnlockLevel);
    oprot.WriteFieldEnd();
    field.Name = "friendInviteRewardLevel";
    field.Type = TType.I32;
    field.ID = 65;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(friendInviteRewardLevel);
    oprot.WriteFieldEnd();
    field.Name = "inviterRewardId";
    field.Type = TType.String;
    field.ID = 66;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(inviterRewardId);
    oprot.WriteFieldEnd();
    field.Name = "inviteeRewardId";
    field.Type = TType.String;
    field.ID = 67;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(inviteeRewardId);
    oprot.WriteFieldEnd();
    field.Name = "friendInviteActive";
    field.Type = TType.Bool;
    field.ID = 68;
    oprot.WriteFieldBegin(field);
    // ID 68 is written with TType.Bool and WriteBool, matching the only Bool check in Read.
    oprot.WriteBool(friendInviteActive);
    oprot.WriteFieldEnd();
    field.Name = "supportUrl";
    field.Type = TType.String;
    field.ID = 69;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(supportUrl);
    oprot.WriteFieldEnd();
    field.Name = "facebookAppId";
    field.Type = TType.String;
    field.ID = 70;
    oprot.WriteFieldBegin(field);
    // ID 70 is the last field. A new field would be written after it and before the stop marker.
    oprot.WriteString(facebookAppId);
    oprot.WriteFieldEnd();
    // The stop marker is what ends the loop in Read. Without it, a reader would treat whatever
    // bytes follow as another field header.
    oprot.WriteFieldStop();
    // Closes the struct frame opened by WriteStructBegin, after the stop marker.
    oprot.WriteStructEnd();
  }

}
