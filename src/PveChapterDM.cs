/*
 * Holds one chapter's record, converting it to and from a Thrift protocol stream: its ID, name and
 * description, display order, the stage IDs it holds, the stage ID tied to unlocking it, asset and
 * music names, and a bundle number. Read and Write agree on IDs 1 to 12 and on each field's wire
 * type, so a record written by Write reads back the same. The exception is that null strings and a
 * null stage list are left out, and on a new object they stay null. The two integers are always
 * written, so zero round-trips as zero.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PveChapterDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string chapterId;
    public string chapterName;
    public string chapterDescription;
    /// <summary>
    /// An int has no null state, so Write sends it on every call. A stream without field 4 leaves
    /// it at 0.
    /// </summary>
    public int displayOrder;
    /// <summary>
    /// Read replaces this with a new array sized from the list count on the stream. It stays null
    /// when field 5 never arrives.
    /// </summary>
    public string[] pveStageDataIds;
    public string unlock_pveStageDataId;
    public string chapterPrefabName;
    public string chapterIconPrefabName;
    /// <summary>
    /// Like displayOrder, it is written on every call, so a value of 0 looks the same as one never
    /// assigned.
    /// </summary>
    public int bundleId;
    public string chapterMusicKey;
    public string comicMusicKey;
    public string comicPath;

    public PveChapterDM()
    {
    }

    /// <summary>
    /// Reads headers until Stop and dispatches on the numeric ID. Each case accepts only the wire
    /// type Write uses for that ID (String, I32 or List). On a type mismatch it skips the field and
    /// leaves the member untouched rather than misreading the bytes. Unknown IDs reach the default
    /// branch and are skipped, so extra fields from a sender do not break this reader.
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
                        this.chapterId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.chapterName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.chapterDescription = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.displayOrder = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The list header gives the element count. For example, a count of 3
                            // allocates three slots and reads three strings in order, while a
                            // count of 0 yields an empty array rather than null. ReadListEnd has
                            // to follow the last element, before the field end.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            this.pveStageDataIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.pveStageDataIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.unlock_pveStageDataId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.chapterPrefabName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.chapterIconPrefabName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.chapterMusicKey = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.comicMusicKey = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.comicPath = iprot.ReadString();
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
            // Every field, whether read or skipped, is closed before the next header is fetched.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes fields in rising ID order. A single TField value is reused, and its name, type and ID
    /// are all reset before each WriteFieldBegin.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PveChapterDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Each string member has a null guard, so an unset string produces no field.
        if (chapterId != null)
        {
            field.Name = "chapterId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterId);
            oprot.WriteFieldEnd();
        }
        if (chapterName != null)
        {
            field.Name = "chapterName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterName);
            oprot.WriteFieldEnd();
        }
        if (chapterDescription != null)
        {
            field.Name = "chapterDescription";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterDescription);
            oprot.WriteFieldEnd();
        }
        // No null guard here: displayOrder is written every time.
        field.Name = "displayOrder";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(displayOrder);
        oprot.WriteFieldEnd();
        if (pveStageDataIds != null)
        {
            field.Name = "pveStageDataIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            {
                // The header records element type String and the array length, and the reader
                // sizes its array from that length. For example, an array of two IDs writes a
                // count of 2 and then two strings in array order.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, pveStageDataIds.Length));
                foreach (string _iter3 in pveStageDataIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (unlock_pveStageDataId != null)
        {
            field.Name = "unlock_pveStageDataId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(unlock_pveStageDataId);
            oprot.WriteFieldEnd();
        }
        if (chapterPrefabName != null)
        {
            field.Name = "chapterPrefabName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterPrefabName);
            oprot.WriteFieldEnd();
        }
        if (chapterIconPrefabName != null)
        {
            field.Name = "chapterIconPrefabName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterIconPrefabName);
            oprot.WriteFieldEnd();
        }
        // Like displayOrder, bundleId is written unconditionally.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        if (chapterMusicKey != null)
        {
            field.Name = "chapterMusicKey";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(chapterMusicKey);
            oprot.WriteFieldEnd();
        }
        if (comicMusicKey != null)
        {
            field.Name = "comicMusicKey";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(comicMusicKey);
            oprot.WriteFieldEnd();
        }
        if (comicPath != null)
        {
            field.Name = "comicPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(comicPath);
            oprot.WriteFieldEnd();
        }
        // Stop must come before the struct end, because the reader's loop only exits on it.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
