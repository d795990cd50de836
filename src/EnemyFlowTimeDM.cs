/*
 * Moves one float, t, through a Thrift protocol as field 1 of type Double. Read skips any other
 * field ID or type until Stop, and Write always emits t.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EnemyFlowTimeDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public float t;

    public EnemyFlowTimeDM()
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
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // The double on the wire is narrowed to float. A value with more precision
                        // than a float holds comes back rounded; for example, 0.1 sent as a double
                        // by another writer reads as the nearest float.
                        this.t = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnemyFlowTimeDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "t";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The float widens to double exactly, so nothing is lost on the write side.
        oprot.WriteDouble(t);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
