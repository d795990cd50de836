/*
 * Holds one coin store offer and moves it to and from a Thrift protocol. The offer carries a sku,
 * display texts, an asset path, a bundle id, a coin amount, a gem cost, a sale flag and a struck
 * cost. Read takes fields by numeric ID until a Stop field, reading each only when its wire type
 * matches and skipping anything else. Write emits the four strings only when they are non-null,
 * always emits the five scalar fields, and ends with a Stop marker. Field IDs 1–9 and their types
 * must agree between the two methods for an offer to survive a round trip.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CoinStoreOfferDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string sku;
    public string name;
    public string description;
    public string assetPath;
    public int bundleId;
    public int coinAmount;
    public int gemCost;
    public bool isSale;
    public int strikedCost;

    public CoinStoreOfferDM()
    {
    }

    /// <summary>
    /// Read does not reset fields first, so a field missing from the stream keeps whatever the
    /// object already held: a fresh instance keeps sku null and coinAmount 0.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // The Stop field closes the struct and carries no value, so the loop leaves before
            // ReadFieldEnd instead of treating it as a field.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            // Each case checks the wire type before reading. A mismatch, such as field 6 arriving
            // as a String, is skipped rather than misread, which keeps the stream aligned for the
            // fields after it.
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
                        this.name = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.description = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.coinAmount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.gemCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.isSale = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.strikedCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // IDs outside 1–9 are skipped whole, so a sender can include fields this reader
                // does not know and the rest still parse.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CoinStoreOfferDM");
        oprot.WriteStructBegin(struc);
        // One TField instance is reused for every field. Each block sets its name, type and ID
        // before WriteFieldBegin, so a block that left one of them unset would write the previous
        // field's value.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null string is left out entirely, so a reader keeps its own value for that ID rather
        // than receiving an empty string.
        if (sku != null)
        {
            field.Name = "sku";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(sku);
            oprot.WriteFieldEnd();
        }
        if (name != null)
        {
            field.Name = "name";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(name);
            oprot.WriteFieldEnd();
        }
        if (description != null)
        {
            field.Name = "description";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(description);
            oprot.WriteFieldEnd();
        }
        if (assetPath != null)
        {
            field.Name = "assetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetPath);
            oprot.WriteFieldEnd();
        }
        // The scalars have no null state and are always written, even at their defaults:
        // coinAmount 0 and isSale false still go on the wire.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        field.Name = "coinAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(coinAmount);
        oprot.WriteFieldEnd();
        field.Name = "gemCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(gemCost);
        oprot.WriteFieldEnd();
        field.Name = "isSale";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(isSale);
        oprot.WriteFieldEnd();
        field.Name = "strikedCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(strikedCost);
        oprot.WriteFieldEnd();
        // This Stop field is what ends the reader's loop. Without it, Read would keep consuming
        // the following bytes as further fields.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
