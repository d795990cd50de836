/*
 * Moves a pair of strings, chapterId and stageId, through the Thrift protocol. Read takes ids 1
 * and 2 when they arrive as strings and skips all other fields until the stop marker. Write emits
 * whichever of the two is non-null, in id order, and then the stop marker.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LastStage : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string chapterId;
    public string stageId;

    public LastStage()
    {
    }

    /// <summary>
    /// Nothing is cleared first, so a field absent from the input keeps the instance's earlier
    /// value, which is null on a new instance.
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
                        this.chapterId = iprot.ReadString();
                    }
                    else
                    {
                        // A field 1 sent with another wire type is skipped, not converted, leaving
                        // chapterId unchanged.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.stageId = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LastStage");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null strings are not written, so a record with both fields null serializes to an empty
        // struct and reads back with both still null.
        if (chapterId != null)
        {
            field.Name = "chapterId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterId);
            oprot.WriteFieldEnd();
        }
        if (stageId != null)
        {
            field.Name = "stageId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stageId);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
