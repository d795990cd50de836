/*
 * Carries one currency record (a string currencyId, a Currency enum value, a name, a description,
 * two asset paths and a bundleId) and moves it to and from a Thrift protocol. Read loops over
 * field headers until Stop, assigning a member only when both the field ID (1 to 7) and its wire
 * type match, and skipping everything else, including IDs it does not know. Write emits fields in
 * ID order and omits each of the five strings when it is null, while currency and bundleId are
 * always written. The enum travels as a plain I32 and is converted by a cast on each side.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CurrencyDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string currencyId;
    public Currency currency;
    public string name;
    public string description;
    public string assetPath;
    public string bigIconAssetPath;
    /// <summary>
    /// Members are assigned only when their field arrives, so a fresh object read from input
    /// missing a field keeps null or 0 there, and a reused object keeps its earlier value.
    /// </summary>
    public int bundleId;

    public CurrencyDM()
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
            // Dispatch is by numeric ID only, and the names set in Write are never consulted here,
            // so these IDs must match the ones Write uses.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.currencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The cast accepts any integer, so a number with no named Currency member
                        // is stored as it is rather than rejected; for example, 99 gives
                        // (Currency)99.
                        this.currency = (Currency)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.name = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.description = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.bigIconAssetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs are skipped as a whole value of their declared type, so input with
                // extra fields still reads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CurrencyDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused; each block sets Name, Type and ID before WriteFieldBegin, so
        // nothing carries over from the previous field.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (currencyId != null)
        {
            field.Name = "currencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(currencyId);
            oprot.WriteFieldEnd();
        }
        field.Name = "currency";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // Written as the enum's integer value, which Read casts back, so any value round-trips,
        // including unnamed ones.
        oprot.WriteI32((int)currency);
        oprot.WriteFieldEnd();
        if (name != null)
        {
            field.Name = "name";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(name);
            oprot.WriteFieldEnd();
        }
        if (description != null)
        {
            field.Name = "description";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(description);
            oprot.WriteFieldEnd();
        }
        if (assetPath != null)
        {
            field.Name = "assetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetPath);
            oprot.WriteFieldEnd();
        }
        if (bigIconAssetPath != null)
        {
            field.Name = "bigIconAssetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(bigIconAssetPath);
            oprot.WriteFieldEnd();
        }
        // bundleId has no null state and is always written, so a reader gets 0 even when it was
        // never set.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        // The Stop marker is what ends Read's loop; it must come after the last field and before
        // WriteStructEnd.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
