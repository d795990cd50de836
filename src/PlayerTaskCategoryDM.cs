/*
 * Describes one task category as a Thrift struct: a string ID (field 1), a category enum sent as a
 * 32-bit int (field 2), a list of task ID strings (field 3) and a reset notification text (field
 * 4). Read walks field headers to the stop marker, fills each member whose ID and wire type match
 * and skips the rest, and Write emits the same IDs in ascending order. Null reference members are
 * left out on write while the enum is always written, so after a round trip null strings and lists
 * stay null and the enum always has a value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerTaskCategoryDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string taskCategoryId;
    public PlayerTaskCategory playerTaskCategory;
    public string[] playerTaskIds;
    public string resetPushNotification;

    public PlayerTaskCategoryDM()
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
                        this.taskCategoryId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The cast accepts any int, so a value with no named PlayerTaskCategory
                        // member is stored as is rather than rejected.
                        this.playerTaskCategory = (PlayerTaskCategory)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is allocated from the header count and replaces any
                            // earlier one; each element is then read as a string in order.
                            this.playerTaskIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.playerTaskIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.resetPushNotification = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerTaskCategoryDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (taskCategoryId != null)
        {
            field.Name = "taskCategoryId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(taskCategoryId);
            oprot.WriteFieldEnd();
        }
        field.Name = "playerTaskCategory";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // An instance whose enum was never set writes 0, the default for any C# enum.
        oprot.WriteI32((int)playerTaskCategory);
        oprot.WriteFieldEnd();
        // An empty array is still written, as a list of count 0, and reads back as an empty array
        // rather than null.
        if (playerTaskIds != null)
        {
            field.Name = "playerTaskIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // The header carries the element type and length so the reader can size its array
                // before reading the strings.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, playerTaskIds.Length));
                foreach (string _iter3 in playerTaskIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (resetPushNotification != null)
        {
            field.Name = "resetPushNotification";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(resetPushNotification);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
