/*
 * Holds the list of reward IDs returned by a nuke and moves it to and from a Thrift protocol
 * stream as field 1, a list of strings. Because the member starts as an empty array, a new object
 * writes an empty list rather than omitting the field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PveNukeResponseObject : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Starts empty instead of null. If the stream has no field 1, Read leaves it empty, and Write
    /// sends a list with a count of 0.
    /// </summary>
    public string[] pveRewardIds = new string[0];

    public PveNukeResponseObject()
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is replaced with one sized to the list count. For example,
                            // a count of 2 reads two strings, into slots 0 and 1.
                            this.pveRewardIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.pveRewardIds[_i2] = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PveNukeResponseObject");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Only an explicit null assignment skips this field. The default empty array passes the
        // check and writes a header with a count of 0 and no elements.
        if (pveRewardIds != null)
        {
            field.Name = "pveRewardIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, pveRewardIds.Length));
                foreach (string _iter3 in pveRewardIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
