/*
 * Carries three 32-bit counters (timesBought, timesReset, totalTimesReset) and a 64-bit
 * nextResetTs across a Thrift protocol. Read walks the incoming field headers until the Stop
 * marker and assigns each one by ID, 1 to 4. Write emits all four in ID order, followed by Stop.
 * None of the members is a reference type, so every field is always written and a round trip
 * reproduces all four values, zeros included.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArenaStoreInfo : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public int timesBought;
    public int timesReset;
    public int totalTimesReset;
    public long nextResetTs;

    public ArenaStoreInfo()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Loops over field headers until the Stop marker that Write places after the last field.
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            // A field missing from the stream leaves its member untouched, because Read never
            // clears members first. For example, reading into an object that already holds
            // timesBought 5 keeps 5 when ID 1 is absent.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.timesBought = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.timesReset = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.totalTimesReset = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    // nextResetTs is accepted only as I64; a 32-bit value under ID 4 is skipped
                    // rather than widened.
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.nextResetTs = iprot.ReadI64();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ArenaStoreInfo");
        oprot.WriteStructBegin(struc);
        // One TField header is reused for every field. Its Name, Type and ID are all reassigned
        // before each WriteFieldBegin, so no field carries over another's values.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "timesBought";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(timesBought);
        oprot.WriteFieldEnd();
        field.Name = "timesReset";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(timesReset);
        oprot.WriteFieldEnd();
        field.Name = "totalTimesReset";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(totalTimesReset);
        oprot.WriteFieldEnd();
        field.Name = "nextResetTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(nextResetTs);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
