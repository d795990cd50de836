/*
 * Moves one stage record of six fields (five strings and one string list) to and from a Thrift
 * protocol. Read takes fields in whatever order the stream gives them, matches each by numeric ID
 * and expected wire type, and skips anything it does not recognise. Write emits IDs 1 to 6 in
 * ascending order and leaves out every field that is null. Read and Write share the same
 * ID-to-field mapping, so changing an ID on one side without the other puts values in the wrong
 * field or drops them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PveStageDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string stageId;
    public string terrainId;
    /// <summary>
    /// Null and empty differ on the wire. Null makes Write omit field 3, so Read leaves this
    /// untouched. An empty array is written as a list with count 0, and Read turns it back into a
    /// zero-length array.
    /// </summary>
    public string[] waveIds;
    public string begin_dialogSetId;
    public string win_dialogSetId;
    public string defeated_dialogSetId;

    public PveStageDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        // Read does not clear fields first. A field missing from the stream keeps the value this
        // instance already had, which is null on a freshly constructed object.
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // The Stop marker written by WriteFieldStop ends the struct. Without this check the
            // loop would keep reading into whatever data follows.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.stageId = iprot.ReadString();
                    }
                    else
                    {
                        // A known ID with an unexpected wire type is consumed and thrown away. For
                        // example, an I32 sent under ID 1 leaves stageId unchanged and keeps the
                        // stream aligned for the next field.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.terrainId = iprot.ReadString();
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
                            // The array is sized from the list header's count and filled with
                            // exactly that many strings. A header of count 3 gives a new
                            // three-element array in stream order, which replaces any earlier
                            // array rather than adding to it.
                            this.waveIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.waveIds[_i2] = iprot.ReadString();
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
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.begin_dialogSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.win_dialogSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.defeated_dialogSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown IDs are skipped whole, so the fields that follow still parse.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PveStageDM");
        oprot.WriteStructBegin(struc);
        // One TField instance is reused for every field. Each block overwrites Name, Type and ID
        // before WriteFieldBegin, so those three assignments must stay together.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (stageId != null)
        {
            field.Name = "stageId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stageId);
            oprot.WriteFieldEnd();
        }
        if (terrainId != null)
        {
            field.Name = "terrainId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(terrainId);
            oprot.WriteFieldEnd();
        }
        if (waveIds != null)
        {
            field.Name = "waveIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // The header declares String elements and the array length. Three wave IDs produce
                // a header of count 3 followed by three WriteString calls, which is exactly what
                // Read's loop consumes.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, waveIds.Length));
                foreach (string _iter3 in waveIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (begin_dialogSetId != null)
        {
            field.Name = "begin_dialogSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(begin_dialogSetId);
            oprot.WriteFieldEnd();
        }
        if (win_dialogSetId != null)
        {
            field.Name = "win_dialogSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(win_dialogSetId);
            oprot.WriteFieldEnd();
        }
        if (defeated_dialogSetId != null)
        {
            field.Name = "defeated_dialogSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(defeated_dialogSetId);
            oprot.WriteFieldEnd();
        }
        // This stop marker is what Read's loop waits for to end the struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
