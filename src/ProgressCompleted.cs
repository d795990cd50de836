/*
 * Serializes a progress record made of an id string, two 32-bit counters and one 64-bit value.
 * Read keeps a field only when its ID and wire type match and skips the rest, and fields absent
 * from the input keep their previous values. Write always sends the three numbers and sends id
 * only when it is non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ProgressCompleted : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    /// <summary>
    /// Written even when zero, as are trimesReset and nextResteTs, so every struct written here
    /// carries all three numbers.
    /// </summary>
    public int tries;
    public int trimesReset;
    /// <summary>
    /// Read accepts this only as an I64. A 32-bit value sent under ID 4 is skipped, not widened,
    /// and the field keeps its old value.
    /// </summary>
    public long nextResteTs;

    public ProgressCompleted()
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
            // Unknown IDs fall to the default branch and are skipped, so extra fields do not break
            // the read.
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
                        this.tries = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.trimesReset = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.nextResteTs = iprot.ReadI64();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ProgressCompleted");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null id produces a struct with no field 1, and a receiving Read then leaves its own id
        // unchanged.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        field.Name = "tries";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(tries);
        oprot.WriteFieldEnd();
        field.Name = "trimesReset";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(trimesReset);
        oprot.WriteFieldEnd();
        field.Name = "nextResteTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(nextResteTs);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
