/*
 * Serialises two string lists and one string to and from a Thrift protocol as fields 1, 2 and 3.
 * Read handles each list by taking its count from the list header, allocating an array of that
 * size and reading that many strings. Write mirrors this with a String-typed header carrying the
 * array length, followed by each element. Every field is optional on the wire: null omits it on
 * write, and a missing field leaves the instance's current value on read.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PvpBeginRequest : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Null and empty are distinct. A null deck is not written and stays as it was on read, while
    /// an empty deck is written as a count-0 list and read back as a zero-length array.
    /// </summary>
    public string[] deck;
    public string[] selectedPowers;
    public string selectedTower;

    public PvpBeginRequest()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // The loop ends only on the Stop marker. Fields before it can come in any order.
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
                            // The new array replaces any earlier deck rather than merging with it.
                            // A header of count 8 gives an eight-element array filled in stream
                            // order, so element order is preserved.
                            this.deck = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.deck[_i2] = iprot.ReadString();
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                            // selectedPowers is read from its own list header. The two lists are
                            // independent and may differ in length, including one being present
                            // and the other absent.
                            this.selectedPowers = new string[_list3.Count];
                            for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                            {
                                this.selectedPowers[_i4] = iprot.ReadString();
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
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.selectedTower = iprot.ReadString();
                    }
                    else
                    {
                        // A selectedTower sent with a non-String type is skipped, leaving the
                        // previous value.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown IDs are skipped whole so the remaining fields still line up.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PvpBeginRequest");
        oprot.WriteStructBegin(struc);
        // One TField is reused across the three blocks. Each block sets Name, Type and ID before
        // WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (deck != null)
        {
            field.Name = "deck";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The header's count must equal the number of WriteString calls that follow,
                // because the reader reads exactly that many. Taking the count from deck.Length
                // and iterating the same array keeps the two equal.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, deck.Length));
                foreach (string _iter5 in deck)
                {
                    oprot.WriteString(_iter5);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (selectedPowers != null)
        {
            field.Name = "selectedPowers";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, selectedPowers.Length));
                foreach (string _iter6 in selectedPowers)
                {
                    oprot.WriteString(_iter6);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (selectedTower != null)
        {
            field.Name = "selectedTower";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(selectedTower);
            oprot.WriteFieldEnd();
        }
        // WriteFieldStop supplies the marker Read's loop needs to stop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
