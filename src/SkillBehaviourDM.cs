/*
 * Holds one skill behaviour record and moves it to and from a Thrift protocol stream. Read loops
 * over tagged fields until the stop marker. It fills only the fields whose id and wire type match
 * and skips the rest, while Write emits all seven fields in id order. The parameter arrays
 * numParams and textParams live on the MultiParamDM base, and both the full constructor and Read
 * fill them. baseDMId and baseClassName expose the id and a fixed class key to that base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Thrift;

/// <summary>
/// The field ids 1 to 7 used by Read and Write form the wire contract. Renumbering one on only one
/// side makes Read skip that value and leave the field at its default.
/// </summary>
[Serializable]
public class SkillBehaviourDM : MultiParamDM, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public SkillBehaviourType skillBehaviourType;
    public float startDelay;
    /// <summary>
    /// This is a float in memory but is carried as a Thrift double. The widening in Write and the
    /// cast back in Read round-trip exactly, so 0.1f is written as about 0.100000001490116 and read
    /// back as 0.1f.
    /// </summary>
    public float loopDuration;
    public bool shouldResetAttackCooldown;

    public SkillBehaviourDM()
    {
    }

    /// <summary>
    /// Sets every serialized field, including the inherited parameter arrays, so an object built
    /// here can be passed straight to Write.
    /// </summary>
    public SkillBehaviourDM(string id, SkillBehaviourType skillBehaviourType, float startDelay, NumericParamDM[]
                            numParams, TextParamDM[] textParams, float loopDuration, bool shouldResetAttackCooldown) : this()
    {
        this.id = id;
        this.skillBehaviourType = skillBehaviourType;
        this.startDelay = startDelay;
        this.numParams = numParams;
        this.textParams = textParams;
        this.loopDuration = loopDuration;
        this.shouldResetAttackCooldown = shouldResetAttackCooldown;
    }

    /// <summary>
    /// Returns id as the base record key; it stays null until the constructor or Read sets id.
    /// </summary>
    public override string baseDMId
    {
        get
        {
            return id;
        }
    }

    public override string baseClassName
    {
        get
        {
            return "skillBehaviourDM";
        }
    }

    /// <summary>
    /// Fields may arrive in any order. Fields missing from the stream keep their current values, so
    /// reading into a reused object can mix old and new data.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // The Stop marker, which Write emits after field 7, is the only exit from this loop.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                // Each case accepts a value only when its wire type matches. A mismatched type is
                // skipped whole, so the stream stays aligned for the next field.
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
                        // The integer is cast without a range check, so a value with no named
                        // SkillBehaviourType member is stored as is.
                        this.skillBehaviourType = (global::SkillBehaviourType)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.startDelay = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The array is sized from the list header count, and each element is a
                            // fresh NumericParamDM that reads its own nested struct. An empty list
                            // yields a zero-length array rather than null.
                            Thrift.Protocol.TList _list79 = iprot.ReadListBegin();
                            this.numParams = new NumericParamDM[_list79.Count];
                            for (int _i80 = 0; _i80 < _list79.Count; ++_i80)
                            {
                                this.numParams[_i80] = new NumericParamDM();
                                this.numParams[_i80].Read(iprot);
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list81 = iprot.ReadListBegin();
                            this.textParams = new TextParamDM[_list81.Count];
                            for (int _i82 = 0; _i82 < _list81.Count; ++_i82)
                            {
                                this.textParams[_i82] = new TextParamDM();
                                this.textParams[_i82].Read(iprot);
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.loopDuration = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.shouldResetAttackCooldown = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown field ids are skipped so the rest of the struct still parses.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillBehaviourDM");
        oprot.WriteStructBegin(struc);
        // One TField instance is reused for every field, and each field sets Name, Type and ID
        // before WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "id";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(id);
        oprot.WriteFieldEnd();
        field.Name = "skillBehaviourType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)skillBehaviourType);
        oprot.WriteFieldEnd();
        field.Name = "startDelay";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(startDelay);
        oprot.WriteFieldEnd();
        field.Name = "numParams";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
            // numParams and textParams must be non-null here because their Length is read for the
            // list header. An empty array writes a zero-count list.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, numParams.Length));
            foreach (NumericParamDM _iter84 in numParams)
            {
                _iter84.Write(oprot);
            }
            oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "textParams";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, textParams.Length));
            foreach (TextParamDM _iter85 in textParams)
            {
                _iter85.Write(oprot);
            }
            oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        field.Name = "loopDuration";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(loopDuration);
        oprot.WriteFieldEnd();
        field.Name = "shouldResetAttackCooldown";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(shouldResetAttackCooldown);
        oprot.WriteFieldEnd();
        // This stop marker is what ends the loop in Read.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
