/*
 * Keeps a player's task progress: per-stage play and completion counts, PvP and hero counters,
 * per-offer purchase counts, a token offer count, the best win streak and the IDs of finished
 * tasks, serialized as Thrift fields 1 to 12. Read scans field headers until the stop marker,
 * rebuilding each map or list wholesale when its field appears and skipping any field whose ID or
 * wire type does not match. Write emits every counter and every non-null collection in ID order,
 * so a fresh instance writes empty maps and an empty list rather than omitting them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerTasks : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// The collections start empty instead of null, so a new instance can be updated and written at
    /// once; a collection is omitted on write only if code sets it to null.
    /// </summary>
    public Dictionary<string, int> stagesPlayed = new Dictionary<string, int>();
    public Dictionary<string, int> stagesCompleted = new Dictionary<string, int>();
    /// <summary>
    /// The ints are sent unconditionally, so an untouched counter writes 0 and reads back as 0.
    /// </summary>
    public int pvpPlayed;
    public int pvpWon;
    public int heroesPromoted;
    public int heroesRanked;
    public int heroesLeveled;
    public int heroesRecruited;
    public Dictionary<string, int> offersBought = new Dictionary<string, int>();
    public int tokenOfferBought;
    public int maxWinStreak;
    /// <summary>
    /// Held as an array, so adding a task ID means building a new, longer array; Write sends its
    /// length as the list count.
    /// </summary>
    public string[] playerTasksCompleted = new string[0];

    public PlayerTasks()
    {
    }

    /// <summary>
    /// Read does not clear members first, so on a reused instance any field missing from the input
    /// keeps its earlier value.
    /// </summary>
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
                    if (field.Type == Thrift.Protocol.TType.Map)
                    {
                        {
                            Thrift.Protocol.TMap _map1 = iprot.ReadMapBegin();
                            // A new dictionary replaces the existing one, so entries from before
                            // this Read are dropped rather than merged; an input map of count 0
                            // leaves it empty but non-null.
                            this.stagesPlayed = new Dictionary<string, int>();
                            // The loop is bounded by the header count, so exactly that many
                            // key-value pairs are consumed from the stream.
                            for (int _i2 = 0; _i2 < _map1.Count; ++_i2)
                            {
                                string _key3;
                                int _val4;
                                // Key then value must be read in this order, matching how Write
                                // emits each pair.
                                _key3 = iprot.ReadString();
                                _val4 = iprot.ReadI32();
                                // Indexer assignment means a key repeated in the input keeps its
                                // last value: entries ("a",2) then ("a",5) end as one entry "a" =
                                // 5, though the header counted 2.
                                this.stagesPlayed[_key3] = _val4;
                            }
                            iprot.ReadMapEnd();
                        }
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
                            Thrift.Protocol.TMap _map5 = iprot.ReadMapBegin();
                            // Same rebuild as stagesPlayed: the old dictionary is discarded and
                            // repeated keys keep the last value read.
                            this.stagesCompleted = new Dictionary<string, int>();
                            for (int _i6 = 0; _i6 < _map5.Count; ++_i6)
                            {
                                string _key7;
                                int _val8;
                                _key7 = iprot.ReadString();
                                _val8 = iprot.ReadI32();
                                this.stagesCompleted[_key7] = _val8;
                            }
                            iprot.ReadMapEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.pvpPlayed = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.pvpWon = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heroesPromoted = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heroesRanked = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heroesLeveled = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heroesRecruited = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.Map)
                    {
                        {
                            Thrift.Protocol.TMap _map9 = iprot.ReadMapBegin();
                            // Rebuilt the same way as the stage maps, with the same
                            // last-value-wins rule for repeated keys.
                            this.offersBought = new Dictionary<string, int>();
                            for (int _i10 = 0; _i10 < _map9.Count; ++_i10)
                            {
                                string _key11;
                                int _val12;
                                _key11 = iprot.ReadString();
                                _val12 = iprot.ReadI32();
                                this.offersBought[_key11] = _val12;
                            }
                            iprot.ReadMapEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.tokenOfferBought = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // maxWinStreak is taken as sent; Read does not compare it with any earlier
                        // value.
                        this.maxWinStreak = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list13 = iprot.ReadListBegin();
                            // The array is sized from the list header and replaces any previous
                            // one; a count of 0 gives an empty array.
                            this.playerTasksCompleted = new string[_list13.Count];
                            for (int _i14 = 0; _i14 < _list13.Count; ++_i14)
                            {
                                this.playerTasksCompleted[_i14] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs are skipped whole, including nested maps or lists, so the fields
                // after them still decode.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerTasks");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (stagesPlayed != null)
        {
            field.Name = "stagesPlayed";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The header gives key type String, value type I32 and the entry count, which the
                // reader uses as its loop bound, so the count must match the pairs written below.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.I32, stagesPlayed.Count));
                // Iterating Keys and looking each value up writes every pair once; the dictionary
                // must not change while this loop runs, or the enumerator throws.
                foreach (string _iter15 in stagesPlayed.Keys)
                {
                    oprot.WriteString(_iter15);
                    oprot.WriteI32(stagesPlayed[_iter15]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (stagesCompleted != null)
        {
            field.Name = "stagesCompleted";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // Written like stagesPlayed: a header with the count, then each key followed by
                // its value.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.I32, stagesCompleted.Count));
                foreach (string _iter16 in stagesCompleted.Keys)
                {
                    oprot.WriteString(_iter16);
                    oprot.WriteI32(stagesCompleted[_iter16]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The six hero and PvP counters need no null check and are written every time, each
        // reusing the same TField object.
        field.Name = "pvpPlayed";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(pvpPlayed);
        oprot.WriteFieldEnd();
        field.Name = "pvpWon";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(pvpWon);
        oprot.WriteFieldEnd();
        field.Name = "heroesPromoted";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heroesPromoted);
        oprot.WriteFieldEnd();
        field.Name = "heroesRanked";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heroesRanked);
        oprot.WriteFieldEnd();
        field.Name = "heroesLeveled";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heroesLeveled);
        oprot.WriteFieldEnd();
        field.Name = "heroesRecruited";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heroesRecruited);
        oprot.WriteFieldEnd();
        if (offersBought != null)
        {
            field.Name = "offersBought";
            field.Type = Thrift.Protocol.TType.Map;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            {
                // Same map layout as the stage maps; an empty dictionary writes a header with
                // count 0 and no pairs.
                oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.String, Thrift.Protocol.TType.I32, offersBought.Count));
                foreach (string _iter17 in offersBought.Keys)
                {
                    oprot.WriteString(_iter17);
                    oprot.WriteI32(offersBought[_iter17]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
        }
        // tokenOfferBought and maxWinStreak are likewise sent even when 0.
        field.Name = "tokenOfferBought";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(tokenOfferBought);
        oprot.WriteFieldEnd();
        field.Name = "maxWinStreak";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxWinStreak);
        oprot.WriteFieldEnd();
        if (playerTasksCompleted != null)
        {
            field.Name = "playerTasksCompleted";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            {
                // The list header carries the array length, and each ID is written as a string in
                // array order, which Read preserves by index.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, playerTasksCompleted.Length));
                foreach (string _iter18 in playerTasksCompleted)
                {
                    oprot.WriteString(_iter18);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The stop marker is what ends the reader's field loop; without it Read would keep
        // consuming whatever follows in the stream.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
