/*
 * Holds vfxId, assetName and bundleId and maps them to and from Thrift struct fields 1 to 3. Read
 * loops until the Stop field, assigning strings for ids 1 and 2 and an I32 for id 3 when the wire
 * types match. Everything else is skipped, so missing fields keep their prior values. Write omits
 * null strings but always emits bundleId.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class VfxDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string vfxId;
    public string assetName;
    /// <summary>
    /// An int, so a missing field 3 keeps the prior value, which is 0 on a new instance, and an
    /// unset bundleId is sent as 0.
    /// </summary>
    public int bundleId;

    public VfxDM()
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
                        this.vfxId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    // A non-string field 2 is skipped rather than converted, and assetName stays
                    // unchanged.
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Ids beyond 3 are consumed by their type and discarded, so the stream stays
                    // aligned for the next field.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("VfxDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused throughout, with its name, type and id overwritten before each
        // WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (vfxId != null)
        {
            field.Name = "vfxId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(vfxId);
            oprot.WriteFieldEnd();
        }
        if (assetName != null)
        {
            field.Name = "assetName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetName);
            oprot.WriteFieldEnd();
        }
        // Emitted unconditionally after the optional strings, which keeps the ids in ascending
        // order.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
