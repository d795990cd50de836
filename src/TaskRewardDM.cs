/*
 * Describes a reward as a loot ID string in field 1 and an integer amount in field 2, serialized
 * over a Thrift protocol. Read switches on field ID, so it accepts the fields in any order. Write
 * sends lootId only when non-null but always sends lootAmount.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskRewardDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string lootId;
    /// <summary>
    /// Defaults to 0. As a value type it has no unset state, so after reading, a zero amount cannot
    /// be told apart from a missing one.
    /// </summary>
    public int lootAmount;

    public TaskRewardDM()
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
                        this.lootId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // A field 2 of another type, such as a string, is skipped, and lootAmount
                        // keeps its prior value.
                        this.lootAmount = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TaskRewardDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (lootId != null)
        {
            field.Name = "lootId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(lootId);
            oprot.WriteFieldEnd();
        }
        // There is no null check here: the amount is written every time, even as 0, while a null
        // lootId is simply left out.
        field.Name = "lootAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(lootAmount);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
