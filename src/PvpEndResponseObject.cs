/*
 * Carries a ranking list and a bonus arena point value, and reads and writes them through a Thrift
 * protocol. The list is decoded by sizing an array from the list header and filling it with one
 * RankingItem per entry, each reading its own struct from the stream. The bonus value travels as a
 * double on the wire but is kept as a float here.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PvpEndResponseObject : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Starts as an empty array rather than null, so Write emits a zero-length list for field 1
    /// unless the array is set to null.
    /// </summary>
    public RankingItem[] ranking = new RankingItem[0];
    public float bonusArenaPoints;

    public PvpEndResponseObject()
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
                            // The array is replaced, not appended to. A header count of 3 yields a
                            // new three-slot array, and any earlier ranking is dropped.
                            this.ranking = new RankingItem[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.ranking[_i2] = new RankingItem();
                                this.ranking[_i2].Read(iprot);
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
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Narrowing to float keeps only about seven significant digits, so a wire
                        // value of 12.3456789 is stored as about 12.345679.
                        this.bonusArenaPoints = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PvpEndResponseObject");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (ranking != null)
        {
            field.Name = "ranking";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The list header declares struct elements and the array length. Every element
                // must be non-null, because each one is written through its own Write.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ranking.Length));
                foreach (RankingItem _iter3 in ranking)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // As a value type this has no null state and is always written, so an unset 0 still
        // appears on the wire.
        field.Name = "bonusArenaPoints";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(bonusArenaPoints);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
