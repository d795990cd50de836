/*
 * Describes a stage's opponent, rewards and waves as a Thrift struct and moves it to and from a
 * protocol stream. Read walks the incoming fields until the stop marker, dispatching on field ids
 * 1 to 13. It hands the nested structs (opponent cards, the tower and the waves) to their own
 * Read. Write emits the same ids in ascending order and calls each nested object's Write.
 * Reference fields are written only when non-null, while numbers and the bool are always written,
 * so a default such as 0 is sent explicitly. Read and Write must keep the same id-to-type pairs,
 * or a round trip drops that field through the skip path.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StageDefinition : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    /// <summary>
    /// The three arrays start empty rather than null, so a fresh instance still writes fields 2, 3
    /// and 13 as zero-length lists.
    /// </summary>
    public string[] loots = new string[0];
    public CharacterDefinition[] opponentDeck = new CharacterDefinition[0];
    public TowerDefinition opponentTower;
    public long opponentId;
    public string opponentName;
    public int opponentLevel;
    public string opponentfFbPicURL;
    public int arenaPoints;
    /// <summary>
    /// The two power values are floats in memory but doubles on the wire. Widening is exact, so a
    /// value such as 1.1f that is written and read back returns 1.1f.
    /// </summary>
    public float opponentDeckPower;
    public float deckPower;
    public bool isBot;
    public WaveDefinition[] waves = new WaveDefinition[0];

    public StageDefinition()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // The loop ends only at the Stop marker, and fields can come in any order. An id that
        // never arrives leaves its field at its prior value, which for the arrays is the initial
        // empty array.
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // Each list read replaces the array with a new one sized from the list
                            // header. A list of 3 strings yields loots[0] to loots[2] and drops
                            // any earlier contents.
                            this.loots = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.loots[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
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
                            Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                            this.opponentDeck = new CharacterDefinition[_list3.Count];
                            for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                            {
                                // A fresh element is created before its Read consumes the nested
                                // struct, so each array slot holds its own object.
                                this.opponentDeck[_i4] = new CharacterDefinition();
                                this.opponentDeck[_i4].Read(iprot);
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
                    if (field.Type == Thrift.Protocol.TType.Struct)
                    {
                        // Field 4 replaces any existing tower with a new object rather than
                        // reading into the old one.
                        this.opponentTower = new TowerDefinition();
                        this.opponentTower.Read(iprot);
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.opponentId = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.opponentName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.opponentLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.opponentfFbPicURL = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.arenaPoints = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // The double from the stream is narrowed to float. Values from a writer
                        // that uses full double precision are rounded, and values above the float
                        // range become infinity.
                        this.opponentDeckPower = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.deckPower = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.isBot = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list5 = iprot.ReadListBegin();
                            // Waves are rebuilt the same way as the opponent deck: a new array is
                            // sized from the header and each slot is filled by
                            // WaveDefinition.Read.
                            this.waves = new WaveDefinition[_list5.Count];
                            for (int _i6 = 0; _i6 < _list5.Count; ++_i6)
                            {
                                this.waves[_i6] = new WaveDefinition();
                                this.waves[_i6].Read(iprot);
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids outside 1 to 13 are skipped whole, so data that carries extra fields still
                // reads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StageDefinition");
        oprot.WriteStructBegin(struc);
        // One TField object is reused for every field. Each block sets name, type and id before
        // WriteFieldBegin, otherwise the previous field's values would go into the header.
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
        // Setting loots to null suppresses field 2. A reader then leaves its own loots unchanged,
        // which for a fresh instance is the empty array.
        if (loots != null)
        {
            field.Name = "loots";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The list header carries the element type and the count (loots.Length), which
                // Read uses to size its array. An empty array writes a header with count 0 and no
                // elements.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, loots.Length));
                foreach (string _iter7 in loots)
                {
                    oprot.WriteString(_iter7);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (opponentDeck != null)
        {
            field.Name = "opponentDeck";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, opponentDeck.Length));
                foreach (CharacterDefinition _iter8 in opponentDeck)
                {
                    // Each opponent card writes itself as a nested struct inside the list,
                    // mirroring the per-element Read for id 3.
                    _iter8.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (opponentTower != null)
        {
            field.Name = "opponentTower";
            field.Type = Thrift.Protocol.TType.Struct;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            opponentTower.Write(oprot);
            oprot.WriteFieldEnd();
        }
        // opponentId has no null check, so the long is always written and a receiver gets 0 rather
        // than an absent field when it was never set.
        field.Name = "opponentId";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(opponentId);
        oprot.WriteFieldEnd();
        if (opponentName != null)
        {
            field.Name = "opponentName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(opponentName);
            oprot.WriteFieldEnd();
        }
        field.Name = "opponentLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(opponentLevel);
        oprot.WriteFieldEnd();
        if (opponentfFbPicURL != null)
        {
            field.Name = "opponentfFbPicURL";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(opponentfFbPicURL);
            oprot.WriteFieldEnd();
        }
        field.Name = "arenaPoints";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(arenaPoints);
        oprot.WriteFieldEnd();
        field.Name = "opponentDeckPower";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        // The float is widened to double for the wire, matching the Double type that Read expects
        // for id 10.
        oprot.WriteDouble(opponentDeckPower);
        oprot.WriteFieldEnd();
        field.Name = "deckPower";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(deckPower);
        oprot.WriteFieldEnd();
        field.Name = "isBot";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        // isBot is always written, so false is sent as an explicit value and not by omission.
        oprot.WriteBool(isBot);
        oprot.WriteFieldEnd();
        if (waves != null)
        {
            field.Name = "waves";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 13;
            oprot.WriteFieldBegin(field);
            {
                // Waves are written as a struct list, count first and in array order, so Read
                // restores the same index order.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, waves.Length));
                foreach (WaveDefinition _iter9 in waves)
                {
                    _iter9.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The stop marker closes the struct, and Read's loop depends on it to end.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
