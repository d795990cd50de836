/*
 * Reads and writes a trigger record as Thrift fields. Field 1 is the id string, field 2 the
 * trigger type as I32, and fields 3 and 4 are lists of structs that fill the numParams and
 * textParams arrays held by the base class. Read sizes each array to the list's declared count and
 * has every element read itself from the same protocol in sequence, so the element Read calls
 * consume the stream between ReadListBegin and ReadListEnd. Write mirrors that: it emits each
 * list's length and then calls each element's own Write.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// What makes a skill fire (skillTriggersDM, keyed by SkillDM.skillTriggerId), with its numeric and
/// text params (maxTimes, threshold, statType...) on MultiParamDM, read through GetParam. Written by
/// hand, not by thriftgen, because numParams and textParams are MultiParamDM's fields.
/// </summary>
[Serializable]
public class SkillTriggerDM : MultiParamDM, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public SkillTriggerType skillTriggerType;

    public SkillTriggerDM()
    {
    }

    /// <summary>
    /// MultiParamDM's key for this record. It is just id, so it stays null until field 1 has been
    /// read or set.
    /// </summary>
    public override string baseDMId
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// A fixed label for MultiParamDM, the same for every instance. It is not the struct name that
    /// Write passes to the protocol.
    /// </summary>
    public override string baseClassName
    {
        get
        {
            return "skillTriggerDM";
        }
    }

    /// <summary>
    /// Fields missing from the stream, including either list, keep their current values. On a new
    /// instance the arrays stay null.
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
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.skillTriggerType = (SkillTriggerType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                        // The array is sized from the count in the list header, so a list of 3
                        // gives a 3-slot array filled slot by slot. A count of 0 gives an empty
                        // array, not null.
                        this.numParams = new NumericParamDM[_list1.Count];
                        for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                        {
                            // Each slot gets a fresh element before its Read, since a new array
                            // starts with null entries.
                            this.numParams[_i2] = new NumericParamDM();
                            this.numParams[_i2].Read(iprot);
                        }
                        // ReadListEnd must follow the last element so the protocol closes the list
                        // before ReadFieldEnd.
                        iprot.ReadListEnd();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                        this.textParams = new TextParamDM[_list3.Count];
                        for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                        {
                            this.textParams[_i4] = new TextParamDM();
                            this.textParams[_i4].Read(iprot);
                        }
                        iprot.ReadListEnd();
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

    /// <summary>
    /// Null id or param lists are left out; the enum is always written.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillTriggerDM");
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
        field.Name = "skillTriggerType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)skillTriggerType);
        oprot.WriteFieldEnd();
        // An empty array is non-null, so it is written as a zero-length list and reads back as an
        // empty array.
        if (numParams != null)
        {
            field.Name = "numParams";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            // The header's element count is the array length, which the reader uses to size its
            // own array. Each element then writes itself as a nested struct.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, numParams.Length));
            foreach (NumericParamDM _iter5 in numParams)
            {
                // Every slot must hold an element here, since each element's own Write is called
                // on it.
                _iter5.Write(oprot);
            }
            oprot.WriteListEnd();
            oprot.WriteFieldEnd();
        }
        if (textParams != null)
        {
            field.Name = "textParams";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, textParams.Length));
            foreach (TextParamDM _iter6 in textParams)
            {
                _iter6.Write(oprot);
            }
            oprot.WriteListEnd();
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
