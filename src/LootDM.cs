/*
 * Defines loot kind and rarity enums and a serializable Thrift struct for one loot entry. LootDM
 * carries id as field 1 (string), lootType as field 2 (i32) and lootId as field 3 (string). Read
 * loops over incoming fields until the stop marker, keeps a field only when both its id and its
 * wire type match, and skips everything else, so unknown or mistyped fields leave the current
 * values in place. Write emits the two strings only when they are non-null, always writes
 * lootType, then closes with the stop marker.
 */
using System.Collections.Generic;
using System;
using GameLogic;

/// <summary>
/// LootType travels on the wire as its integer value, so the member order must stay fixed.
/// </summary>
public enum LootType
{
    CURRENCY,
    POWER,
    TREASURE,
    TOWER,
    HERO,
    PLAYERXP,
    XPITEM,
    NONE
}

public enum LootRarity
{
    PREMIUM,
    NORMAL
}

// <thriftgen>
[Serializable]
public class LootDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Null when the field was absent from the input; Write then omits field 1.
    /// </summary>
    public string id;
    public LootType lootType;
    public string lootId;

    public LootDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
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
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The integer is cast without a range check, so an unknown number yields
                        // an unnamed LootType value.
                        this.lootType = (LootType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.lootId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LootDM");
        oprot.WriteStructBegin(struc);
        // A single TField is reused for every field, with its name, type and id overwritten before
        // each write.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        // Written unconditionally, so an unset lootType goes out as zero, which is CURRENCY.
        field.Name = "lootType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)lootType);
        oprot.WriteFieldEnd();
        if (lootId != null)
        {
            field.Name = "lootId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(lootId);
            oprot.WriteFieldEnd();
        }
        // The stop marker ends the struct and is what ends the field loop in Read.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
