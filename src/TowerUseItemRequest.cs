/*
 * Moves a tower id and a map of string keys to int values in and out of Thrift fields 1 and 2.
 * Read builds a new dictionary from the map header's count, reading a key and then a value for
 * each entry. Write emits the count, then each key followed by its value. A null towerId or a null
 * items is left out of the output.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TowerUseItemRequest : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string towerId;
    public Dictionary<string, int> items;

    public TowerUseItemRequest()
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
                        this.towerId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.Map)
                    {
                        {
                            Thrift.Protocol.TMap _map1 = iprot.ReadMapBegin();
                            // A new dictionary replaces any earlier one, so a read never merges
                            // into existing entries. An empty map gives an empty dictionary rather
                            // than null.
                            this.items = new Dictionary<string, int>();
                            for (int _i2 = 0; _i2 < _map1.Count; ++_i2)
                            {
                                string _key3;
                                int _val4;
                                _key3 = iprot.ReadString();
                                _val4 = iprot.ReadI32();
                                // This uses indexer assignment, not Add, so a repeated key
                                // replaces the earlier value. For example, entries a→1 then a→3
                                // leave the single entry a→3, and the dictionary can hold fewer
                                // entries than the header's count.
                                this.items[_key3] = _val4;
                            }
                            iprot.ReadMapEnd();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TowerUseItemRequest");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (towerId != null)
        {
            field.Name = "towerId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerId);
            oprot.WriteFieldEnd();
        }
        if (items != null)
        {
            field.Name = "items";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The count comes from items.Count, and entries follow in the dictionary's
                // enumeration order. Read does not depend on that order, since it rebuilds the
                // dictionary by key.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.I32, items.Count));
                foreach (string _iter5 in items.Keys)
                {
                    oprot.WriteString(_iter5);
                    oprot.WriteI32(items[_iter5]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
