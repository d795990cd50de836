/*
 * Carries one arena league record (id, name, points requirement, asset path, bundle id) to and
 * from Thrift's field-tagged form. Read walks the incoming fields until the stop marker. It stores
 * each known ID whose wire type matches and skips the rest, so an unknown or mistyped field leaves
 * its member unchanged. Write emits the three strings only when they are set and the two ints
 * always, each under the ID and type that Read expects.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ArenaLeaguesDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string leagueId;
    public string leagueName;
    public int leagueArenaPointsRequirement;
    public string assetPath;
    public int bundleId;

    public ArenaLeaguesDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            // Each loop reads one field header; its ID, not its position, picks the member, so
            // fields may arrive in any order.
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
                        this.leagueId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.leagueName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    // Field 3 is taken only as a 32-bit integer; any other type is skipped and
                    // leagueArenaPointsRequirement keeps its earlier value, 0 on a new object.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.leagueArenaPointsRequirement = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // IDs outside 1 to 5 are skipped whole according to their wire type, so the reader
                // stays aligned on the next field header.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ArenaLeaguesDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field: its name, type and ID are overwritten before each
        // WriteFieldBegin, so each block must set all three.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (leagueId != null)
        {
            field.Name = "leagueId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(leagueId);
            oprot.WriteFieldEnd();
        }
        if (leagueName != null)
        {
            field.Name = "leagueName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(leagueName);
            oprot.WriteFieldEnd();
        }
        // An int has no null, so field 3 is written even when it is 0; a reader cannot tell an
        // unset requirement from a zero one.
        field.Name = "leagueArenaPointsRequirement";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(leagueArenaPointsRequirement);
        oprot.WriteFieldEnd();
        if (assetPath != null)
        {
            field.Name = "assetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetPath);
            oprot.WriteFieldEnd();
        }
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        // The stop field marks the end that Read's loop waits for; without it a reader would take
        // the following bytes as another field header.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
