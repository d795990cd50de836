/*
 * Holds one character's definition and moves it to and from a Thrift stream. The definition covers
 * text, enum kinds, sizes, combat values, asset and effect ids, and float groups. Read takes each
 * field header, picks the member by id (1 to 47) and expected wire type, and skips any header that
 * does not match. Write emits ids 1 to 47 in ascending order, omitting null strings and always
 * writing enums, ints and floats. Members are bound to ids, not to their place in the class, which
 * is why dPy and dPz sit apart from dPx.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string characterId;
    public string characterName;
    public string characterDescription;
    /// <summary>
    /// The five enum members travel as 32-bit integers with ids 4 to 8. Read casts the integer
    /// straight to the enum type, which C# allows for any value, so a number with no named member
    /// is stored rather than rejected. Write casts it back unchanged.
    /// </summary>
    public CharacterType characterType;
    public CharacterClass characterClass;
    public CharacterAttackType characterAttackType;
    public CharacterRarity characterRarity;
    public CharacterExpCurve characterExpCurve;
    /// <summary>
    /// Text forms of class and attack type are separate strings with ids 9 and 10; nothing here
    /// keeps them in step with characterClass or characterAttackType.
    /// </summary>
    public string characterClassText;
    public string characterAttackTypeText;
    /// <summary>
    /// Floats from here onward go over the wire as doubles and are narrowed back to float when
    /// read.
    /// </summary>
    public float characterSize;
    public float characterSizeOrder;
    public float range;
    public float projectileSpeed;
    public float knockbackDamage;
    /// <summary>
    /// Ids 16 to 19 are strings naming other records or assets. Each may be null, and a null one is
    /// then left out on write.
    /// </summary>
    public string skillSetId;
    public string character_treasureId;
    public string sfxCharactersId;
    public string assetName;
    /// <summary>
    /// The one int among the asset members, with id 20. Unlike the strings around it, it is always
    /// written, so 0 goes out as 0 rather than as absent.
    /// </summary>
    public int asset2dAssetBundleId;
    public string iconAsset1;
    /// <summary>
    /// Eight effect id strings take ids 22 to 29, and each is optional on the wire.
    /// </summary>
    public string runWalk_vfxId;
    public string attack_vfxId;
    public string knockback_vfxId;
    public string dead_vfxId;
    public string projectile_vfxId;
    public string projectile2_vfxId;
    public string projectile3_vfxId;
    public string splash_vfxId;
    /// <summary>
    /// The groups rwPx/rwPy/rwPz, aPx/aPy/aPz and kbPx/kbPy/kbPz take ids 30 to 38 in x, y, z
    /// order.
    /// </summary>
    public float rwPx;
    public float rwPy;
    public float rwPz;
    public float aPx;
    public float aPy;
    public float aPz;
    public float kbPx;
    public float kbPy;
    public float kbPz;
    /// <summary>
    /// dPx is id 39, but dPy and dPz are declared after batteryCost and use ids 46 and 47. The ids,
    /// not the member order, decide where each sits on the wire.
    /// </summary>
    public float dPx;
    /// <summary>
    /// hp, atk and batteryCost are ints with ids 40, 41 and 45. atkSpeed, moveSpeed and cooldown
    /// are floats sent as doubles with ids 42 to 44.
    /// </summary>
    public int hp;
    public int atk;
    public float atkSpeed;
    public float moveSpeed;
    public float cooldown;
    public int batteryCost;
    /// <summary>
    /// With ids 46 and 47, dPy and dPz are the last two fields Write emits before the Stop marker.
    /// </summary>
    public float dPy;
    public float dPz;

    /// <summary>
    /// Sets nothing, so before Read every enum and number is 0 and every string null; Read keeps
    /// these values for any field the input lacks.
    /// </summary>
    public CharacterDM()
    {
    }

    /// <summary>
    /// Fills members from the stream without resetting them, so absent fields keep earlier values
    /// and a repeated id keeps the last one. The switch picks the member by id, and the inner type
    /// test skips a field whose sender used another type for that id. For example, id 13 arriving
    /// as I32 leaves range untouched, and reading resumes at the next header.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            // Each pass reads the next header; a Stop header ends the loop, and there is no other
            // way out of it.
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterDescription = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    // Example: an I32 value of 2 for id 4 sets characterType to (CharacterType)2,
                    // and a value of 99 is stored the same way without any check.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.characterType = (CharacterType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.characterClass = (CharacterClass)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.characterAttackType = (CharacterAttackType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.characterRarity = (CharacterRarity)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.characterExpCurve = (CharacterExpCurve)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterClassText = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.characterAttackTypeText = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    // The double is cast to float here. Writing then reading keeps the float
                    // exact: 1.5f goes out as 1.5 and returns as 1.5f. A double such as 0.1 from
                    // another writer becomes 0.1f, which this class later writes as
                    // 0.10000000149011612. A double beyond float range becomes infinity.
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.characterSize = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.characterSizeOrder = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.range = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.projectileSpeed = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 15:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.knockbackDamage = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 16:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 17:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.character_treasureId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 18:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.sfxCharactersId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 19:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // assetName and asset2dAssetBundleId are separate fields, 19 and 20, and
                        // either can be missing independently; a missing bundle id leaves 0 on a
                        // fresh object.
                        this.assetName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 20:
                    // The bundle id must arrive as I32. Sent as I64, it is skipped and the member
                    // keeps its previous value.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.asset2dAssetBundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 21:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.iconAsset1 = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 22:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // Ids 22 to 29 are all read the same way as strings. A null left by a
                        // missing field is written back as absent, so reading and then writing
                        // preserves the absence.
                        this.runWalk_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 23:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.attack_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 24:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.knockback_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 25:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.dead_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 26:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.projectile_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 27:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.projectile2_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 28:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.projectile3_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 29:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.splash_vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 30:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Ids 30 to 39 are doubles narrowed to float, so the same precision rule
                        // as for characterSize applies to every one of them.
                        this.rwPx = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 31:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.rwPy = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 32:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.rwPz = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 33:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.aPx = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 34:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.aPy = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 35:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.aPz = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 36:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.kbPx = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 37:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.kbPy = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 38:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.kbPz = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 39:
                    // Id 39 is dPx; the next id, 40, belongs to hp, and dPy and dPz are handled at
                    // 46 and 47 further down.
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.dPx = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 40:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // hp and atk are I32 values taken without any range check, so a negative
                        // or zero number is stored as sent.
                        this.hp = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 41:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.atk = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 42:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.atkSpeed = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 43:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.moveSpeed = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 44:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.cooldown = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 45:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.batteryCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 46:
                    // dPy and dPz are read here, at the end of the switch, matching their ids 46
                    // and 47 rather than their neighbour dPx at 39.
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.dPy = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 47:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.dPz = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Id 0, a negative id or any id above 47 falls here. The field is skipped by wire
                // type, so fields this class does not declare are passed over.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        // Reached only after the Stop header. Closing the struct here lets a caller that nests
        // this struct go on with its own fields.
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the struct name, then every member in ascending id order, then Stop. Read here
    /// matches fields by id and type, not by name. Changing a Name string does not affect it, while
    /// changing an ID or Type means previously written data is no longer read into that member.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CharacterDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null strings are skipped, but an empty string is still written, so a reader can tell the
        // two apart.
        if (characterId != null)
        {
            field.Name = "characterId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterId);
            oprot.WriteFieldEnd();
        }
        if (characterName != null)
        {
            field.Name = "characterName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterName);
            oprot.WriteFieldEnd();
        }
        if (characterDescription != null)
        {
            field.Name = "characterDescription";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterDescription);
            oprot.WriteFieldEnd();
        }
        // Enums have no null state, so ids 4 to 8 are always sent; an enum never assigned goes out
        // as 0.
        field.Name = "characterType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        // The cast sends the enum's underlying number, so changing the numbers behind the enum
        // members changes what is sent for the same member.
        oprot.WriteI32((int)characterType);
        oprot.WriteFieldEnd();
        field.Name = "characterClass";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)characterClass);
        oprot.WriteFieldEnd();
        field.Name = "characterAttackType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)characterAttackType);
        oprot.WriteFieldEnd();
        field.Name = "characterRarity";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)characterRarity);
        oprot.WriteFieldEnd();
        field.Name = "characterExpCurve";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)characterExpCurve);
        oprot.WriteFieldEnd();
        if (characterClassText != null)
        {
            field.Name = "characterClassText";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterClassText);
            oprot.WriteFieldEnd();
        }
        if (characterAttackTypeText != null)
        {
            field.Name = "characterAttackTypeText";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(characterAttackTypeText);
            oprot.WriteFieldEnd();
        }
        // WriteDouble receives the float widened to double, which is exact for every float value;
        // precision changes only on the reading side.
        field.Name = "characterSize";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(characterSize);
        oprot.WriteFieldEnd();
        field.Name = "characterSizeOrder";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(characterSizeOrder);
        oprot.WriteFieldEnd();
        field.Name = "range";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(range);
        oprot.WriteFieldEnd();
        field.Name = "projectileSpeed";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(projectileSpeed);
        oprot.WriteFieldEnd();
        field.Name = "knockbackDamage";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(knockbackDamage);
        oprot.WriteFieldEnd();
        if (skillSetId != null)
        {
            field.Name = "skillSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 16;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(skillSetId);
            oprot.WriteFieldEnd();
        }
        if (character_treasureId != null)
        {
            field.Name = "character_treasureId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 17;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(character_treasureId);
            oprot.WriteFieldEnd();
        }
        if (sfxCharactersId != null)
        {
            field.Name = "sfxCharactersId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 18;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(sfxCharactersId);
            oprot.WriteFieldEnd();
        }
        if (assetName != null)
        {
            field.Name = "assetName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 19;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetName);
            oprot.WriteFieldEnd();
        }
        // Always written, even at 0, unlike the asset name strings written just before and after
        // it.
        field.Name = "asset2dAssetBundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(asset2dAssetBundleId);
        oprot.WriteFieldEnd();
        if (iconAsset1 != null)
        {
            field.Name = "iconAsset1";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 21;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(iconAsset1);
            oprot.WriteFieldEnd();
        }
        if (runWalk_vfxId != null)
        {
            field.Name = "runWalk_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 22;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(runWalk_vfxId);
            oprot.WriteFieldEnd();
        }
        if (attack_vfxId != null)
        {
            field.Name = "attack_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 23;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(attack_vfxId);
            oprot.WriteFieldEnd();
        }
        if (knockback_vfxId != null)
        {
            field.Name = "knockback_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 24;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(knockback_vfxId);
            oprot.WriteFieldEnd();
        }
        if (dead_vfxId != null)
        {
            field.Name = "dead_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 25;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(dead_vfxId);
            oprot.WriteFieldEnd();
        }
        if (projectile_vfxId != null)
        {
            field.Name = "projectile_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 26;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(projectile_vfxId);
            oprot.WriteFieldEnd();
        }
        if (projectile2_vfxId != null)
        {
            field.Name = "projectile2_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 27;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(projectile2_vfxId);
            oprot.WriteFieldEnd();
        }
        if (projectile3_vfxId != null)
        {
            field.Name = "projectile3_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 28;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(projectile3_vfxId);
            oprot.WriteFieldEnd();
        }
        if (splash_vfxId != null)
        {
            field.Name = "splash_vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 29;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(splash_vfxId);
            oprot.WriteFieldEnd();
        }
        // The nine grouped floats are written with ids 30 to 38 in x, y, z order, matching the
        // case order in Read.
        field.Name = "rwPx";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(rwPx);
        oprot.WriteFieldEnd();
        field.Name = "rwPy";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(rwPy);
        oprot.WriteFieldEnd();
        field.Name = "rwPz";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(rwPz);
        oprot.WriteFieldEnd();
        field.Name = "aPx";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(aPx);
        oprot.WriteFieldEnd();
        field.Name = "aPy";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(aPy);
        oprot.WriteFieldEnd();
        field.Name = "aPz";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(aPz);
        oprot.WriteFieldEnd();
        field.Name = "kbPx";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(kbPx);
        oprot.WriteFieldEnd();
        field.Name = "kbPy";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(kbPy);
        oprot.WriteFieldEnd();
        field.Name = "kbPz";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(kbPz);
        oprot.WriteFieldEnd();
        // dPx goes out at id 39 between kbPz and hp, while dPy and dPz follow much later at ids 46
        // and 47.
        field.Name = "dPx";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 39;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(dPx);
        oprot.WriteFieldEnd();
        field.Name = "hp";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(hp);
        oprot.WriteFieldEnd();
        field.Name = "atk";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(atk);
        oprot.WriteFieldEnd();
        field.Name = "atkSpeed";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(atkSpeed);
        oprot.WriteFieldEnd();
        field.Name = "moveSpeed";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 43;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(moveSpeed);
        oprot.WriteFieldEnd();
        field.Name = "cooldown";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 44;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(cooldown);
        oprot.WriteFieldEnd();
        field.Name = "batteryCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 45;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(batteryCost);
        oprot.WriteFieldEnd();
        // These two come last because of their ids. Emitting them next to dPx instead would still
        // read correctly, since Read dispatches by id.
        field.Name = "dPy";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 46;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(dPy);
        oprot.WriteFieldEnd();
        field.Name = "dPz";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 47;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(dPz);
        oprot.WriteFieldEnd();
        // The Stop marker is what lets the reading loop exit, and WriteStructEnd then closes the
        // struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
