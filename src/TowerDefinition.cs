/*
 * Holds one owned tower's stats as a Thrift struct and derives its static data from
 * ClientDataModel.current. Read and Write map the eight public fields to ids 1 to 8, and the two
 * methods must stay in step; _level and the cached tower data are not serialized. The derived
 * properties go from towerId to the tower data, and then through its upgrade set to the upgrade
 * data indexed by upgradeLevel.
 */
using System;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class TowerDefinition : TAbstractBase, TBase {
  private TowerDM _towerDM;
  /// <summary>
  /// This is the raw stored level; the level getter turns it into a one-based, capped value.
  /// </summary>
  private int _level;

  public string id;
  public string towerId;
  public int hp;
  public int xp;
  public int upgradeLevel;
  public int pow;
  public int energyCap;
  public float energyRefillRatio;

  public TowerDefinition() {
  }

  public TowerDefinition(string id, string towerId, int hp, int xp, int upgradeLevel, int pow, int energyCap, float energyRefillRatio) : this() {
    this.id = id;
    this.towerId = towerId;
    this.hp = hp;
    this.xp = xp;
    this.upgradeLevel = upgradeLevel;
    this.pow = pow;
    this.energyCap = energyCap;
    this.energyRefillRatio = energyRefillRatio;
  }

  /// <summary>
  /// Searches monster towers first, then hero towers, and caches the first hit. A miss stays null
  /// and is retried on every read, and the setter overrides the lookup.
  /// </summary>
  public TowerDM towerDM {
    get {
      if(_towerDM == null) {
        _towerDM = ClientDataModel.current.monsterTowersDM.TryGetValue(towerId);
        if(_towerDM == null) {
          _towerDM = ClientDataModel.current.heroTowersDM.TryGetValue(towerId);
        }
      }
      return _towerDM;
    }
    set
    {
      _towerDM = value;
    }
  }

  public int level {
    get {
      // Returns _level + 1, capped at the profile's tower level cap. With a cap of 10, _level 3
      // gives 4, _level 9 gives 10 and _level 12 gives 10. Setting n reads back as n + 1 while
      // below the cap.
      if(_level >= Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap) {
        return Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap;
      }
      return _level + 1;
    }
    set {
      _level = value;
    }
  }

  public bool isAtMaxUpgrade {
    get {
      // upgradeLevel is a zero-based index into the upgrade ids: with 3 ids, level 2 is the last.
      return upgradeLevel >= maxUpgradeLevel - 1;
    }
  }

  public int maxUpgradeLevel {
    get {
      return towerDM.upgradeSet.towerUpgradeDataIds.Length;
    }
  }

  public bool isAtMaxLevel {
    get {
      // Compares the one-based level with the number of level entries.
      return level >= maxLevel;
    }
  }

  public int maxLevel {
    get {
      return ClientDataModel.current.towerLevelsDM.Length;
    }
  }

  public TowerUpgradeDataDM upgradeDataDM {
    get {
      // upgradeLevel must be a valid index into the upgrade id array.
      return ClientDataModel.current.towerUpgradeDataDM[towerDM.upgradeSet.towerUpgradeDataIds[upgradeLevel]];
    }
  }

  public TowerUpgradeDataDM nextUpgradeDataDM {
    get {
      // Returns null at the last upgrade, so callers need no bounds check.
      if(isAtMaxUpgrade) {
        return null;
      } else {
        return ClientDataModel.current.towerUpgradeDataDM[towerDM.upgradeSet.towerUpgradeDataIds[upgradeLevel + 1]];
      }
    }
  }

  public ResourceCapDM initialResourceCap {
    get {
      // Takes the first cap entry whose cap equals energyCap and writes this tower's refill ratio
      // onto it; if nothing matches, the result is null.
      ResourceCapDM capDM = ClientDataModel.current.resourceCapDM.Values.Where(r => energyCap == r.cap).FirstOrDefault();
      if(capDM != null) {
        capDM.resourceRefillRatio = energyRefillRatio;
      }
      return capDM;
    }
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Reads fields until the stop marker; unknown ids and wrong wire types are skipped, which
      // leaves those fields at their previous values.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            towerId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            hp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            xp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            upgradeLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            pow = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            energyCap = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Double) {
            // The value travels as a double on the wire and is narrowed to float here.
            energyRefillRatio = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    // Writes all eight fields every time, reusing one TField descriptor; the float refill ratio is
    // widened to double.
    TStruct struc = new TStruct("TowerDefinition");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "id";
    field.Type = TType.String;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(id);
    oprot.WriteFieldEnd();
    field.Name = "towerId";
    field.Type = TType.String;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(towerId);
    oprot.WriteFieldEnd();
    field.Name = "hp";
    field.Type = TType.I32;
    field.ID = 3;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(hp);
    oprot.WriteFieldEnd();
    field.Name = "xp";
    field.Type = TType.I32;
    field.ID = 4;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(xp);
    oprot.WriteFieldEnd();
    field.Name = "upgradeLevel";
    field.Type = TType.I32;
    field.ID = 5;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(upgradeLevel);
    oprot.WriteFieldEnd();
    field.Name = "pow";
    field.Type = TType.I32;
    field.ID = 6;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(pow);
    oprot.WriteFieldEnd();
    field.Name = "energyCap";
    field.Type = TType.I32;
    field.ID = 7;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(energyCap);
    oprot.WriteFieldEnd();
    field.Name = "energyRefillRatio";
    field.Type = TType.Double;
    field.ID = 8;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(energyRefillRatio);
    oprot.WriteFieldEnd();
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

}
