/*
 * Holds the last purchased step and per-step purchase records, keyed by step name, and moves them
 * over a Thrift protocol. Read fills lastPurchasedStep from field 1 and rebuilds steps from the
 * map in field 2, reading each value with StoreStep.Read. Write sends the same two fields, lets
 * each StoreStep write itself, and closes with a Stop marker.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreSequence : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string lastPurchasedStep;
    /// <summary>
    /// This starts as an empty dictionary rather than null, so Write emits field 2 as a zero-entry
    /// map even when nothing was ever read or added.
    /// </summary>
    public Dictionary<string, StoreStep> steps = new Dictionary<string, StoreStep>();

    public StoreSequence()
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
                        this.lastPurchasedStep = iprot.ReadString();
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
                            // A fresh dictionary replaces the old one, so entries from an earlier
                            // state do not survive a read of field 2.
                            this.steps = new Dictionary<string, StoreStep>();
                            for (int _i2 = 0; _i2 < _map1.Count; ++_i2)
                            {
                                string _key3;
                                StoreStep _val4;
                                _key3 = iprot.ReadString();
                                _val4 = new StoreStep();
                                _val4.Read(iprot);
                                // Assigning by indexer lets a repeated key overwrite the earlier
                                // value instead of throwing. For example, a map header with count
                                // 2 and key "a" sent twice leaves one entry, holding the second
                                // StoreStep.
                                this.steps[_key3] = _val4;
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StoreSequence");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (lastPurchasedStep != null)
        {
            field.Name = "lastPurchasedStep";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(lastPurchasedStep);
            oprot.WriteFieldEnd();
        }
        if (steps != null)
        {
            field.Name = "steps";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The count comes from steps.Count and must equal the number of key/value pairs
                // written below, because the reader loops exactly that many times.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, steps.Count));
                // Keys go out in the dictionary's enumeration order, and the reader does not
                // depend on that order.
                foreach (string _iter5 in steps.Keys)
                {
                    oprot.WriteString(_iter5);
                    steps[_iter5].Write(oprot);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
