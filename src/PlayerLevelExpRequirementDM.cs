/*
 * Carries one player-level entry (level number, experience needed, hero and tower caps, a rate-us
 * flag, a hint text and a list of reward structs) and serializes it as Thrift fields 1 to 7. Read
 * loops over field headers until the stop marker, assigning a member only when both the ID and the
 * wire type match and skipping the value otherwise, so a mismatched or unknown field does not
 * desync the stream. The nested rewards are decoded by calling PlayerLevelRewardDM.Read once per
 * list element, and Write mirrors this by calling each reward's Write inside the list. Fields
 * absent from the input keep whatever value the instance already had.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerLevelExpRequirementDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// The four ints and the bool are written unconditionally, so an unset one goes out as 0 or
    /// false and a reader cannot tell it apart from a real 0 or false.
    /// </summary>
    public int level;
    public int expRequired;
    public int heroLevelCap;
    public int towerLevelCap;
    public bool rateUsScreenRequired;
    /// <summary>
    /// hintMessage and playerLevelRewards are written only when non-null, so null survives a round
    /// trip as an absent field.
    /// </summary>
    public string hintMessage;
    public PlayerLevelRewardDM[] playerLevelRewards;

    public PlayerLevelExpRequirementDM()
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
                        this.level = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.expRequired = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heroLevelCap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.towerLevelCap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.rateUsScreenRequired = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.hintMessage = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is sized from the count in the list header before any
                            // element is read, and any array held before is replaced rather than
                            // extended; a count of 0 yields an empty, non-null array.
                            this.playerLevelRewards = new PlayerLevelRewardDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                // A fresh reward object is made for each slot so its Read fills a
                                // clean instance; PlayerLevelRewardDM.Read consumes that element
                                // through its own stop marker, leaving the stream at the next
                                // element.
                                this.playerLevelRewards[_i2] = new PlayerLevelRewardDM();
                                this.playerLevelRewards[_i2].Read(iprot);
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
        // Fields are written in ascending ID order, reusing one TField object whose name, type and
        // ID are reset before every WriteFieldBegin.
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerLevelExpRequirementDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "level";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(level);
        oprot.WriteFieldEnd();
        field.Name = "expRequired";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(expRequired);
        oprot.WriteFieldEnd();
        field.Name = "heroLevelCap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heroLevelCap);
        oprot.WriteFieldEnd();
        field.Name = "towerLevelCap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(towerLevelCap);
        oprot.WriteFieldEnd();
        field.Name = "rateUsScreenRequired";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(rateUsScreenRequired);
        oprot.WriteFieldEnd();
        if (hintMessage != null)
        {
            field.Name = "hintMessage";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(hintMessage);
            oprot.WriteFieldEnd();
        }
        if (playerLevelRewards != null)
        {
            field.Name = "playerLevelRewards";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            {
                // The list header declares struct elements and the array length; every element
                // must be non-null here, since each one's Write is called directly.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, playerLevelRewards.Length));
                foreach (PlayerLevelRewardDM _iter3 in playerLevelRewards)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The stop marker ends the struct; Read on the receiving side relies on it to leave its
        // field loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
