/*
 * Carries four values of one box entry, rewardId, amount, earned and earnedTs, through a Thrift
 * protocol as fields 1 to 4. Read fills each field whose ID and type match and skips all others
 * until Stop. Write omits rewardId when it is null and always writes the other three, so their
 * zero values (0, false, 0) go out explicitly.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FreeGachaBoxContent : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string rewardId;
    public int amount;
    public bool earned;
    /// <summary>
    /// A 64-bit value, read and written as I64. Nothing here ties it to earned, so a reader gets
    /// whatever pair the writer sent.
    /// </summary>
    public long earnedTs;

    public FreeGachaBoxContent()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // Unknown IDs and IDs that arrive with an unexpected type both go to Skip. Skip
            // consumes the value whatever its type, so the next ReadFieldBegin starts at a field
            // boundary.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.rewardId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.amount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        // The wire type must be Bool; an I32 0 or 1 under ID 3 is skipped, not
                        // converted.
                        this.earned = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        // Read as a full I64, so values beyond the int range come through intact.
                        this.earnedTs = iprot.ReadI64();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("FreeGachaBoxContent");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (rewardId != null)
        {
            field.Name = "rewardId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(rewardId);
            oprot.WriteFieldEnd();
        }
        field.Name = "amount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(amount);
        oprot.WriteFieldEnd();
        // earned is always written, even when false, so a reader cannot tell an unset flag from a
        // false one.
        field.Name = "earned";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(earned);
        oprot.WriteFieldEnd();
        field.Name = "earnedTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(earnedTs);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
