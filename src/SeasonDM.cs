/*
 * Holds one season record and reads or writes it as a Thrift struct: an id, an integer season
 * number, and start and end values kept as plain strings. Read accepts fields in any order and
 * skips unknown or mistyped ones. Write emits IDs 1 to 4 in order, sending season always and the
 * three strings only when non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SeasonDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string seasonId;
    public int season;
    /// <summary>
    /// startDate and endDate are stored exactly as read; nothing here parses or checks them.
    /// </summary>
    public string startDate;
    public string endDate;

    public SeasonDM()
    {
    }

    /// <summary>
    /// Only the fields present in the stream are assigned; the rest keep their current values.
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
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.seasonId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Field 2 must arrive as I32. Any other wire type is skipped, and season stays as
                // it was.
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.season = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.startDate = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.endDate = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SeasonDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null seasonId is omitted rather than written as an empty value.
        if (seasonId != null)
        {
            field.Name = "seasonId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(seasonId);
            oprot.WriteFieldEnd();
        }
        // season is always written, so an unset value goes out as 0.
        field.Name = "season";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(season);
        oprot.WriteFieldEnd();
        if (startDate != null)
        {
            field.Name = "startDate";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(startDate);
            oprot.WriteFieldEnd();
        }
        if (endDate != null)
        {
            field.Name = "endDate";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(endDate);
            oprot.WriteFieldEnd();
        }
        // The stop marker ends the struct for the reader's field loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
