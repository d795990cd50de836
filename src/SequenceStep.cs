/*
 * Holds one step of a sequence: an id and a repeat count. It reads and writes itself as a Thrift
 * struct nested inside SequenceContentDM's list. stepRepetitions is always written, and stepId
 * only when non-null. IsInfinite reports the special count -1.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SequenceStep : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string stepId;
    public int stepRepetitions;

    public SequenceStep()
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
                        this.stepId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // Any I32 is accepted here, including negative values.
                        this.stepRepetitions = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SequenceStep");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (stepId != null)
        {
            field.Name = "stepId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stepId);
            oprot.WriteFieldEnd();
        }
        // Written unconditionally, so an unset count goes out as 0, which is not infinite.
        field.Name = "stepRepetitions";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(stepRepetitions);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Only exactly -1 counts as infinite. A count of 3 or 0 gives false, and so does -2.
    /// </summary>
    public bool IsInfinite
    {
        get { return stepRepetitions == -1; }
    }
}
