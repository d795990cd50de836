/*
 * Moves one mood entry through the Thrift protocol: a string id, an IAMood value, four floats w,
 * x, y and z, and a nested list of IAActionDM records. Read loops over the fields until the stop
 * marker, assigning ids 1 to 7 when the wire type matches and skipping the rest. For the list, it
 * builds each element and hands the protocol to that element's own Read. Write emits the ids in
 * order and calls each element's Write, so the element type's layout sits nested inside this one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IAMoodDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public IAMood iAMood;
    public float w;
    public float x;
    public float y;
    public float z;
    /// <summary>
    /// Null and empty differ here: a null array is left out on write and stays null on read, while
    /// an empty array round-trips as a zero-length list.
    /// </summary>
    public IAActionDM[] actions;

    public IAMoodDM()
    {
    }

    /// <summary>
    /// Read only assigns the fields it finds, so members missing from the input keep whatever the
    /// instance held before.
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
                        // The int is cast to IAMood without a range check, so values with no named
                        // member are kept as plain numbers.
                        this.iAMood = (IAMood)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Each of w, x, y and z arrives as a double and is narrowed to float,
                        // losing precision beyond about seven significant digits.
                        this.w = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.x = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.y = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.z = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The list header gives the element count, which sizes the array
                            // before any element is read; a count of 0 yields an empty array
                            // rather than null.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            this.actions = new IAActionDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                // Each element is a fresh IAActionDM that reads its own struct
                                // from the stream, leaving the protocol at the start of the next
                                // element.
                                this.actions[_i2] = new IAActionDM();
                                this.actions[_i2].Read(iprot);
                            }
                            // Closing the list before ReadFieldEnd keeps the protocol's nesting
                            // balanced.
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        // A field 7 that is not a list is skipped whole, leaving actions as it
                        // was.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("IAMoodDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null id is left out, unlike the enum and float fields, which are always written even
        // at their zero defaults.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        field.Name = "iAMood";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)iAMood);
        oprot.WriteFieldEnd();
        field.Name = "w";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(w);
        oprot.WriteFieldEnd();
        field.Name = "x";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(x);
        oprot.WriteFieldEnd();
        field.Name = "y";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(y);
        oprot.WriteFieldEnd();
        field.Name = "z";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(z);
        oprot.WriteFieldEnd();
        if (actions != null)
        {
            field.Name = "actions";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            {
                // The header declares Struct elements and the array length, and Read sizes its
                // array from that count.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, actions.Length));
                foreach (IAActionDM _iter3 in actions)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
