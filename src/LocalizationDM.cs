/*
 * Holds seven string fields that travel as one Thrift struct: Read fills them from a protocol and
 * Write sends them back out. Both methods key each field by the same numeric ID, 1 through 7, so
 * an ID must stay the same in both for the data to round-trip. Read skips unknown IDs and wrongly
 * typed values, and Write leaves out any null field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LocalizationDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string en;
    public string es;
    public string de;
    public string fr;
    public string it;
    public string br;

    /// <summary>
    /// Every field starts null, and Read assigns only the fields that actually arrive.
    /// </summary>
    public LocalizationDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Fields may arrive in any order, so each pass of the loop handles one field until the
        // Stop marker appears.
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            // Dispatch uses only the numeric ID; the field name is never checked on the reading
            // side.
            switch (field.ID)
            {
                case 1:
                    // If ID 1 carries a value of another type, that value is skipped and id keeps
                    // its previous value rather than being misread.
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        // Skip consumes the whole value of the given type, so the stream stays
                        // aligned for the next field.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.en = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.es = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.de = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.fr = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.it = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.br = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // A field with an unknown ID, for example 8, is consumed and dropped instead of
                // failing the read.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // ReadFieldEnd is called for every field, including skipped ones, to balance the
            // ReadFieldBegin at the top of the loop.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LocalizationDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field, and each block sets its Name, Type and ID before
        // writing, so no value carries over from the previous field.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null field is not written at all, so a reader leaves its own value for that ID
        // untouched.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        if (en != null)
        {
            field.Name = "en";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(en);
            oprot.WriteFieldEnd();
        }
        if (es != null)
        {
            field.Name = "es";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(es);
            oprot.WriteFieldEnd();
        }
        if (de != null)
        {
            field.Name = "de";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(de);
            oprot.WriteFieldEnd();
        }
        if (fr != null)
        {
            field.Name = "fr";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(fr);
            oprot.WriteFieldEnd();
        }
        if (it != null)
        {
            field.Name = "it";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(it);
            oprot.WriteFieldEnd();
        }
        if (br != null)
        {
            field.Name = "br";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(br);
            oprot.WriteFieldEnd();
        }
        // The Stop marker is what ends the reader's loop; without it, Read would read past the end
        // of this struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
