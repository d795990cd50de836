/*
 * Groups reward IDs under a set ID and moves the pair to and from a Thrift protocol stream: field
 * 1 is the set ID string, and field 2 is a list of reward ID strings. Null members are omitted on
 * write. Read replaces the list with a new array sized from the stream, and unknown or mistyped
 * fields are skipped.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PveRewardSetDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string pveRewardSetId;
    /// <summary>
    /// Unlike the empty-array default in the nuke reply, this list starts as null. So a new set
    /// writes no field 2, and a reader that never sees field 2 keeps null.
    /// </summary>
    public string[] PveRewardIds;

    public PveRewardSetDM()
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
                        this.pveRewardSetId = iprot.ReadString();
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
                            // The array length comes straight from the list header. For example, a
                            // count of 4 reads four strings in order, and a count of 0 gives an
                            // empty array, not null.
                            this.PveRewardIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.PveRewardIds[_i2] = iprot.ReadString();
                            }
                            // Ends the list before the field end, which keeps the protocol's
                            // nesting balanced.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PveRewardSetDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (pveRewardSetId != null)
        {
            field.Name = "pveRewardSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(pveRewardSetId);
            oprot.WriteFieldEnd();
        }
        // A null list writes nothing, but an empty array writes a header with a count of 0. The
        // reader can tell these two apart.
        if (PveRewardIds != null)
        {
            field.Name = "PveRewardIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, PveRewardIds.Length));
                foreach (string _iter3 in PveRewardIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // Stop closes the field sequence, and it is the only thing that ends the reader's loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
