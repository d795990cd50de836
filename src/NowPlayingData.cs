/*
 * Holds a game type, a stageId, a deck and the selectedPowers as string lists, a selectedTower and
 * a 64-bit beginTs, and reads and writes them as a Thrift struct with fields 1 to 6. Read keeps
 * reading fields until the Stop marker, takes each one whose ID and wire type match and skips
 * every other, so absent fields keep their current values. Write always emits gameType and
 * beginTs, and emits stageId and selectedTower only when they are not null. It also emits deck and
 * selectedPowers unless they are null. Because both lists start as empty arrays, a fresh object
 * writes them as lists with a count of 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NowPlayingData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public GameType gameType;
    public string stageId;
    /// <summary>
    /// The empty-array defaults let code iterate deck and selectedPowers on a fresh object, or
    /// after reading a message without those fields, without checking for null.
    /// </summary>
    public string[] deck = new string[0];
    public string[] selectedPowers = new string[0];
    public string selectedTower;
    public long beginTs;

    public NowPlayingData()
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
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The I32 is cast to GameType without a range check, so an unknown number
                        // is kept as that number.
                        this.gameType = (GameType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.stageId = iprot.ReadString();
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
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // deck is replaced by a new array sized from the list header, so a
                            // received list of 0 entries leaves an empty array, not the old deck.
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
                case 4:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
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
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.selectedTower = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    // beginTs is read only as an I64. If field 6 arrives with another type, it is
                    // skipped and beginTs keeps its previous value, which is 0 on a fresh object.
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.beginTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown IDs are skipped whole, so fields added by a sender do not stop the
                    // fields after them from being read.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NowPlayingData");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // gameType is always written as its int value, so an unset gameType goes out as 0.
        field.Name = "gameType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)gameType);
        oprot.WriteFieldEnd();
        // A null stageId or selectedTower is left out, and a reader using a fresh object then
        // leaves that field null.
        if (stageId != null)
        {
            field.Name = "stageId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stageId);
            oprot.WriteFieldEnd();
        }
        if (deck != null)
        {
            field.Name = "deck";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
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
            field.ID = 4;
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
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(selectedTower);
            oprot.WriteFieldEnd();
        }
        // beginTs is written as a 64-bit value even when it is 0, so field 6 is always in the
        // output.
        field.Name = "beginTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(beginTs);
        oprot.WriteFieldEnd();
        // The Stop marker ends the struct, and Read's loop breaks when it reaches it.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
