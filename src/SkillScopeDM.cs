/*
 * Carries a skill's scope settings across a Thrift protocol as fields 1 to 8: an id, a range, a
 * target cap, three enum choices and two splash values. Read accepts fields in any order and keeps
 * only those whose wire type matches, which is Double for the three floats and I32 for the int and
 * the enums. Write emits id only when it is non-null, but writes the seven value fields every
 * time. A struct with nothing set still sends zeros and each enum's zero value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillScopeDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    /// <summary>
    /// Stored as a float but carried on the wire as a double. Write widens it exactly and Read
    /// narrows the double back, so a double 0.1 from another writer becomes the nearest float,
    /// 0.100000001490116.
    /// </summary>
    public float range;
    public int maxTargets;
    /// <summary>
    /// The three enums travel as plain I32 numbers. Read casts them without range checks, so a
    /// number with no named member is kept as that raw value.
    /// </summary>
    public SkillScopeDirection skillScopeDirection;
    public SkillScopeTargetType skillScopeTargetType;
    public SkillEffectScopeTeam skillEffectScopeTeam;
    public float splashRange;
    public float splashEffectivity;

    public SkillScopeDM()
    {
    }

    /// <summary>
    /// Fields missing from the stream keep their values, which are 0, 0f and each enum's zero
    /// member on a new instance.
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
                    // A range sent with any type other than Double, such as I32, is skipped, not
                    // converted, so range keeps its earlier value.
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.range = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.maxTargets = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.skillScopeDirection = (SkillScopeDirection)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.skillScopeTargetType = (SkillScopeTargetType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.skillEffectScopeTeam = (SkillEffectScopeTeam)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.splashRange = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.splashEffectivity = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown ids are skipped whole, so data carrying extra fields still reads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillScopeDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Only id can be absent on the wire. From here on every field is written unconditionally.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        // Because value fields are always written, a reader never sees them missing and cannot
        // tell an unset range from a range of 0.
        field.Name = "range";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(range);
        oprot.WriteFieldEnd();
        field.Name = "maxTargets";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxTargets);
        oprot.WriteFieldEnd();
        field.Name = "skillScopeDirection";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        // The enum is written as its underlying int, the same number Read casts back.
        oprot.WriteI32((int)skillScopeDirection);
        oprot.WriteFieldEnd();
        field.Name = "skillScopeTargetType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)skillScopeTargetType);
        oprot.WriteFieldEnd();
        field.Name = "skillEffectScopeTeam";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)skillEffectScopeTeam);
        oprot.WriteFieldEnd();
        field.Name = "splashRange";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(splashRange);
        oprot.WriteFieldEnd();
        field.Name = "splashEffectivity";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(splashEffectivity);
        oprot.WriteFieldEnd();
        // The stop marker ends the reader's field loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
