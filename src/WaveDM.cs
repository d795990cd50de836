/*
 * Holds an id, a list of enemyFlowIds and a float offset, mapped to and from Thrift struct fields
 * 1 to 3. Read assigns the fields whose id and wire type match until Stop and skips the others.
 * Field 2 is rebuilt as a new array sized from the list header. Write omits a null id or
 * enemyFlowIds but always sends offset, which is stored as a float yet travels as a Thrift double.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WaveDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string[] enemyFlowIds;
    /// <summary>
    /// Widened to double when written and narrowed back to float when read. A float survives that
    /// round trip exactly, but a double such as 0.1 from another sender is rounded to the nearest
    /// float.
    /// </summary>
    public float offset;

    public WaveDM()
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
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // Sized from the header. For example, a count of 2 gives a two-slot
                            // array filled by two ReadString calls, and a count of 0 gives an
                            // empty array, not null.
                            this.enemyFlowIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.enemyFlowIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    // Only a Double-typed field 3 is accepted. An integer-typed value under id 3
                    // is skipped rather than converted, and offset stays unchanged.
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.offset = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("WaveDM");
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
        if (enemyFlowIds != null)
        {
            field.Name = "enemyFlowIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The list header fixes the element type and count before the elements, so the
                // count must equal the number of WriteString calls in the loop.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, enemyFlowIds.Length));
                foreach (string _iter3 in enemyFlowIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // Always written, so an unset offset goes out as 0.0.
        field.Name = "offset";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(offset);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
