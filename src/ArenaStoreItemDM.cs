/*
 * Describes an item entry as ten Thrift fields: four strings (sku, lootId, currencyId,
 * resetCurrencyId) and six 32-bit integers (amount, cost, resetCost, amountPerReset,
 * maxDailyResets, maxUserResets). Read consumes field headers until Stop and stores each
 * recognised ID, 1 to 10, into its member. Write sends them back in the same ID order. The two
 * methods must agree on every ID and type, since Read matches by ID and skips a field whose type
 * differs. Strings are optional on the wire, while integers are always present.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArenaStoreItemDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string sku;
    public string lootId;
    public int amount;
    public int cost;
    public string currencyId;
    public int resetCost;
    public string resetCurrencyId;
    public int amountPerReset;
    public int maxDailyResets;
    public int maxUserResets;

    public ArenaStoreItemDM()
    {
    }

    /// <summary>
    /// Read does not reset members, so absent fields keep their prior values. On a new object,
    /// strings stay null and integers 0.
    /// </summary>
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
            // Each case checks the wire type before reading. If ID 4 arrives as a string, for
            // instance, it is skipped and cost keeps its value, so a type change on one side
            // silently drops that field instead of failing.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.sku = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.lootId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.amount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.cost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.currencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.resetCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.resetCurrencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.amountPerReset = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.maxDailyResets = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.maxUserResets = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unrecognised IDs, such as 11, are skipped whole, including any nested structs or
                // lists, so a sender with extra fields can still be read.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // ReadFieldEnd follows every field, whether read or skipped, before the next header is
            // taken.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ArenaStoreItemDM");
        oprot.WriteStructBegin(struc);
        // A single TField instance is mutated for each field; its Name, Type and ID are set every
        // time before WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null strings are omitted entirely, so an sku that is null on write reads back as null
        // (or as the reader's earlier value), never as an empty string.
        if (sku != null)
        {
            field.Name = "sku";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(sku);
            oprot.WriteFieldEnd();
        }
        if (lootId != null)
        {
            field.Name = "lootId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(lootId);
            oprot.WriteFieldEnd();
        }
        // amount is written unconditionally, so 0 is sent explicitly and overwrites an earlier
        // value on the reading side.
        field.Name = "amount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(amount);
        oprot.WriteFieldEnd();
        field.Name = "cost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(cost);
        oprot.WriteFieldEnd();
        // currencyId and resetCurrencyId follow the same optional rule as sku and lootId, but the
        // integer fields between them do not. For example, with every string null the stream holds
        // only IDs 3, 4, 6, 8, 9 and 10.
        if (currencyId != null)
        {
            field.Name = "currencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(currencyId);
            oprot.WriteFieldEnd();
        }
        // resetCost is written even when no resetCurrencyId is set, so a reader can receive a
        // reset cost with no currency string beside it.
        field.Name = "resetCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(resetCost);
        oprot.WriteFieldEnd();
        if (resetCurrencyId != null)
        {
            field.Name = "resetCurrencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(resetCurrencyId);
            oprot.WriteFieldEnd();
        }
        field.Name = "amountPerReset";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(amountPerReset);
        oprot.WriteFieldEnd();
        field.Name = "maxDailyResets";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxDailyResets);
        oprot.WriteFieldEnd();
        // maxUserResets, ID 10, is the last field; the WriteFieldStop after it is what ends Read's
        // loop on the other side.
        field.Name = "maxUserResets";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxUserResets);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
