/*
 * Holds one season-week record and reads or writes it as a Thrift struct with three strings and an
 * integer bundleId. Read matches fields by ID and wire type in any order, skipping unknown or
 * mistyped ones. Write emits IDs 1 to 4 in order, writing the strings only when non-null and
 * bundleId always, so 0 goes out for an unset bundleId.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SeasonWeekDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string weekId;
    /// <summary>
    /// startDate is a plain string and is kept exactly as received.
    /// </summary>
    public string startDate;
    public string assetName;
    public int bundleId;

    public SeasonWeekDM()
    {
    }

    /// <summary>
    /// A reused instance keeps any field that the incoming stream does not carry.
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
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.weekId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.startDate = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // bundleId is read only from an I32 field; any other wire type under ID 4 is
                // skipped.
                case 4:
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
                    // Unknown IDs are consumed whole, keeping the stream aligned for the next
                    // field.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SeasonWeekDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The three string fields are each guarded by their own null check, so any mix of them may
        // be absent from the output.
        if (weekId != null)
        {
            field.Name = "weekId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(weekId);
            oprot.WriteFieldEnd();
        }
        if (startDate != null)
        {
            field.Name = "startDate";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(startDate);
            oprot.WriteFieldEnd();
        }
        if (assetName != null)
        {
            field.Name = "assetName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetName);
            oprot.WriteFieldEnd();
        }
        // bundleId has no null state and is written last, just before the stop marker.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
