/*
 * Groups skills by id. Read and Write carry the id array over Thrift, and UpdateFromDM turns it
 * into the skills list of resolved SkillDM objects from a ClientDataModel. skills is not
 * serialized, so it stays empty until UpdateFromDM runs after construction or Read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Thrift;

[Serializable]
public class SkillSetDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string[] skillIds;
    /// <summary>
    /// UpdateFromDM rebuilds this list wholesale. It keeps the order of skillIds, minus any ids the
    /// lookup does not resolve.
    /// </summary>
    public List<SkillDM> skills = new List<SkillDM>();

    public SkillSetDM()
    {
    }

    public SkillSetDM(string id, string[] skillIds) : this()
    {
        this.id = id;
        this.skillIds = skillIds;
    }

    public void UpdateFromDM(ClientDataModel current)
    {
        // Clearing first makes repeated calls with the same model give the same list, and makes a
        // null or empty skillIds yield an empty list.
        skills.Clear();
        if (skillIds == null || skillIds.Length == 0) {
            return;
        }
        // Lookups that return null are dropped and duplicates are kept. With skillIds
        // ["a","b","a"] and no "b" in the model, skills holds the "a" skill twice.
        foreach (var skillId in skillIds) {
            var dm = current.skillsDM.TryGetValue(skillId);
            if (dm != null) {
                skills.Add(dm);
            }
        }
    }

    /// <summary>
    /// Only ids 1 and 2 are read; a field of the wrong wire type is skipped and the old value is
    /// kept. skills is left for UpdateFromDM to refresh.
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list63 = iprot.ReadListBegin();
                            // Sized from the list header; an empty list gives a zero-length array,
                            // which UpdateFromDM treats like null.
                            this.skillIds = new string[_list63.Count];
                            for (int _i64 = 0; _i64 < _list63.Count; ++_i64)
                            {
                                this.skillIds[_i64] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillSetDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "id";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(id);
        oprot.WriteFieldEnd();
        field.Name = "skillIds";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
            // skillIds must be non-null because its Length forms the list header; skills itself is
            // never written.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, skillIds.Length));
            foreach (string _iter65 in skillIds)
            {
                oprot.WriteString(_iter65);
            }
            oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
