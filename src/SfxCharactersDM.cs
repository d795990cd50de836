/*
 * Moves one character's sound cues to and from a Thrift protocol as fields 1 to 8: a key id, then
 * string ids for the spawn, walk, attack, knock-back, death, victory and idle cues. Read accepts
 * fields in any order and sets only those with a recognised id and the expected string type. Write
 * emits only the non-null strings, followed by a stop marker. A struct written by Write and read
 * back by Read therefore restores every non-null field and leaves the omitted ones null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SfxCharactersDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Field 1. Every field here is a reference type, so a fresh instance holds all nulls until
    /// Read or a caller fills it.
    /// </summary>
    public string id;
    public string spawn_soundAssetsId;
    public string walk_soundAssetsId;
    public string attack_soundAssetsId;
    public string knockBack_soundAssetsId;
    public string death_soundAssetsId;
    public string victory_soundAssetsId;
    public string idle_soundAssetsId;

    public SfxCharactersDM()
    {
    }

    /// <summary>
    /// Fills fields from the protocol's current position. Fields absent from the stream are not
    /// reset, so reading into a reused instance keeps their earlier values.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Loops once per field header until the stop header. Each pass must end with ReadFieldEnd
        // so the protocol stays aligned for the next header.
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            // Dispatch is by field id, not by name, so arrival order does not matter, and a later
            // duplicate of an id overwrites the earlier value.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        // A field 1 with a non-string type is consumed and discarded rather than
                        // read, so the stream stays in step and id keeps its prior value. Every
                        // other case below follows the same rule.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.spawn_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.walk_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.attack_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.knockBack_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.death_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.victory_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.idle_soundAssetsId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids outside 1 to 8 are skipped whole, including any nested structs or lists, so
                // they do not stop the read.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Field ids, not the names set here, are what Read matches on, so changing an id breaks
    /// reading of data written with the old one.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SfxCharactersDM");
        oprot.WriteStructBegin(struc);
        // One TField instance is reused for every field, so its name, type and id must all be set
        // again before each WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null string is left out of the output entirely rather than written empty. After a
        // round trip it reads back as null, while an empty string is written and reads back as
        // empty.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        if (spawn_soundAssetsId != null)
        {
            field.Name = "spawn_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(spawn_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (walk_soundAssetsId != null)
        {
            field.Name = "walk_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(walk_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (attack_soundAssetsId != null)
        {
            field.Name = "attack_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(attack_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (knockBack_soundAssetsId != null)
        {
            field.Name = "knockBack_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(knockBack_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (death_soundAssetsId != null)
        {
            field.Name = "death_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(death_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (victory_soundAssetsId != null)
        {
            field.Name = "victory_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(victory_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        if (idle_soundAssetsId != null)
        {
            field.Name = "idle_soundAssetsId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(idle_soundAssetsId);
            oprot.WriteFieldEnd();
        }
        // The stop marker is what ends Read's loop on the other side. Without it the reader would
        // take the following bytes as another field header.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
