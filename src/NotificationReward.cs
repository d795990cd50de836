/*
 * Describes one reward, made of lootId, amount, title, description, iconAsset and bundleId, and
 * converts it to and from a Thrift struct with fields 1 to 6. Read walks the fields until the Stop
 * marker, stores each one whose ID and wire type match and skips all others. A field it does not
 * find keeps its value. Write emits the four strings only when they are not null, but always emits
 * amount and bundleId, so a reward whose strings are all null still writes both numbers.
 * Notifications reads and writes a list of these as nested structs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NotificationReward : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string lootId;
    public int amount;
    public string title;
    public string description;
    public string iconAsset;
    public int bundleId;

    public NotificationReward()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            // Each header gives an ID and a wire type, and both must match for the value to be
            // read. On a mismatch, Skip consumes the value by its actual type, so the next header
            // is read from the right place.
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
                        this.amount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // title, description and iconAsset follow the same rule as lootId: a
                        // String under the expected ID is stored, and anything else is skipped.
                        this.title = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.description = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.iconAsset = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs, such as a field 7, are skipped whole, so reading still works when
                // the sender has more fields than this class.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NotificationReward");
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
        // amount is written even when it is 0, so a reader always sees field 2; only the string
        // fields can be missing from the output.
        field.Name = "amount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(amount);
        oprot.WriteFieldEnd();
        if (title != null)
        {
            field.Name = "title";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(title);
            oprot.WriteFieldEnd();
        }
        if (description != null)
        {
            field.Name = "description";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(description);
            oprot.WriteFieldEnd();
        }
        if (iconAsset != null)
        {
            field.Name = "iconAsset";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(iconAsset);
            oprot.WriteFieldEnd();
        }
        // bundleId, like amount, is always written, so a reader cannot tell an unset bundleId from
        // one set to 0.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        // The Stop marker ends this struct. When rewards are nested in a list, it is what tells
        // the reader's field loop where one reward ends.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
