/*
 * Holds one arena reward: an id, a slot name and a list of reward items, each item a nested struct
 * with its own Read and Write. Read loops over field headers until the stop marker, keeping fields
 * 1 and 2 as strings and field 3 as a list, and skips anything else. Write sends the id, slot name
 * and item list only when they are not null, each under the ID that Read checks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArenaRewardDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string slotNameOnTop;
    public ArenaRewardItemDM[] rewardItems;

    public ArenaRewardDM()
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
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.slotNameOnTop = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    // Only a list-typed field 3 is decoded; any other type is skipped, and
                    // rewardItems keeps its previous array.
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The list header gives the element count, so the array is sized up
                            // front; for example, a count of 3 yields three new items, read one
                            // after another.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            this.rewardItems = new ArenaRewardItemDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.rewardItems[_i2] = new ArenaRewardItemDM();
                                // Each item reads its own struct from begin to end, so afterwards
                                // the stream sits at the next item or at the list end.
                                this.rewardItems[_i2].Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ArenaRewardDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        if (slotNameOnTop != null)
        {
            field.Name = "slotNameOnTop";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(slotNameOnTop);
            oprot.WriteFieldEnd();
        }
        // A null array omits field 3. An empty array still writes a list header of length 0, which
        // reads back as an empty array rather than null.
        if (rewardItems != null)
        {
            field.Name = "rewardItems";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // The header declares Struct elements and the array length, which Read uses to
                // size its array; every element must be non-null, since each one writes itself.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, rewardItems.Length));
                foreach (ArenaRewardItemDM _iter3 in rewardItems)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
