/*
 * Serializes one level step of a power set: the user level it needs, a skill ID and a power value.
 * skillDM is linked afterwards by PowerSetDM.UpdateFromDM and is never sent. Read stores fields 1
 * to 3 when their wire types match and skips everything else; Write always emits the level and the
 * power and emits skillId only when it is non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PowerSetConfigDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public int requiredUserLevel;
    public string skillId;
    /// <summary>
    /// Carried on the wire as a double but stored as a float.
    /// </summary>
    public float power;
    /// <summary>
    /// Not serialized; once a config is chosen, currentSkillDM reads this field from it.
    /// </summary>
    public SkillDM skillDM;

    public PowerSetConfigDM()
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
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.requiredUserLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Narrowing to float can drop precision, so a wire value such as 0.1 comes
                        // back as the nearest float.
                        this.power = (float)iprot.ReadDouble();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PowerSetConfigDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "requiredUserLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(requiredUserLevel);
        oprot.WriteFieldEnd();
        if (skillId != null)
        {
            field.Name = "skillId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(skillId);
            oprot.WriteFieldEnd();
        }
        field.Name = "power";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        // The float widens to double exactly, so writing back a value that Read stored reproduces
        // that float.
        oprot.WriteDouble(power);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
