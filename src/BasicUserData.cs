/*
 * Holds one user's summary record and moves it to and from a Thrift protocol stream. Read walks
 * the incoming field headers and matches each by numeric id (1 to 14) and by wire type. It stores
 * the value in the matching public field and skips anything that does not match, which leaves that
 * member as it was. Write emits ids 1 to 14 in ascending order, leaving out the two strings when
 * they are null and always writing the numeric members. The id and wire type used for each member
 * must agree between Read and Write, or data written by one is not read back by the other.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Lets .NET serialization handle instances as well, alongside the Thrift Read and Write below.
/// </summary>
[Serializable]
public class BasicUserData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// A long has no null state to test, so Write sends this as field 1 every time, even while it
    /// is still 0.
    /// </summary>
    public long _id;
    public string name;
    public string fbId;
    public int level;
    public int exp;
    /// <summary>
    /// Held as a float but carried as a Thrift double: Write widens it and Read narrows it with a
    /// cast. A float round trip is exact, for example 0.1f goes out as 0.100000001490116... and
    /// comes back as 0.1f. A double from another writer loses precision, and a value beyond float
    /// range becomes infinity.
    /// </summary>
    public float arenaPoints;
    public int consecutiveWins;
    public int currentRank;
    public float deckPower;
    /// <summary>
    /// The five Ts members use ids 10 to 14 and travel as 64-bit integers; the code copies the
    /// numbers and gives them no unit.
    /// </summary>
    public long registrationTs;
    public long lastFreeHeartTs;
    public long lastFreeTicketTs;
    public long nextDailyTaskResetTs;
    public long nextWeeklyTaskResetTs;

    /// <summary>
    /// Sets nothing, so before Read every number is 0 and both strings are null; Read keeps these
    /// values for any field the input lacks.
    /// </summary>
    public BasicUserData()
    {
    }

    /// <summary>
    /// Fills this object from the stream without clearing it first. A field missing from the input
    /// keeps its earlier value, and an id sent twice ends with the later value. The method consumes
    /// everything from ReadStructBegin through ReadStructEnd.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            // A header of type Stop is the loop's only exit, so the struct ends exactly where the
            // writer put its Stop marker.
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            // Dispatch is by id, not by name, so field order on the wire does not matter. Each
            // case also checks the wire type. A known id with another type, such as field 4
            // arriving as a string, is skipped whole rather than read, which keeps the stream
            // aligned for the next header.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this._id = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.name = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.fbId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.level = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.exp = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.arenaPoints = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.consecutiveWins = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.currentRank = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.deckPower = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.registrationTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.lastFreeHeartTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.lastFreeTicketTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.nextDailyTaskResetTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.nextWeeklyTaskResetTs = iprot.ReadI64();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids outside 1 to 14 are skipped according to their wire type, so extra fields
                // from a writer do not stop this reader.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // Runs for every field, whether it was read or skipped, so each ReadFieldBegin has its
            // matching end call.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the struct name, then each field in ascending id order, then the Stop marker and the
    /// struct end.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BasicUserData");
        oprot.WriteStructBegin(struc);
        // One header object serves all fields. Name, Type and ID are overwritten together before
        // each WriteFieldBegin, and any one left unset would carry the previous field's value.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "_id";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(_id);
        oprot.WriteFieldEnd();
        // A null string is left out rather than written as empty, and Read then keeps the
        // receiver's own value. An empty string is non-null and is sent.
        if (name != null)
        {
            field.Name = "name";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(name);
            oprot.WriteFieldEnd();
        }
        if (fbId != null)
        {
            field.Name = "fbId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(fbId);
            oprot.WriteFieldEnd();
        }
        field.Name = "level";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(level);
        oprot.WriteFieldEnd();
        field.Name = "exp";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(exp);
        oprot.WriteFieldEnd();
        field.Name = "arenaPoints";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(arenaPoints);
        oprot.WriteFieldEnd();
        field.Name = "consecutiveWins";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(consecutiveWins);
        oprot.WriteFieldEnd();
        field.Name = "currentRank";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(currentRank);
        oprot.WriteFieldEnd();
        field.Name = "deckPower";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(deckPower);
        oprot.WriteFieldEnd();
        field.Name = "registrationTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(registrationTs);
        oprot.WriteFieldEnd();
        field.Name = "lastFreeHeartTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(lastFreeHeartTs);
        oprot.WriteFieldEnd();
        field.Name = "lastFreeTicketTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(lastFreeTicketTs);
        oprot.WriteFieldEnd();
        field.Name = "nextDailyTaskResetTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(nextDailyTaskResetTs);
        oprot.WriteFieldEnd();
        field.Name = "nextWeeklyTaskResetTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(nextWeeklyTaskResetTs);
        oprot.WriteFieldEnd();
        // The Stop marker is what ends the reading loop on the other side; WriteStructEnd then
        // closes the struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
