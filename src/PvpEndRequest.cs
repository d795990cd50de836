/*
 * Carries one bool, didWin, as Thrift field 1. A bool cannot be null, so Write always emits the
 * field and every written struct carries the result. Read sets it only when field 1 arrives as
 * Bool. Otherwise it stays at its current value, false on a new object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PvpEndRequest : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public bool didWin;

    public PvpEndRequest()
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
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.didWin = iprot.ReadBool();
                    }
                    else
                    {
                        // Skipping a wrongly typed field 1 leaves didWin unchanged, so a malformed
                        // result reads as false on a fresh instance.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PvpEndRequest");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "didWin";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(didWin);
        oprot.WriteFieldEnd();
        // The stop marker follows the single field and ends Read's loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
