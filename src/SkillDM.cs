/*
 * Describes one skill: its ids, name, cooldown, success rate, icon location and effect ids, with
 * Thrift Read and Write for the stream form. The id strings are only links; UpdateFromDM resolves
 * three of them against a ClientDataModel into behaviourDM, triggerDM and scopeDM. It therefore
 * has to run after the constructor or Read sets the ids, and again whenever the model's tables
 * change. animationName is the one optional field. Its setter raises a flag in __isset, and Write
 * emits field 12 only when that flag is set and the value is non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Thrift;

/// <summary>
/// Field ids skip 8. Read has no case for it, so an id-8 field in the stream falls to the default
/// branch and is skipped.
/// </summary>
[Serializable]
public class SkillDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Backing store for animationName; writing it directly bypasses the __isset flag and keeps the
    /// value out of Write.
    /// </summary>
    private string _animationName;
    public string skillId;
    public string skillName;
    public string skillBehaviourId;
    public string skillTriggerId;
    public string skillScopeId;
    /// <summary>
    /// cooldown and successRate are floats stored as Thrift doubles. The float-to-double widening
    /// is exact, so values round-trip unchanged through Write then Read.
    /// </summary>
    public float cooldown;
    public float successRate;
    public string icon2dAssetName;
    public int icon2dBundleId;
    public string[] skillEffectIds;
    /// <summary>
    /// Tracks which optional fields were assigned; only animationName has a flag. Because it is a
    /// struct, every flag starts false.
    /// </summary>
    public SkillDM.Isset __isset;

    public SkillDM()
    {
    }

    /// <summary>
    /// Does not set animationName, so a skill built here writes no field 12 until the property is
    /// assigned.
    /// </summary>
    public SkillDM(string skillId, string skillName, string skillBehaviourId, string skillTriggerId, string
                   skillScopeId, float cooldown, float successRate, string icon2dAssetName, int icon2dBundleId, string[]
                   skillEffectIds) : this()
    {
        this.skillId = skillId;
        this.skillName = skillName;
        this.skillBehaviourId = skillBehaviourId;
        this.skillTriggerId = skillTriggerId;
        this.skillScopeId = skillScopeId;
        this.cooldown = cooldown;
        this.successRate = successRate;
        this.icon2dAssetName = icon2dAssetName;
        this.icon2dBundleId = icon2dBundleId;
        this.skillEffectIds = skillEffectIds;
    }

    /// <summary>
    /// scopeDM, behaviourDM and triggerDM stay null until UpdateFromDM runs, and none of them is
    /// part of the Thrift stream.
    /// </summary>
    public SkillScopeDM scopeDM
    {
        get;
        private set;
    }

    public SkillBehaviourDM behaviourDM
    {
        get;
        private set;
    }

    public SkillTriggerDM triggerDM
    {
        get;
        private set;
    }

    public void UpdateFromDM(ClientDataModel current)
    {
        // Each call overwrites all three links with fresh lookups, so an id changed after an
        // earlier call takes effect only when this runs again.
        behaviourDM = current.skillBehavioursDM.TryGetValue(skillBehaviourId);
        triggerDM = current.skillTriggersDM.TryGetValue(skillTriggerId);
        scopeDM = current.skillScopesDM.TryGetValue(skillScopeId);
    }

    public string animationName
    {
        get
        {
            return _animationName;
        }
        set
        {

            // The flag is raised even when value is null; Write still checks for null, so a null
            // name is not emitted.
            this.__isset.animationName = true;
            this._animationName = value;
        }
    }

    /// <summary>
    /// A field is stored only when its wire type matches; otherwise it is skipped. Fields absent
    /// from the stream keep their previous values.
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
                        this.skillId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillBehaviourId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillTriggerId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillScopeId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.cooldown = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.successRate = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.icon2dAssetName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.icon2dBundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // One plain string is read per list entry. The array length comes from
                            // the list header, so an empty list gives a zero-length array.
                            Thrift.Protocol.TList _list72 = iprot.ReadListBegin();
                            this.skillEffectIds = new string[_list72.Count];
                            for (int _i73 = 0; _i73 < _list72.Count; ++_i73)
                            {
                                this.skillEffectIds[_i73] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // Assigns through the property rather than the backing field, so the
                        // __isset flag is set and Write sends the read name back out.
                        this.animationName = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillDM");
        oprot.WriteStructBegin(struc);
        // One TField is reused, and every field resets Name, Type and ID before its
        // WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "skillId";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(skillId);
        oprot.WriteFieldEnd();
        field.Name = "skillName";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(skillName);
        oprot.WriteFieldEnd();
        field.Name = "skillBehaviourId";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(skillBehaviourId);
        oprot.WriteFieldEnd();
        field.Name = "skillTriggerId";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(skillTriggerId);
        oprot.WriteFieldEnd();
        field.Name = "skillScopeId";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(skillScopeId);
        oprot.WriteFieldEnd();
        field.Name = "cooldown";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(cooldown);
        oprot.WriteFieldEnd();
        field.Name = "successRate";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(successRate);
        oprot.WriteFieldEnd();
        field.Name = "icon2dAssetName";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(icon2dAssetName);
        oprot.WriteFieldEnd();
        field.Name = "icon2dBundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(icon2dBundleId);
        oprot.WriteFieldEnd();
        field.Name = "skillEffectIds";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
            // skillEffectIds must be non-null here because its Length forms the list header; a
            // zero-length array writes an empty list.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, skillEffectIds.Length));
            foreach (string _iter74 in skillEffectIds)
            {
                oprot.WriteString(_iter74);
            }
            oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        // Both conditions matter: a value stored via the backing field has no flag, and a flagged
        // value may be null. A SkillDM from the full constructor omits field 12, while one whose
        // name was assigned through the property, or read from field 12, includes it.
        if (animationName != null && __isset.animationName)
        {
            field.Name = "animationName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(animationName);
            oprot.WriteFieldEnd();
        }
        // Ends the struct with the stop marker that Read's loop breaks on.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Per-field assignment flags that Write uses to decide whether optional fields are emitted.
    /// </summary>
    [Serializable]
    public struct Isset
    {
        public bool animationName;
    }
}
