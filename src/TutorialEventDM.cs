/*
 * Describes a tutorial event entry made of an id, a list of tutorial event ids, two
 * localized-entry strings and an isForced flag, serialized as Thrift struct fields 1 through 5.
 * Read loops over incoming fields until Stop, assigning those whose id and wire type match and
 * skipping the rest, so fields missing from the stream keep their previous values. Write emits the
 * non-null reference fields in id order and always emits isForced. Field 2 is the only collection:
 * Read builds a freshly sized array for it, and Write sends a string-typed list header followed by
 * each element.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TutorialEventDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    /// <summary>
    /// Null means the list was absent or never set. An empty list on the wire yields a zero-length
    /// array, not null, and Write keeps that distinction by sending a list with a count of zero.
    /// </summary>
    public string[] tutorialEventIds;
    public string titleLocalizedEntry;
    public string descriptionLocalizedEntry;
    /// <summary>
    /// A bool has no absent state, so false is sent explicitly. A missing field 5 leaves the
    /// current value, which is false on a new instance.
    /// </summary>
    public bool isForced;

    public TutorialEventDM()
    {
    }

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
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // Only the header's count is used here, and every element is read with
                            // ReadString. For example, a count of 3 allocates a three-slot array
                            // that three ReadString calls fill in order.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // A new array replaces any previous one rather than being appended to,
                            // so reading twice keeps only the second list.
                            this.tutorialEventIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.tutorialEventIds[_i2] = iprot.ReadString();
                            }
                            // ReadListEnd must follow the last element so that the protocol is in
                            // step before ReadFieldEnd runs.
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.titleLocalizedEntry = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.descriptionLocalizedEntry = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.isForced = iprot.ReadBool();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TutorialEventDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        if (tutorialEventIds != null)
        {
            field.Name = "tutorialEventIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The header declares the string element type and the array length up front, so
                // the count written must equal the number of WriteString calls in the loop that
                // follows.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, tutorialEventIds.Length));
                foreach (string _iter3 in tutorialEventIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (titleLocalizedEntry != null)
        {
            field.Name = "titleLocalizedEntry";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(titleLocalizedEntry);
            oprot.WriteFieldEnd();
        }
        if (descriptionLocalizedEntry != null)
        {
            field.Name = "descriptionLocalizedEntry";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(descriptionLocalizedEntry);
            oprot.WriteFieldEnd();
        }
        field.Name = "isForced";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(isForced);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
