/*
 * Holds a named numeric value and moves it to and from a Thrift protocol stream as a struct with
 * field 1 (string name) and field 2 (double value). Read consumes fields until the stop marker,
 * assigns those whose ID and wire type both match and skips anything else. Write emits the same
 * IDs, so the two round-trip as long as the value fits in a float.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NumericParamDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Null means unset: Write then omits field 1, and Read leaves this member untouched if field 1
    /// is absent.
    /// </summary>
    public string paramName;
    public float paramVal;

    public NumericParamDM()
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
                        this.paramName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // The wire carries a double but the member is a float, so the value is
                        // narrowed; for example a sent 0.1 becomes the nearest float, about
                        // 0.10000000149, and Write later sends that widened value rather than the
                        // original double.
                        this.paramVal = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NumericParamDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (paramName != null)
        {
            field.Name = "paramName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(paramName);
            oprot.WriteFieldEnd();
        }
        field.Name = "paramVal";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(paramVal);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
