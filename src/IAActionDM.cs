/*
 * Carries one IAAction value paired with a float chance through the Thrift protocol. Read fills
 * the two fields from a struct by field id, and Write emits them as id 1 then id 2, followed by a
 * stop marker. The ids and wire types must stay matched between the two methods, since Read skips
 * any field whose type differs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IAActionDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public IAAction iAAction;
    public float chance;

    public IAActionDM()
    {
    }

    /// <summary>
    /// Fields absent from the input keep their current values, so reading into a reused instance
    /// carries the old data over.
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
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The raw int is cast without a range check, so a number with no named
                        // IAAction member is stored as it is.
                        this.iAAction = (IAAction)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // The value travels as a double and is narrowed to float here; Write
                        // widens it back, so 0.1 on the wire returns as about 0.100000001.
                        this.chance = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("IAActionDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "iAAction";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)iAAction);
        oprot.WriteFieldEnd();
        field.Name = "chance";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(chance);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
