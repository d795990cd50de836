/*
 * Holds one character's stats as a Thrift struct, where Read and Write map each field to a
 * numbered wire field, along with client helpers that derive values from the client data model and
 * the user profile. Every helper goes through the characterDM property, which looks up and caches
 * the character's model entry from ClientDataModel.current. GetFactorForUnlockEvolution compares
 * owned treasures with the rarity requirements. GetMaxLevelCap combines the player level table,
 * the hero's rank and the general config.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterDefinition : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Wire field 1, like characterId after it; Write omits a null string, so a reader keeps
    /// whatever value it already held for that field.
    /// </summary>
    public string id;
    public string characterId;
    public int level;
    public int exp;
    public int rank;
    /// <summary>
    /// Sent as its int value; Read casts whatever int arrives, so a number with no named enum
    /// member is kept as is.
    /// </summary>
    public CharacterRarity rarity;
    public int hp;
    public int atk;
    /// <summary>
    /// This and the other float stats travel as Thrift doubles: widened on write and narrowed on
    /// read, so a value this class writes reads back unchanged.
    /// </summary>
    public float atkSpeed;
    public float moveSpeed;
    public float knockBack;
    public float cooldown;
    public int batteryCost;
    public float dps;
    public float power;
    public bool dropEnergy;

    /// <summary>
    /// Strings start null and numbers zero; Read assigns only the fields present in the input, so a
    /// fresh instance keeps these defaults for any field the stream lacks.
    /// </summary>
    public CharacterDefinition()
    {
    }

    /// <summary>
    /// Walks the fields in whatever order they arrive until the Stop marker. A known ID is read
    /// only when its wire type matches; a mismatched type or an unknown ID is skipped, so such
    /// fields are passed over instead of failing the read.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // Write ends every struct with WriteFieldStop, which is what ends this loop.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.level = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.exp = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.rank = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // No range check: any int becomes a CharacterRarity.
                        this.rarity = (CharacterRarity)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.hp = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.atk = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Doubles are narrowed to float here, so precision beyond float is lost
                        // when the sender wrote a full double.
                        this.atkSpeed = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.moveSpeed = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.knockBack = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.cooldown = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.batteryCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.dps = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 15:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.power = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs are consumed by Skip so that the next ReadFieldBegin starts at a
                // field boundary.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // Called for skipped fields too, keeping the protocol's field nesting balanced.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the fields in ID order 1 to 15. The two strings appear only when non-null, while every
    /// numeric field is always written, even when zero.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CharacterDefinition");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field; each block resets Name, Type and ID before
        // WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null id is left out entirely rather than written as an empty string.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        if (characterId != null)
        {
            field.Name = "characterId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterId);
            oprot.WriteFieldEnd();
        }
        field.Name = "level";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(level);
        oprot.WriteFieldEnd();
        field.Name = "exp";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(exp);
        oprot.WriteFieldEnd();
        field.Name = "rank";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(rank);
        oprot.WriteFieldEnd();
        field.Name = "rarity";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)rarity);
        oprot.WriteFieldEnd();
        field.Name = "hp";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(hp);
        oprot.WriteFieldEnd();
        field.Name = "atk";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(atk);
        oprot.WriteFieldEnd();
        field.Name = "atkSpeed";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        // Widening float to double is exact.
        oprot.WriteDouble(atkSpeed);
        oprot.WriteFieldEnd();
        field.Name = "moveSpeed";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(moveSpeed);
        oprot.WriteFieldEnd();
        field.Name = "knockBack";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(knockBack);
        oprot.WriteFieldEnd();
        field.Name = "cooldown";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(cooldown);
        oprot.WriteFieldEnd();
        field.Name = "batteryCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(batteryCost);
        oprot.WriteFieldEnd();
        field.Name = "dps";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(dps);
        oprot.WriteFieldEnd();
        field.Name = "power";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(power);
        oprot.WriteFieldEnd();
        // Without this marker, Read's loop would not find the end of the struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Excluded from .NET serialization and from Write, so any copy made that way starts null and
    /// resolves the entry again on first access.
    /// </summary>
    [NonSerialized]
    private CharacterDM _characterDM;

    /// <summary>The icon of a character: asset name and asset bundle id.</summary>
    public struct IconAssetStruct
    {
        public string iconAssetName;
        public int iconAssetBundle;
    }

    /// <summary>
    /// The character's data model entry, looked up by characterId among the heroes first, then
    /// the monsters; stays null (and is looked up again on the next access) when neither has it.
    /// </summary>
    public CharacterDM characterDM
    {
        get
        {
            // Once an entry is cached, changing characterId does not refresh it; assign null
            // through the setter to force a new lookup.
            if (_characterDM == null && characterId != null && ClientDataModel.current != null)
            {
                if (ClientDataModel.current.heroesDM != null)
                {
                    _characterDM = ClientDataModel.current.heroesDM.TryGetValue(characterId);
                }
                // Monsters are consulted only when the heroes table had no entry for this id.
                if (_characterDM == null && ClientDataModel.current.monstersDM != null)
                {
                    _characterDM = ClientDataModel.current.monstersDM.TryGetValue(characterId);
                }
            }
            return _characterDM;
        }
        set
        {
            // Any value is accepted, including one whose id differs from characterId; null makes
            // the next get look the entry up again.
            _characterDM = value;
        }
    }

    /// <summary>The character's name from the data model, or its id when the model lacks it.</summary>
    public string name
    {
        // Null when there is no model entry and characterId is also null.
        get { return characterDM != null ? characterDM.characterName : characterId; }
    }

    /// <summary>
    /// How close the player is to the next evolution (for a rank 0 hero: to unlocking it), as
    /// the owned treasures of this hero over the treasures required; the collection sorts
    /// unhired heroes by it.
    /// </summary>
    public float characterHungerFactor
    {
        get { return GetFactorForUnlockEvolution(); }
    }

    /// <summary>
    /// A definition for a character of the data model that the player may not own: level 1,
    /// rank 0, the model's rarity, no stats.
    /// </summary>
    public static CharacterDefinition CreateDefinitionFromDm(CharacterDM dm)
    {
        // dm must not be null, since its characterId is read at once; exp and all stats stay zero.
        CharacterDefinition def = new CharacterDefinition();
        def.id = dm.characterId;
        def.characterId = dm.characterId;
        def.level = 1;
        def.rank = 0;
        def.rarity = dm.characterRarity;
        // Assigning through the setter fills the cache, so no lookup by characterId happens later.
        def.characterDM = dm;
        return def;
    }

    /// <summary>
    /// Owned treasures of this hero over the amount that the next evolution needs: the amount of
    /// its own rarity while rank 0 (the unlock) or legendary, else that of the next rarity (as
    /// CollectionEvolveButtonLogic counts). 0 when nothing is required or the data is missing;
    /// may pass 1 when more treasures are owned than needed.
    /// </summary>
    public float GetFactorForUnlockEvolution()
    {
        // Read once into a local, because the getter repeats its lookup on every access while
        // nothing is cached.
        CharacterDM dm = characterDM;
        if (dm == null)
        {
            return 0f;
        }
        // Example: a rank 0 hero uses its own rarity; at rank 2 it uses the rarity whose numeric
        // value is one higher, unless it is already LEGENDARY.
        CharacterRarity requiredRarity = (rank == 0 || rarity == CharacterRarity.LEGENDARY) ? rarity : (CharacterRarity)((int)rarity + 1);
        int required;
        // A missing or non-positive requirement returns 0, which also avoids dividing by zero
        // below.
        if (!ClientDataModel.rarityRequirements.TryGetValue(requiredRarity, out required) || required <= 0)
        {
            return 0f;
        }
        // Stays 0 when the profile, its treasures or the model's treasure id is missing.
        int owned = 0;
        UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
        if (profile != null && profile.treasures != null && dm.character_treasureId != null)
        {
            Treasure treasure;
            if (profile.treasures.TryGetValue(dm.character_treasureId, out treasure) && treasure != null)
            {
                owned = treasure.amount;
            }
        }
        // Example: 15 owned over 20 required gives 0.75; 30 owned gives 1.5.
        return (float)owned / (float)required;
    }

    /// <summary>The icon that hero buttons and panels show: the model's iconAsset1 in its 2D bundle.</summary>
    public IconAssetStruct GetIconAssetVP()
    {
        // With no model entry the default struct is returned: a null name and bundle 0.
        IconAssetStruct result = new IconAssetStruct();
        CharacterDM dm = characterDM;
        if (dm != null)
        {
            result.iconAssetName = dm.iconAsset1;
            result.iconAssetBundle = dm.asset2dAssetBundleId;
        }
        return result;
    }

    /// <summary>
    /// The highest level a hero can reach now: the hero level cap of the player's level (player
    /// levels are 1-based; a level past the table uses its last row) raised by
    /// levelCapIncreasePerRankUp for each rank past the first, at most the number of hero levels;
    /// that number when the table or the profile is missing.
    /// </summary>
    public int GetMaxLevelCap()
    {
        ClientDataModel dataModel = ClientDataModel.current;
        if (dataModel == null)
        {
            // Without a data model the hero's current level is the cap.
            return level;
        }
        // PostProcess keys each player level's bounds by level, 1 to the table's length.
        Dictionary<int, PlayerXPBounds> byLevel = ClientDataModel.indexedExpByLevel;
        UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
        if (byLevel != null && byLevel.Count > 0 && profile != null && profile.basicUserData != null)
        {
            // Ranks 0 and 1 add nothing. Example: rank 3 with levelCapIncreasePerRankUp 5 gives 2
            // × 5 = 10.
            int rankUps = Math.Max(0, rank - 1) * dataModel.generalConfigDM.levelCapIncreasePerRankUp;
            // Example: player level 50 on a 40-row table uses row 40, and level 0 uses row 1; a
            // heroLevelCap of 30 plus 10 gives 40, and with 60 hero levels the result is 40.
            return Math.Min(byLevel[Math.Max(1, Math.Min(profile.basicUserData.level, byLevel.Count))].heroLevelCap + rankUps, dataModel.levelsDM.Count);
        }
        // Reached when the level table is empty or the profile has no basic data.
        return dataModel.levelsDM != null ? dataModel.levelsDM.Count : level;
    }
}
