/*
 * Holds a named text parameter, with the name string in field 1 and the value string in field 2,
 * moved over a Thrift protocol by Read and Write. Write leaves out null strings. A two-argument
 * constructor fills both fields, and boolValue reads the value as a bool.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TextParamDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string textParamName;
    public string textParamVal;

    public TextParamDM()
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
                        this.textParamName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // A field 2 of another type is skipped, so textParamVal keeps its earlier
                        // value.
                        this.textParamVal = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TextParamDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (textParamName != null)
        {
            field.Name = "textParamName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(textParamName);
            oprot.WriteFieldEnd();
        }
        if (textParamVal != null)
        {
            field.Name = "textParamVal";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(textParamVal);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Chains to the parameterless constructor, then sets both fields. Either may be null, in which
    /// case Write omits that field.
    /// </summary>
    public TextParamDM(string textParamName, string textParamVal) : this()
    {
        this.textParamName = textParamName;
        this.textParamVal = textParamVal;
    }

    /// <summary>
    /// The value read as a bool: "true"/"TRUE"/"True" give true; anything else, or no value, false.
    /// </summary>
    public bool boolValue
    {
        get
        {
            bool value;
            // The null check comes first, so Trim is never called on null. The value is trimmed
            // before parsing: " True " becomes "True" and gives true. "false" parses but yields
            // false, and "1" or "yes" fail to parse and also give false.
            return textParamVal != null && bool.TryParse(textParamVal.Trim(), out value) && value;
        }
    }
}
