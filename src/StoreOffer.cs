/*
 * Holds per-offer state as a Thrift struct: a 64-bit timestamp of the last free pull and a map
 * from string keys to StoreSequence structs. Read rebuilds the map from the stream, and Write
 * emits it key by key. Each StoreSequence value serialises itself through its own Read and Write.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreOffer : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Always written, even when 0, because a long has no null state.
    /// </summary>
    public long lastFreePullTs;
    /// <summary>
    /// Starts as an empty map, so a new instance writes field 2 with a count of 0 instead of
    /// omitting it.
    /// </summary>
    public Dictionary<string, StoreSequence> sequences = new Dictionary<string, StoreSequence>();

    public StoreOffer()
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
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.lastFreePullTs = iprot.ReadI64();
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
                            // A fresh dictionary replaces the old one, so entries that existed
                            // before the read are dropped rather than merged.
                            this.sequences = new Dictionary<string, StoreSequence>();
                            for (int _i2 = 0; _i2 < _map1.Count; ++_i2)
                            {
                                string _key3;
                                StoreSequence _val4;
                                _key3 = iprot.ReadString();
                                _val4 = new StoreSequence();
                                _val4.Read(iprot);
                                // Assigning through the indexer means a repeated key doesn't
                                // throw, and the later value wins. For example, keys a, b, a leave
                                // two entries, with a holding the second sequence read.
                                this.sequences[_key3] = _val4;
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StoreOffer");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "lastFreePullTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(lastFreePullTs);
        oprot.WriteFieldEnd();
        if (sequences != null)
        {
            field.Name = "sequences";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The map header declares String keys, Struct values and the entry count, which
                // Read uses to know how many pairs to consume.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.Struct, sequences.Count));
                // Entries go out in the dictionary's enumeration order; Read doesn't depend on any
                // order.
                foreach (string _iter5 in sequences.Keys)
                {
                    oprot.WriteString(_iter5);
                    sequences[_iter5].Write(oprot);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
