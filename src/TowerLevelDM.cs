/*
 * Carries one int, expNeeded, as field 1 of a Thrift struct. Read fills it only from an I32 field
 * with ID 1 and skips every other field until the stop marker. Input without that field leaves
 * expNeeded at its current value, which is 0 on a new object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TowerLevelDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public int expNeeded;

    public TowerLevelDM()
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
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.expNeeded = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TowerLevelDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // expNeeded has no null case and is always written, so a value of 0 goes out as an
        // explicit field rather than being left out.
        field.Name = "expNeeded";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(expNeeded);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
