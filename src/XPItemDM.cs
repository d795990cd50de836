/*
 * Describes an XP item: ids and texts, an asset path with its bundle, what it gives experience to
 * and how much, and a tax in a named currency, all moved to and from a Thrift protocol. Read takes
 * fields 1 to 9 in any order until the Stop marker, storing each only when its wire type is the
 * expected string or i32, and skipping the rest, unknown ids included. Write emits the fields in
 * id order, leaving out null strings but always writing the four integers, then Stop.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class XPItemDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string xpItemId;
    public string name;
    public string description;
    public string assetPath;
    public int bundleId;
    /// <summary>
    /// Field 6 on the wire, an i32 cast to the enum; with its one member, TOWER is 0, the default
    /// of a new item.
    /// </summary>
    public XpItemType xpItemType;
    public int xpAmount;
    /// <summary>
    /// taxAmount and tax_CurrencyId arrive as separate fields 8 and 9, and Read stores each on its
    /// own, so either can be present without the other.
    /// </summary>
    public int taxAmount;
    public string tax_CurrencyId;

    public XPItemDM()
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
                        this.xpItemId = iprot.ReadString();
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
                        // A field 5 sent with any other type is skipped below, so bundleId keeps
                        // its current value, 0 on a new item.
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
                        // The cast does not check the number: an i32 such as 7 yields an
                        // XpItemType with no named member rather than an error.
                        this.xpItemType = (XpItemType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.xpAmount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.taxAmount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.tax_CurrencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Skip consumes an unknown field's value according to its wire type, so the
                    // stream stays aligned for the next header.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("XPItemDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (xpItemId != null)
        {
            field.Name = "xpItemId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(xpItemId);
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
        // The integer fields have no null to test, so they are written on every call. An item
        // built with only xpItemId set writes fields 1, 5, 6, 7 and 8, the last four as 0, and
        // field 6's 0 is TOWER.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        field.Name = "xpItemType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its underlying int, the same number Read casts back.
        oprot.WriteI32((int)xpItemType);
        oprot.WriteFieldEnd();
        field.Name = "xpAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(xpAmount);
        oprot.WriteFieldEnd();
        field.Name = "taxAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(taxAmount);
        oprot.WriteFieldEnd();
        // Like the other strings, a null tax currency id is left out, and a reader then keeps
        // whatever its own field held, which is null for a new item.
        if (tax_CurrencyId != null)
        {
            field.Name = "tax_CurrencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(tax_CurrencyId);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
