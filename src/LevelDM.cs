/*
 * Moves one level row through the Thrift protocol: the level number plus a cap and a level-up cost
 * for each of slow, normal and fast, seven ints in all. Read loops over the fields until the stop
 * marker, assigning ids 1 to 7 when they arrive as I32 and skipping any other field or type. Write
 * emits all seven in id order, then the stop marker. The id and type pairs in the two methods must
 * stay the same for records to round-trip.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public int level;
    public int slowLevelCap;
    public int normalLevelCap;
    public int fastLevelCap;
    public int slowLevelUpCost;
    public int normalLevelUpCost;
    public int fastLevelUpCost;

    public LevelDM()
    {
    }

    /// <summary>
    /// Read assigns only the fields present, so missing ones keep their earlier values (0 on a new
    /// instance), and a cap or cost of 0 cannot be told apart from an absent one.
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
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // ReadI32 returns a signed 32-bit value, so a negative number on the wire
                        // is kept as it is.
                        this.level = iprot.ReadI32();
                    }
                    else
                    {
                        // A mismatched type is skipped rather than converted; for example, a level
                        // sent as a double leaves level at its earlier value.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.slowLevelCap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.normalLevelCap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.fastLevelCap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.slowLevelUpCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.normalLevelUpCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.fastLevelUpCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids above 7 are skipped by their wire type, so input that carries extra fields
                // still reads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LevelDM");
        oprot.WriteStructBegin(struc);
        // One TField is filled again before each WriteFieldBegin, so the name, type and id must
        // all be set for every field before that call.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Every field here is a value type and is always written, zeros included, so a written
        // record always carries all seven ids.
        field.Name = "level";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(level);
        oprot.WriteFieldEnd();
        field.Name = "slowLevelCap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(slowLevelCap);
        oprot.WriteFieldEnd();
        field.Name = "normalLevelCap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(normalLevelCap);
        oprot.WriteFieldEnd();
        field.Name = "fastLevelCap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(fastLevelCap);
        oprot.WriteFieldEnd();
        field.Name = "slowLevelUpCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(slowLevelUpCost);
        oprot.WriteFieldEnd();
        field.Name = "normalLevelUpCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(normalLevelUpCost);
        oprot.WriteFieldEnd();
        field.Name = "fastLevelUpCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(fastLevelUpCost);
        oprot.WriteFieldEnd();
        // The stop marker is what ends the field loop in Read, so it must follow the last field.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
