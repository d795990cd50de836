/*
 * Carries a notification type and a list of rewardIndexes, and reads and writes them as a Thrift
 * struct: field 1 is an I32 and field 2 is a list of I32. Read matches each field by ID and wire
 * type until the Stop marker and skips the rest, so a missing field keeps its current value. Write
 * always writes type, and writes rewardIndexes only when it is not null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NotificationDismissNotificationRequest : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public NotificationType type;
    public int[] rewardIndexes;

    public NotificationDismissNotificationRequest()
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
                        // The I32 is cast straight to NotificationType with no range check, so a
                        // number with no named member is still stored as that number.
                        this.type = (NotificationType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is rebuilt from the count in the list header and filled in
                            // order, replacing any earlier contents.
                            this.rewardIndexes = new int[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.rewardIndexes[_i2] = iprot.ReadI32();
                            }
                            iprot.ReadListEnd();
                        }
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NotificationDismissNotificationRequest");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // type is a value type, so it is always written; an unset type goes out as 0.
        field.Name = "type";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)type);
        oprot.WriteFieldEnd();
        // A null rewardIndexes is left out and reads back as null on a fresh object; an empty
        // array is written as a list with a count of 0.
        if (rewardIndexes != null)
        {
            field.Name = "rewardIndexes";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The list header states the element type and the count, which the reader uses to
                // size its array before reading that many I32 values.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, rewardIndexes.Length));
                foreach (int _iter3 in rewardIndexes)
                {
                    oprot.WriteI32(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
