/*
 * Holds a player's profile as a Thrift struct and adds client-side queries over it. Read walks the
 * protocol field by field and rebuilds each known field from its numeric ID. Write emits field 1
 * unconditionally, and every other field only when it is non-null and flagged in __isset. The
 * property setters raise those flags, so assigning through a property is what makes a field
 * eligible for writing. PostRead fills tower levels and data-model links from
 * ClientDataModel.current once ownedTowers is present. The remaining members answer currency,
 * hero, level-cap, store-limit and task-reset questions, several through ClientDataModel.current
 * or the UserProfileManager singleton; gems and social data are kept outside the serialized fields
 * and raise events when they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift.Protocol;
using UnityEngine;


[Serializable]
public class UserProfile : TAbstractBase, TBase
{
    /// <summary>
    /// Field 1 on the wire. It has no isset flag, and Write calls its Write without a null check,
    /// so it has to be assigned before Write runs: by the one-argument constructor, by Read, or
    /// directly.
    /// </summary>
    public BasicUserData basicUserData;

    /// <summary>
    /// Read assigns backing fields like this one only through their properties. Assigning a backing
    /// field directly inside the class would leave the matching __isset flag false, and Write would
    /// then drop the field.
    /// </summary>
    private Dictionary<String, ProgressCompleted> _progressCompleted;

    /// <summary>
    /// Every wire property follows this pattern: the getter returns the backing field, and the
    /// setter flags the field in __isset before storing the value, even when that value is null. A
    /// flagged null is still left out by Write, because Write also checks for null.
    /// </summary>
    public Dictionary<String, ProgressCompleted> progressCompleted
    {
        get
        {
            return _progressCompleted;
        }
        set
        {
            __isset.progressCompleted = true;
            this._progressCompleted = value;
        }
    }

    private string[] _deck;

    /// <summary>
    /// Ordered string ids sent as field 4, a Thrift list of strings. GetPlayerDeck looks each entry
    /// up in ownedCharacters position by position.
    /// </summary>
    public string[] deck
    {
        get
        {
            return _deck;
        }
        set
        {
            __isset.deck = true;
            this._deck = value;
        }
    }

    private string _currentTowerId;

    public string currentTowerId
    {
        get
        {
            return _currentTowerId;
        }
        set
        {
            __isset.currentTowerId = true;
            this._currentTowerId = value;
        }
    }

    private NowPlayingData _nowPlaying;

    public NowPlayingData nowPlaying
    {
        get
        {
            return _nowPlaying;
        }
        set
        {
            __isset.nowPlaying = true;
            this._nowPlaying = value;
        }
    }

    private Dictionary<string, CharacterDefinition> _ownedCharacters;

    public Dictionary<string, CharacterDefinition> ownedCharacters
    {
        get
        {
            return _ownedCharacters;
        }
        set
        {
            __isset.ownedCharacters = true;
            this._ownedCharacters = value;
        }
    }

    private Dictionary<string, TowerDefinition> _ownedTowers;

    public Dictionary<String, TowerDefinition> ownedTowers
    {
        get
        {
            return _ownedTowers;
        }
        set
        {
            __isset.ownedTowers = true;
            this._ownedTowers = value;
        }
    }

    private Dictionary<String, Treasure> _treasures;

    public Dictionary<String, Treasure> treasures
    {
        get
        {
            return _treasures;
        }
        set
        {
            __isset.treasures = true;
            this._treasures = value;
        }
    }

    private Dictionary<int, UserCurrency> _currencies;

    /// <summary>
    /// Keyed by the int value of a Currency enum member, and GetCurrencyAmount casts its argument
    /// the same way. Gems are not taken from this map but from the separate _gems value.
    /// </summary>
    public Dictionary<int, UserCurrency> currencies
    {
        get
        {
            return _currencies;
        }
        set
        {
            __isset.currencies = true;
            this._currencies = value;
        }
    }

    private Dictionary<String, FreeGachaBoxContent> _currentGachaBox;

    public Dictionary<String, FreeGachaBoxContent> currentGachaBox
    {
        get
        {
            return _currentGachaBox;
        }
        set
        {
            __isset.currentGachaBox = true;
            this._currentGachaBox = value;
        }
    }

    private Dictionary<String, ArenaStoreInfo> _arenaStoreInfo;

    public Dictionary<String, ArenaStoreInfo> arenaStoreInfo
    {
        get
        {
            return _arenaStoreInfo;
        }
        set
        {
            __isset.arenaStoreInfo = true;
            this._arenaStoreInfo = value;
        }
    }

    private Dictionary<String, TutorialEvent> _tutorialEvents;

    public Dictionary<String, TutorialEvent> tutorialEvents
    {
        get
        {
            return _tutorialEvents;
        }
        set
        {
            __isset.tutorialEvents = true;
            this._tutorialEvents = value;
        }
    }

    private Notifications _notifications;

    public Notifications notifications
    {
        get
        {
            return _notifications;
        }
        set
        {
            __isset.notifications = true;
            this._notifications = value;
        }
    }

    /// <summary>
    /// Counts keyed by Power value, carried on the wire as an I32-to-I32 map.
    /// </summary>
    private Dictionary<Power, int> _powers;

    public Dictionary<Power, int> powers
    {
        get
        {
            return _powers;
        }
        set
        {
            __isset.powers = true;
            this._powers = value;
        }
    }

    private LastStage _lastStage;

    public LastStage lastStage
    {
        get
        {
            return _lastStage;
        }
        set
        {
            __isset.lastStage = true;
            this._lastStage = value;
        }
    }

    private DailyBonusInfo _dailyBonusInfo;

    public DailyBonusInfo dailyBonusInfo
    {
        get
        {
            return _dailyBonusInfo;
        }
        set
        {
            __isset.dailyBonusInfo = true;
            this._dailyBonusInfo = value;
        }
    }

    private PlayerTasks _dailyPlayerTasks;

    public PlayerTasks dailyPlayerTasks
    {
        get
        {
            return _dailyPlayerTasks;
        }
        set
        {
            __isset.dailyPlayerTasks = true;
            this._dailyPlayerTasks = value;
        }
    }

    private PlayerTasks _weeklyPlayerTasks;

    public PlayerTasks weeklyPlayerTasks
    {
        get
        {
            return _weeklyPlayerTasks;
        }
        set
        {
            __isset.weeklyPlayerTasks = true;
            this._weeklyPlayerTasks = value;
        }
    }

    private PlayerTasks _globalPlayerTasks;

    public PlayerTasks globalPlayerTasks
    {
        get
        {
            return _globalPlayerTasks;
        }
        set
        {
            __isset.globalPlayerTasks = true;
            this._globalPlayerTasks = value;
        }
    }

    private Dictionary<string, StoreOffer> _storeOffersInfo;

    public Dictionary<string, StoreOffer> storeOffersInfo
    {
        get
        {
            return _storeOffersInfo;
        }
        set
        {
            __isset.storeOffersInfo = true;
            this._storeOffersInfo = value;
        }
    }

    private Dictionary<string, int> _xpItems;

    /// <summary>
    /// String keys mapped to plain int counts, sent as a map of String to I32.
    /// </summary>
    public Dictionary<string, int> xpItems
    {
        get
        {
            return _xpItems;
        }
        set
        {
            __isset.xpItems = true;
            this._xpItems = value;
        }
    }

    /// <summary>
    /// Holds one flag per property-backed field. All flags start false, so a freshly built profile
    /// writes only basicUserData until its properties are assigned.
    /// </summary>
    public Isset __isset;
    
    [Serializable]
    public struct Isset {
      public bool progressCompleted;
      public bool deck;
      public bool currentTowerId;
      public bool nowPlaying;
      public bool ownedCharacters;
      public bool ownedTowers;
      public bool treasures;
      public bool currencies;
      public bool currentGachaBox;
      public bool arenaStoreInfo;
      public bool tutorialEvents;
      public bool notifications;
      public bool powers;
      public bool lastStage;
      public bool dailyBonusInfo;
      public bool dailyPlayerTasks;
      public bool weeklyPlayerTasks;
      public bool globalPlayerTasks;
      public bool storeOffersInfo;
      public bool xpItems;
    }

    /// <summary>
    /// Leaves every field null and every isset flag false.
    /// </summary>
    public UserProfile() {
    }

    /// <summary>
    /// Sets only field 1. The other fields stay null and unflagged, so Write emits basicUserData
    /// alone.
    /// </summary>
    public UserProfile(BasicUserData basicUserData) : this() {
      this.basicUserData = basicUserData;
    }

    /// <summary>
    /// Reads fields in whatever order they arrive until the Stop marker. A known ID is accepted
    /// only when its wire type matches the expected one; a mismatched type, or an ID with no case
    /// such as 3, is consumed by TProtocolUtil.Skip so the stream stays aligned. A field that
    /// arrives replaces the existing value with a newly built one rather than merging into it.
    /// Fields absent from the stream keep whatever value the object already had.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              basicUserData = new BasicUserData();
              basicUserData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                // Reads the map header and then exactly Count key/value pairs. Because the loop
                // assigns through the indexer, a repeated key keeps its last value instead of
                // throwing as Add would.
                TMap _map38 = iprot.ReadMapBegin();
                progressCompleted = new Dictionary<String, ProgressCompleted>();
                for( int _j39 = 0; _j39 < _map38.Count; ++_j39)
                {
                  String _key40;
                  ProgressCompleted _val41;
                  _key40 = iprot.ReadString();
                  _val41 = new ProgressCompleted();
                  _val41.Read(iprot);
                  progressCompleted[_key40] = _val41;
                }
              }
              // ReadMapEnd follows only after all Count pairs have been read; the header count is
              // the only bound on the loop.
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                TList _list42 = iprot.ReadListBegin();
                // The array is sized from the list header and each element is stored at its own
                // index, so the order on the wire is kept.
                deck = new string[_list42.Count];
                for( int _i43 = 0; _i43 < _list42.Count; ++_i43)
                {
                  string _elem44;
                  _elem44 = iprot.ReadString();
                  deck[_i43] = _elem44;
                }
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              currentTowerId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              nowPlaying = new NowPlayingData();
              nowPlaying.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Map) {
              {
                TMap _map45 = iprot.ReadMapBegin();
                ownedCharacters = new Dictionary<string, CharacterDefinition>();
                for( int _i46 = 0; _i46 < _map45.Count; ++_i46)
                {
                  string _key47;
                  CharacterDefinition _val48;
                  _key47 = iprot.ReadString();
                  _val48 = new CharacterDefinition();
                  _val48.Read(iprot);
                  ownedCharacters[_key47] = _val48;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Map) {
              {
                TMap _map49 = iprot.ReadMapBegin();
                ownedTowers = new Dictionary<String, TowerDefinition>();
                for( int _i50 = 0; _i50 < _map49.Count; ++_i50)
                {
                  String _key51;
                  TowerDefinition _val52;
                  _key51 = iprot.ReadString();
                  _val52 = new TowerDefinition();
                  _val52.Read(iprot);
                  ownedTowers[_key51] = _val52;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                TMap _map53 = iprot.ReadMapBegin();
                treasures = new Dictionary<String, Treasure>();
                for( int _i54 = 0; _i54 < _map53.Count; ++_i54)
                {
                  String _key55;
                  Treasure _val56;
                  _key55 = iprot.ReadString();
                  _val56 = new Treasure();
                  _val56.Read(iprot);
                  treasures[_key55] = _val56;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Map) {
              {
                TMap _map57 = iprot.ReadMapBegin();
                currencies = new Dictionary<int, UserCurrency>();
                for( int _i58 = 0; _i58 < _map57.Count; ++_i58)
                {
                  int _key59;
                  UserCurrency _val60;
                  // Currency keys are plain I32 values on the wire, which matches the dictionary's
                  // int key type.
                  _key59 = iprot.ReadI32();
                  _val60 = new UserCurrency();
                  _val60.Read(iprot);
                  currencies[_key59] = _val60;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Map) {
              {
                TMap _map61 = iprot.ReadMapBegin();
                currentGachaBox = new Dictionary<String, FreeGachaBoxContent>();
                for( int _i62 = 0; _i62 < _map61.Count; ++_i62)
                {
                  String _key63;
                  FreeGachaBoxContent _val64;
                  _key63 = iprot.ReadString();
                  _val64 = new FreeGachaBoxContent();
                  _val64.Read(iprot);
                  currentGachaBox[_key63] = _val64;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Map) {
              {
                TMap _map65 = iprot.ReadMapBegin();
                arenaStoreInfo = new Dictionary<String, ArenaStoreInfo>();
                for( int _i66 = 0; _i66 < _map65.Count; ++_i66)
                {
                  String _key67;
                  ArenaStoreInfo _val68;
                  _key67 = iprot.ReadString();
                  _val68 = new ArenaStoreInfo();
                  _val68.Read(iprot);
                  arenaStoreInfo[_key67] = _val68;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Map) {
              {
                TMap _map69 = iprot.ReadMapBegin();
                tutorialEvents = new Dictionary<String, TutorialEvent>();
                for( int _i70 = 0; _i70 < _map69.Count; ++_i70)
                {
                  String _key71;
                  TutorialEvent _val72;
                  _key71 = iprot.ReadString();
                  _val72 = new TutorialEvent();
                  _val72.Read(iprot);
                  tutorialEvents[_key71] = _val72;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Struct) {
              notifications = new Notifications();
              notifications.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Map) {
              {
                TMap _map73 = iprot.ReadMapBegin();
                powers = new Dictionary<Power, int>();
                for( int _i74 = 0; _i74 < _map73.Count; ++_i74)
                {
                  Power _key75;
                  int _val76;
                  // The I32 is cast to Power without any range check, so a number with no named
                  // Power member still becomes a key.
                  _key75 = (Power)iprot.ReadI32();
                  _val76 = iprot.ReadI32();
                  powers[_key75] = _val76;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Struct) {
              lastStage = new LastStage();
              lastStage.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Struct) {
              dailyBonusInfo = new DailyBonusInfo();
              dailyBonusInfo.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Struct) {
              dailyPlayerTasks = new PlayerTasks();
              dailyPlayerTasks.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Struct) {
              weeklyPlayerTasks = new PlayerTasks();
              weeklyPlayerTasks.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Struct) {
              globalPlayerTasks = new PlayerTasks();
              globalPlayerTasks.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Map) {
              {
                TMap _map77 = iprot.ReadMapBegin();
                storeOffersInfo = new Dictionary<string, StoreOffer>();
                for( int _i78 = 0; _i78 < _map77.Count; ++_i78)
                {
                  string _key79;
                  StoreOffer _val80;
                  _key79 = iprot.ReadString();
                  _val80 = new StoreOffer();
                  _val80.Read(iprot);
                  storeOffersInfo[_key79] = _val80;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Map) {
              {
                TMap _map81 = iprot.ReadMapBegin();
                xpItems = new Dictionary<string, int>();
                for( int _i82 = 0; _i82 < _map81.Count; ++_i82)
                {
                  string _key83;
                  int _val84;
                  _key83 = iprot.ReadString();
                  _val84 = iprot.ReadI32();
                  xpItems[_key83] = _val84;
                }
              }
              iprot.ReadMapEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skip reads past the value according to its wire type, so the next ReadFieldBegin
          // starts at a field boundary.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in ascending ID order and reuses one TField instance, overwriting its name,
    /// type and ID before each WriteFieldBegin. Field 1 is always written. Any other field goes out
    /// only when it is non-null and its __isset flag is set, so an unset field is absent from the
    /// output rather than encoded as empty.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UserProfile");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "basicUserData";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      basicUserData.Write(oprot);
      oprot.WriteFieldEnd();
      if (progressCompleted != null && __isset.progressCompleted) {
        field.Name = "progressCompleted";
        field.Type = TType.Map;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The map header carries the key type, value type and Count. The loop then writes
          // exactly one key followed by its value per entry, so the count matches what follows.
          // Entries go out in the order the Dictionary enumerates them.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, progressCompleted.Count));
          foreach (string _iter85 in progressCompleted.Keys)
          {
            oprot.WriteString(_iter85);
            progressCompleted[_iter85].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (deck != null && __isset.deck) {
        field.Name = "deck";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The list header uses deck.Length, and the elements follow in array order.
          oprot.WriteListBegin(new TList(TType.String, deck.Length));
          foreach (string _iter86 in deck)
          {
            oprot.WriteString(_iter86);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (currentTowerId != null && __isset.currentTowerId) {
        field.Name = "currentTowerId";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(currentTowerId);
        oprot.WriteFieldEnd();
      }
      if (nowPlaying != null && __isset.nowPlaying) {
        field.Name = "nowPlaying";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        nowPlaying.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ownedCharacters != null && __isset.ownedCharacters) {
        field.Name = "ownedCharacters";
        field.Type = TType.Map;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, ownedCharacters.Count));
          foreach (string _iter87 in ownedCharacters.Keys)
          {
            oprot.WriteString(_iter87);
            ownedCharacters[_iter87].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ownedTowers != null && __isset.ownedTowers) {
        field.Name = "ownedTowers";
        field.Type = TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, ownedTowers.Count));
          foreach (string _iter88 in ownedTowers.Keys)
          {
            oprot.WriteString(_iter88);
            ownedTowers[_iter88].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (treasures != null && __isset.treasures) {
        field.Name = "treasures";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, treasures.Count));
          foreach (string _iter89 in treasures.Keys)
          {
            oprot.WriteString(_iter89);
            treasures[_iter89].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (currencies != null && __isset.currencies) {
        field.Name = "currencies";
        field.Type = TType.Map;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          // Currency keys are written as I32, matching the ReadI32 on the read side.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, currencies.Count));
          foreach (int _iter90 in currencies.Keys)
          {
            oprot.WriteI32(_iter90);
            currencies[_iter90].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (currentGachaBox != null && __isset.currentGachaBox) {
        field.Name = "currentGachaBox";
        field.Type = TType.Map;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, currentGachaBox.Count));
          foreach (string _iter91 in currentGachaBox.Keys)
          {
            oprot.WriteString(_iter91);
            currentGachaBox[_iter91].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (arenaStoreInfo != null && __isset.arenaStoreInfo) {
        field.Name = "arenaStoreInfo";
        field.Type = TType.Map;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, arenaStoreInfo.Count));
          foreach (string _iter92 in arenaStoreInfo.Keys)
          {
            oprot.WriteString(_iter92);
            arenaStoreInfo[_iter92].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (tutorialEvents != null && __isset.tutorialEvents) {
        field.Name = "tutorialEvents";
        field.Type = TType.Map;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, tutorialEvents.Count));
          foreach (string _iter93 in tutorialEvents.Keys)
          {
            oprot.WriteString(_iter93);
            tutorialEvents[_iter93].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (notifications != null && __isset.notifications) {
        field.Name = "notifications";
        field.Type = TType.Struct;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        notifications.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (powers != null && __isset.powers) {
        field.Name = "powers";
        field.Type = TType.Map;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          // Both key and value are I32; the Power key is cast to int, mirroring the cast in Read.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, powers.Count));
          foreach (Power _iter94 in powers.Keys)
          {
            oprot.WriteI32((int)_iter94);
            oprot.WriteI32(powers[_iter94]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (lastStage != null && __isset.lastStage) {
        field.Name = "lastStage";
        field.Type = TType.Struct;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        lastStage.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (dailyBonusInfo != null && __isset.dailyBonusInfo) {
        field.Name = "dailyBonusInfo";
        field.Type = TType.Struct;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        dailyBonusInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (dailyPlayerTasks != null && __isset.dailyPlayerTasks) {
        field.Name = "dailyPlayerTasks";
        field.Type = TType.Struct;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        dailyPlayerTasks.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (weeklyPlayerTasks != null && __isset.weeklyPlayerTasks) {
        field.Name = "weeklyPlayerTasks";
        field.Type = TType.Struct;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        weeklyPlayerTasks.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (globalPlayerTasks != null && __isset.globalPlayerTasks) {
        field.Name = "globalPlayerTasks";
        field.Type = TType.Struct;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        globalPlayerTasks.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (storeOffersInfo != null && __isset.storeOffersInfo) {
        field.Name = "storeOffersInfo";
        field.Type = TType.Map;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, storeOffersInfo.Count));
          foreach (string _iter95 in storeOffersInfo.Keys)
          {
            oprot.WriteString(_iter95);
            storeOffersInfo[_iter95].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (xpItems != null && __isset.xpItems) {
        field.Name = "xpItems";
        field.Type = TType.Map;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.I32, xpItems.Count));
          foreach (string _iter96 in xpItems.Keys)
          {
            oprot.WriteString(_iter96);
            oprot.WriteI32(xpItems[_iter96]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct, and Read's loop exits when it sees it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    // GEMS
    public int gems { get { return _gems; } }
    /// <summary>
    /// Not a wire field: Read and Write never touch it. It stays 0 until UpdateGems runs, and
    /// GetCurrencyGemsAmount returns it instead of a currencies entry.
    /// </summary>
    int _gems = 0;

    public delegate void OnGemsUpdatedHandler();
    public event OnGemsUpdatedHandler OnGemsUpdated;
    /// <summary>
    /// Copies the wallet balance and only then raises OnGemsUpdated, so handlers that read gems see
    /// the new value. The event fires on every call, even when the balance is unchanged, and the
    /// null check skips it when nothing is subscribed.
    /// </summary>
    public void UpdateGems(LCD.Bank.Wallet wallet) {
        _gems = wallet.balance;
        if (OnGemsUpdated != null) {
            OnGemsUpdated();
        }
    }

    /// <summary>
    /// The setter raises onSocialDataUpdated on every assignment, including null or the same
    /// object, and passes the value just stored. Like gems, social data is not serialized.
    /// </summary>
    public SocialData socialData {
        get { return _socialData; }
        set {
            _socialData = value;
            if (onSocialDataUpdated != null) {
                onSocialDataUpdated(_socialData);
            }
        }
    }
    public delegate void OnSocialDataUpdated(SocialData newSocialData);
    public event OnSocialDataUpdated onSocialDataUpdated;
    
    SocialData _socialData;

    // Returns true if the player has logged in succesfully with Facebook
    public bool IsLoggedWithFacebook {
        get { return FB.IsInitialized && FB.IsLoggedIn; }
    }

    /// <summary>
    /// A null socialData reads as no friends access instead of throwing.
    /// </summary>
    public bool HasFacebookFriendsAccess {
        get {
            if (socialData == null)
                return false;
            return socialData.hasFacebookFriendsAccess;
        }
    }

    /// <summary>
    /// This method is called after the gameData is completely read from the server.
    /// </summary>
    public void PostRead() {
        // Returns early when ClientDataModel.current is null, leaving tower levels and towerDM
        // links as they were. Otherwise each entry in ownedTowers gets a level derived from its xp
        // by TowerLevelUtils, so ownedTowers needs to have been read or assigned first.
        Log.Debug("UserProfile.PostRead +");
        var clientDataModel = ClientDataModel.current;
        if (clientDataModel == null)
            return;
        // Sets the playerTower level, and its TowerDM
        foreach (var towerDefinition in ownedTowers.Values) {
            // Set levels
            towerDefinition.level = TowerLevelUtils.TowerXpToLevel(towerDefinition.xp);

            // Set TowerDMs
            towerDefinition.towerDM = null;
            // Looks in heroTowersDM first and falls back to monsterTowersDM when the result is
            // null. Because towerDM was set to null just before, a towerId found in neither table
            // ends up null rather than keeping an older link.
            towerDefinition.towerDM = clientDataModel.heroTowersDM.TryGetValue(towerDefinition.towerId);
            if (towerDefinition.towerDM == null)
                towerDefinition.towerDM = clientDataModel.monsterTowersDM.TryGetValue(towerDefinition.towerId);
        }
        Log.Debug("UserProfile.PostRead -");
    }

    public override string ToString()
    {
        // Reports only whether deck is null; no other field appears in the text.
        return _deck is null ? "deck is null" : "deck has data";
    }
    #region CURRENCY RELATED

    public int GetCurrencyCoinsAmount()
    {
        return GetCurrencyAmount(Currency.COIN);
    }

    public int GetCurrencyGemsAmount()
    {
        // Comes from _gems, which UpdateGems sets, and not from the currencies map.
        return gems;
    }

    public int GetCurrencyTicketAmount()
    {
        return GetCurrencyAmount(Currency.TICKET);
    }

    public int GetCurrencyHeartsAmount()
    {
        return GetCurrencyAmount(Currency.HEART);
    }

    public int GetCurrencyTokenAmount()
    {
        return GetCurrencyAmount(Currency.TOKEN);
    }

    public int GetCurrencyNukesAmount()
    {
        return GetCurrencyAmount(Currency.NUKE);
    }

    /// <summary>
    /// Looks up the enum's int value in currencies and returns that entry's amount, or 0 when there
    /// is no entry. The currencies map itself has to be present for the lookup. Example: with key
    /// (int)Currency.COIN holding amount 250, GetCurrencyCoinsAmount returns 250; with no such key
    /// it returns 0.
    /// </summary>
    public int GetCurrencyAmount(Currency curr)
    {
        UserCurrency userCurr;
        if (currencies.TryGetValue((int)curr, out userCurr))
        {
            return userCurr.amount;
        }
        else
        {
            return 0;
        }
    }

    #endregion

    #region GET TEAM RELATED

    // Characters owned before the last update. Used when the comparisons to the previous are needed.
    public Dictionary<string, CharacterDefinition> previousOwnedCharacters;

    /// <summary>
    /// Sums power over the owned characters of the profile held by the UserProfileManager
    /// singleton, not over this instance's own dictionary. The sum is kept as a double and
    /// truncated only at the end: powers 10.6 and 20.7 give 31.3, which returns 31.
    /// </summary>
    public int GetAllHeroesPower()
    {
        double resultValue = 0.0;
        foreach (CharacterDefinition character in Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.Values)
        {
            resultValue += character.power;
        }
        return (int)resultValue;
    }

    public float GetDeckPower()
    {
        // Reads deckPower from the singleton's profile, not from this instance.
        return Singleton<UserProfileManager>.instance.userProfile.basicUserData.deckPower;
    }

    /// <summary>
    /// Builds an array the same length as this instance's deck, matching it position by position.
    /// Each id is looked up in the singleton profile's ownedCharacters, and an id with no entry
    /// leaves null at that index. Example: deck ["a", "b"] with only "a" owned gives [character a,
    /// null].
    /// </summary>
    public CharacterDefinition[] GetPlayerDeck()
    {
        var result = new CharacterDefinition[deck.Length];
        for (int i = 0; i < deck.Length; i++)
        {
            CharacterDefinition character;
            if (Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue(deck[i], out character))
            {
                result[i] = character;
            }
        }
        return result;
    }

    /// <summary>
    /// Collects owned characters whose rank is exactly 0, in dictionary enumeration order.
    /// GetOwnedUnlockedCharacters takes those with rank above 0, so together they split the owned
    /// set, and a negative rank would appear in neither.
    /// </summary>
    public CharacterDefinition[] GetOwnedLockedCharacters()
    {
        var result = new List<CharacterDefinition>();
        foreach (var kvp in ownedCharacters)
        {
            if (kvp.Value.rank == 0)
            {
                result.Add(kvp.Value);
            }
        }
        return result.ToArray();
    }

    public CharacterDefinition[] GetOwnedUnlockedCharacters()
    {
        var result = new List<CharacterDefinition>();
        foreach (var kvp in ownedCharacters)
        {
            if (kvp.Value.rank > 0)
            {
                result.Add(kvp.Value);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Matches on each entry's characterId value rather than on the dictionary key, in both the
    /// current and the previous dictionary, and takes the first match. Returns false when there is
    /// no previous entry, including when previousOwnedCharacters is null, and also when the hero
    /// went from rank 0 before to rank 1 now. Every other case returns true. Example: previous rank
    /// 0 and current rank 2 gives true, and previous rank 1 with current rank 1 also gives true.
    /// </summary>
    public bool UserAlreadyHadThisHero(string characterId)
    {
        CharacterDefinition previousCharacter = null;
        CharacterDefinition currentCharacter = null;

        foreach (var kvp in ownedCharacters)
        {
            if (kvp.Value.characterId.Equals(characterId))
            {
                currentCharacter = kvp.Value;
                break;
            }
        }

        if (previousOwnedCharacters != null)
        {
            foreach (var kvp in previousOwnedCharacters)
            {
                if (kvp.Value.characterId.Equals(characterId))
                {
                    previousCharacter = kvp.Value;
                    break;
                }
            }
        }

        //It's a new hero
        if (previousCharacter == null)
        {
            return false;
        }
        else if (previousCharacter == null || previousCharacter.rank == 0)
        {
            if (currentCharacter.rank == 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Gets the current tower level cap.
    /// </summary>
    /// <value>The current tower level cap.</value>
    public int currentTowerLevelCap
    {
        // Example: level 3 reads entry 2 of playerLevelExpRequirementDM. The lookup is valid only
        // for levels from 1 up to the table length.
        get {
            // Player level is 1 indexed.
            return ClientDataModel.current.playerLevelExpRequirementDM[basicUserData.level - 1].towerLevelCap;
        }
    }

    /// <summary>
    /// Gets the level required for the player to be able to increase the next tower level cap.
    /// </summary>
    /// <value>The level required for next tower level cap.</value>
    public int levelRequiredForNextTowerLevelCap
    {
        get {
            // Checks the *next* level tower cap from the player's current level. If there is a different tower
            // level cap, then the player level required for the next tower level cap is found. Otherwise, player
            // has reached the max player level and no nex tower cap can be reached.
            var allPlayerLevelDMs = ClientDataModel.current.playerLevelExpRequirementDM;
            int maxPlayerLevelDM = allPlayerLevelDMs.Length;
            // Example: with caps [5, 5, 10, 10] by table index and level 1, the current cap is 5.
            // Index 1 still has 5 and index 2 has 10, so the method returns 3. At level 4 the loop
            // starts at index 4, which is not below the length 4, so the method returns 4.
            int previousTowerLevelCap = currentTowerLevelCap;
            // Note that the player level is 1 indexed.
            for (int playerLevel = basicUserData.level; playerLevel < maxPlayerLevelDM; playerLevel++)
            {
                // If the tower level cap is greater at the next level, then we have found the next player level wiht a
                // greater tower level cap. Otherwise, check the next player level, until the max player level is reached.
                if (allPlayerLevelDMs[playerLevel].towerLevelCap > previousTowerLevelCap)
                {
                    // Return the current index + 1 for the player level.
                    return playerLevel + 1;
                }
            }

            // If no other tower exists, then the max player level will be returned. Note this will only be hit if the
            // player is already max player level since the loop doesn't do anything.
            return maxPlayerLevelDM;
        }
    }

    /// <summary>
    /// Returns a value indicating whether the player has reached the maximum player level or not.
    /// </summary>
    /// <value><c>true</c> if has reached max player level; otherwise, <c>false</c>.</value>
    public bool maxPlayerLevelReached
    {
        get {
            // Tests for equality with the table length. With the 1-based level, the player is at
            // maximum exactly when they sit on the last table entry.
            return basicUserData.level == ClientDataModel.current.playerLevelExpRequirementDM.Length;
        }
    }

    /// <summary>
    /// Gets the owned hero by id.
    /// </summary>
    /// <returns>The owned hero by identifier.</returns>
    /// <param name="characterId">Character identifier.</param>
    public CharacterDefinition GetOwnedHeroById(string characterId)
    {
        // Scans ownedCharacters in order, comparing characterId with string equality, and returns
        // the first match. An id that matches nothing yields null.
        foreach (CharacterDefinition character in ownedCharacters.Values)
        {
            if (character.characterId == characterId)
            {
                return character;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the user name used in game.
    /// </summary>
    /// <returns>The player name.</returns>
    public string GetPlayerName()
    {
        string result = string.Empty;

        // Prefers a non-empty fbName from FacebookManager. A null or empty name falls back to
        // basicUserData.name from the singleton's profile, which is returned as it stands.
        if (!string.IsNullOrEmpty(Singleton<FacebookManager>.instance.fbName))
        {
            result = Singleton<FacebookManager>.instance.fbName;
        }
        else
        {
            result = Singleton<UserProfileManager>.instance.userProfile.basicUserData.name;
        }

        return result;
    }

    #endregion

    #region STORE RELATED

    /// <summary>
    /// Gets all possible next step content.
    /// </summary>
    /// <returns>The all possible next step content.</returns>
    /// <param name="storeOfferId">Store offer identifier.</param>
    public List<StepContentDM> GetAllPossibleNextStepContent(string storeOfferId)
    {
        var result = new List<StepContentDM>();

        // A null or empty offer id gives an empty list, never null.
        if (string.IsNullOrEmpty(storeOfferId))
            return result;

        // Find DM.
        var clientDM = ClientDataModel.current;
        // The offer is read through the indexer of storeOffersDM, so the id is expected to exist
        // there.
        StoreOfferDM storeOfferDM = clientDM.storeOffersDM[storeOfferId];

        // Abort conditions.
        if (!storeOfferDM.IsAvailable)
        {
            // An unavailable offer gives an empty list before any sequence is inspected.
            return result;
        }

        // Iterate each sequence. Note that only 1 sequence can be executed at a time as per the design.
        foreach (var sequenceId in storeOfferDM.sequenceIds)
        {
            // Check next step from client data.
            SequenceContentDM sequenceContentDM = clientDM.sequenceContentsDM.TryGetValue(sequenceId);
            // A sequence id with no SequenceContentDM is skipped instead of ending the search.
            if (sequenceContentDM == null)
                continue;

            // Find next step to buy.
            foreach (var sequenceStep in sequenceContentDM.steps)
            {
                // HasPurchasesLeft looks up the sequence and the step again by id. A step is
                // listed only if it still has purchases left and has a StepContentDM. Every
                // qualifying step of every sequence is added, in sequence order and then step
                // order, so the list can hold several steps rather than only one.
                if (!HasPurchasesLeft(storeOfferId, sequenceId, sequenceStep.stepId))
                {
                    continue;
                }

                // Get an instance to return.
                var stepContentDM = clientDM.stepContentsDM.TryGetValue(sequenceStep.stepId);
                if (stepContentDM == null)
                {
                    continue;
                }
                result.Add(stepContentDM);
            }
        }
        return result;
    }

    /// <summary>
    /// Determines if the player has purchases left.
    /// </summary>
    /// <returns><c>true</c> if this instance has purchases left the specified storeOfferId, sequenceId, stepId; otherwise, <c>false</c>.</returns>
    /// <param name="storeOfferId">Store offer identifier.</param>
    /// <param name="sequenceId">Sequence identifier.</param>
    /// <param name="stepId">Step identifier.</param>
    public bool HasPurchasesLeft(string storeOfferId, string sequenceId, string stepId)
    {
        // An empty sequence id or step id returns false before any lookup is made.
        if (string.IsNullOrEmpty(sequenceId) || string.IsNullOrEmpty(stepId))
        {
            return false;
        }

        // Get related DMs.
        var clientDataModel = ClientDataModel.current;
        SequenceContentDM sequenceContent = clientDataModel.sequenceContentsDM.TryGetValue(sequenceId);
        if (sequenceContent == null)
        {
            return false;
        }
        // Takes the first step in the sequence with this stepId. When the sequence has no such
        // step the result is null, which returns false below.
        SequenceStep sequenceStep = sequenceContent.steps.Where(i => i.stepId == stepId).FirstOrDefault();
        if (sequenceStep == null)
        {
            return false;
        }

        // Check infinite items.
        if (sequenceStep.IsInfinite)
        {
            // Infinite steps never run out, so the player's purchase record is not consulted.
            return true;
        }

        // Get info from user.
        StoreOffer storeOfferInfo = storeOffersInfo.TryGetValue(storeOfferId);
        if (storeOfferInfo == null)
        {//Player might not have bought any packs, so handle it with null and return true
            return true;
        }
        StoreSequence storeSequenceInfo = storeOfferInfo.sequences.TryGetValue(sequenceId);
        if (storeSequenceInfo == null)
        {//Player might not have bought any packs, so handle it with null and return true
            return true;
        }
        StoreStep storeStepInfo = storeSequenceInfo.steps.TryGetValue(stepId);
        if (storeStepInfo == null)
        {//Player might not have bought any packs, so handle it with null and return true
            return true;
        }

        // Strict comparison: with stepRepetitions 3, timesPurchased 2 returns true and 3 returns
        // false. A stepRepetitions of 0 makes any step with a purchase record unavailable.
        return storeStepInfo.timesPurchased < sequenceStep.stepRepetitions;
    }
    #endregion

    #region PLAYER TASK RELATED

    /// <summary>
    /// Search in it's dictionary and resets all the daily stuff for the player.
    /// </summary>
    public void ResetPlayerTasks(PlayerTaskCategory category)
    {
        // The configured reset time is truncated to int and used as the hour of the next reset. It
        // must lie between 0 and 23, or the DateTime constructor below throws.
        int timeToReset = (int)ClientDataModel.current.playerTaskConfigDM.playerTaskResetTime;
        PlayerTasks playerTasks = null;
        // Only DAILY and WEEKLY are handled. Any other category leaves playerTasks null, so
        // neither the timestamps nor the counters change.
        switch (category)
        {
            case PlayerTaskCategory.DAILY:
                // Moves the stored daily reset timestamp to the reset hour of the following
                // calendar day, adding the gap as milliseconds. Example: 04:00 on day D with reset
                // hour 4 gives 04:00 on day D+1, a 24-hour gap of 86,400,000 ms. A stored 02:00
                // gives 04:00 the next day, a 26-hour gap.
                DateTime tempActualDate = TimeUtility.CreateDateFromTS(basicUserData.nextDailyTaskResetTs);
                DateTime daily = tempActualDate.AddDays(1);
                daily = new DateTime(daily.Year, daily.Month, daily.Day, timeToReset, 0, 0);
                TimeSpan timeSpanDaily = daily - tempActualDate;
                basicUserData.nextDailyTaskResetTs += (long)timeSpanDaily.TotalMilliseconds;

                playerTasks = dailyPlayerTasks;
                break;
            case PlayerTaskCategory.WEEKLY:
                DateTime tempActualDate2 = TimeUtility.CreateDateFromTS(basicUserData.nextWeeklyTaskResetTs);
                // DayOfWeek runs from Sunday as 0 to Saturday as 6, so adding 7 minus it lands on
                // the next Sunday, and a stored Sunday moves a full week ahead. Example: a stored
                // Wednesday (3) adds 4 days. The time is then set to the reset hour, and the gap
                // is added in milliseconds to nextWeeklyTaskResetTs.
                DateTime weekly = tempActualDate2.AddDays(7 - (int)tempActualDate2.DayOfWeek);
                weekly = new DateTime(weekly.Year, weekly.Month, weekly.Day, timeToReset, 0, 0);
                TimeSpan timeSpanWeekly = weekly - tempActualDate2;
                basicUserData.nextWeeklyTaskResetTs += (long)timeSpanWeekly.TotalMilliseconds;

                playerTasks = weeklyPlayerTasks;
                break;
        }

        // Skipped when the chosen task set was never read or assigned. Otherwise the collections
        // are cleared in place and the counters set to zero, while playerTasksCompleted is
        // replaced by a new empty array. PlayerTaskNotificationManager is reset only on this path.
        if (playerTasks != null)
        {
            playerTasks.stagesPlayed.Clear();
            playerTasks.stagesCompleted.Clear();
            playerTasks.pvpPlayed = 0;
            playerTasks.pvpWon = 0;
            playerTasks.heroesPromoted = 0;
            playerTasks.heroesRanked = 0;
            playerTasks.heroesLeveled = 0;
            playerTasks.heroesRecruited = 0;
            playerTasks.offersBought.Clear();
            playerTasks.tokenOfferBought = 0;
            playerTasks.maxWinStreak = 0;
            playerTasks.playerTasksCompleted = new string[0];
            Singleton<PlayerTaskNotificationManager>.instance.Reset();
        }
    }

    #endregion

    #region level up result

    /// <summary>
    /// Not serialized and starts at 0, so any profile at level 1 or above reports
    /// canShowLevelUpPopup as true until this is raised to the current level.
    /// </summary>
    public int lastPlayerLevel;

    public bool canShowLevelUpPopup {
        get {
            return basicUserData.level > lastPlayerLevel;
        }
    }

    /// <summary>
    /// Adds xp locally, then looks for the level whose range contains the new total: the first
    /// indexedExpByLevel entry with currentXp at or below the total and nextLevelXp above it. When
    /// nothing matches, FirstOrDefault yields a default pair whose Key is 0, and Mathf.Max keeps
    /// the existing level, so the level never goes down. Example: at level 2, a total of 90 plus 20
    /// gives 110, and an entry keyed 3 spanning 100 to 250 raises the level to 3.
    /// </summary>
    public void AddFakeXp(int xp) {
        basicUserData.exp += xp;
        var currentXp = basicUserData.exp;

        var targetLevel = ClientDataModel.indexedExpByLevel.
			FirstOrDefault(kv => kv.Value.currentXp <= currentXp && currentXp < kv.Value.nextLevelXp).Key;
        basicUserData.level = Mathf.Max(basicUserData.level, targetLevel);
    }

    #endregion
}
