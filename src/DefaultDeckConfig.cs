/*
 * Holds a deck setup: a list of character ID strings plus three integer counts, coins, tokens and
 * nukes, serialized as a Thrift struct with field IDs 1 to 4. Read rebuilds the string array from
 * the count in the list header and takes each integer only when it is typed I32; other IDs and
 * mismatched types are skipped. Write omits the list when the array is null but always emits the
 * three integers. So a null deck round-trips as a null array, while zero counts round-trip as
 * zeros.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DefaultDeckConfig : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string[] deckCharacterIds;
    public int coins;
    public int tokens;
    public int nukes;

    public DefaultDeckConfig()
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
                            // The list header gives the element count up front, so the array is
                            // sized once and filled by index; for example, a header count of 3
                            // leads to exactly three ReadString calls before ReadListEnd.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // Reading replaces any earlier array outright rather than appending to
                            // it.
                            this.deckCharacterIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.deckCharacterIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.coins = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.tokens = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.nukes = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("DefaultDeckConfig");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null array writes no field at all, so a reader sees field 1 as absent and a fresh
        // reader keeps its array null. An empty array instead writes a list with count 0 and reads
        // back as a zero-length array.
        if (deckCharacterIds != null)
        {
            field.Name = "deckCharacterIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The header declares String elements and the array's Length, and that count must
                // match the number of WriteString calls that follow for a reader to stay in step.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, deckCharacterIds.Length));
                foreach (string _iter3 in deckCharacterIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        field.Name = "coins";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(coins);
        oprot.WriteFieldEnd();
        field.Name = "tokens";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(tokens);
        oprot.WriteFieldEnd();
        field.Name = "nukes";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(nukes);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
