/*
 * Holds one step of an offer as a Thrift struct. It carries text and an asset path, a bundle and
 * amount with its currency, a reset cost, and gacha settings with a spin count. Read consumes
 * fields by ids 1 to 12 until the stop marker and converts ids 7 and 10 from int to enum values.
 * Write emits the same ids in order. It leaves out null strings and a null id list, while every
 * int and enum is always written. Read and Write share the id-to-type map, so changing one side
 * alone sends that field into the skip path.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StepContentDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string offerTitle;
    public string offerDescription;
    public string assetPath;
    public int bundleId;
    public int amount;
    /// <summary>
    /// Currency and gachaType travel as I32 and are cast to and from int, so the wire carries the
    /// enum's numeric value, not its name.
    /// </summary>
    public Currency currency;
    public int resetCost;
    public string resetCurrencyId;
    public GachaType gachaType;
    /// <summary>
    /// This array has no initializer, so it stays null until field 11 is read or code assigns it,
    /// and a fresh instance writes no field 11.
    /// </summary>
    public string[] gachaContentIds;
    public int spins;

    public StepContentDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Fields may arrive in any order. The loop ends only at the Stop marker, and absent ids
        // leave their fields unchanged.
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
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.offerTitle = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.offerDescription = iprot.ReadString();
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
                        this.amount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The cast does not check that the int names a defined Currency member, so
                        // an unknown number is kept as that numeric value.
                        this.currency = (Currency)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.resetCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.resetCurrencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // This is the same unchecked cast as for currency: a number with no
                        // matching GachaType member is stored as it is.
                        this.gachaType = (GachaType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is sized from the list header, so a count of 2 gives
                            // gachaContentIds[0] and gachaContentIds[1], and any earlier array is
                            // replaced.
                            this.gachaContentIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.gachaContentIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.spins = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids beyond 12 are skipped whole, so extra fields do not break reading.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StepContentDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused for all fields. Each block sets name, type and id before
        // WriteFieldBegin so that no value carries over from the previous field.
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
        // Title and description are optional on the wire, and each is written only when it is
        // non-null.
        if (offerTitle != null)
        {
            field.Name = "offerTitle";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(offerTitle);
            oprot.WriteFieldEnd();
        }
        if (offerDescription != null)
        {
            field.Name = "offerDescription";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(offerDescription);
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
        // bundleId, amount and resetCost are written unconditionally, so 0 is sent as a value
        // rather than left out.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        field.Name = "amount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(amount);
        oprot.WriteFieldEnd();
        field.Name = "currency";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its int value, matching the I32 check in Read for id 7.
        oprot.WriteI32((int)currency);
        oprot.WriteFieldEnd();
        field.Name = "resetCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(resetCost);
        oprot.WriteFieldEnd();
        // A null resetCurrencyId is left out, so the reader keeps whatever value its field already
        // held.
        if (resetCurrencyId != null)
        {
            field.Name = "resetCurrencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(resetCurrencyId);
            oprot.WriteFieldEnd();
        }
        field.Name = "gachaType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        // gachaType is always written, even when it holds the enum's zero value.
        oprot.WriteI32((int)gachaType);
        oprot.WriteFieldEnd();
        // A null list writes nothing, while an empty array writes a list header with count 0.
        if (gachaContentIds != null)
        {
            field.Name = "gachaContentIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            {
                // The header carries the String element type and the count that Read uses to size
                // its array.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, gachaContentIds.Length));
                foreach (string _iter3 in gachaContentIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        field.Name = "spins";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        // spins is always written, so 0 is sent explicitly.
        oprot.WriteI32(spins);
        oprot.WriteFieldEnd();
        // The stop marker is what ends Read's loop on the other side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
