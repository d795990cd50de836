/*
 * Holds a global VFX definition as a Thrift struct with an id and an ordered list of effect ids,
 * plus a resolved effects list that is not on the wire. Read and Write move only id and effectIds.
 * After a Read, effects stays empty until UpdateFromDM looks each id up in the given
 * ClientDataModel. Callers therefore run Read before UpdateFromDM, and run UpdateFromDM again
 * whenever effectIds or the lookup table changes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GlobalVfxDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string[] effectIds;
    /// <summary>
    /// Created empty at construction and refilled only by UpdateFromDM. Write never emits it, so a
    /// value written and read back has an empty list until the next UpdateFromDM.
    /// </summary>
    public List<GlobalVfxEffectDM> effects = new List<GlobalVfxEffectDM>();

    public GlobalVfxDM()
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
                            // The array is sized from the list header's count, and each element is
                            // read as a string. A count of 0 gives an empty array rather than
                            // null, which Write then sends as a zero-length list.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            this.effectIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.effectIds[_i2] = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GlobalVfxDM");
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
        // A null effectIds is left out of the output entirely, while an empty array is written as
        // a zero-length list.
        if (effectIds != null)
        {
            field.Name = "effectIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, effectIds.Length));
                foreach (string _iter3 in effectIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

/// <summary>
/// Rebuilds effects from effectIds in their order. Ids missing from globalVfxEffectsDM are
/// dropped, so effects can be shorter than effectIds.
/// </summary>
public void UpdateFromDM(ClientDataModel current)
{
    // Clearing comes first so that even the early return leaves no entries from an earlier call.
    effects.Clear();
    if (effectIds == null || current == null || current.globalVfxEffectsDM == null)
    {
        return;
    }
    foreach (string effectId in effectIds)
    {
        GlobalVfxEffectDM effectDM;
        // Example: effectIds ["a", null, "b", "a"] with only "a" in the table gives effects [a,
        // a]. Null ids, unknown ids and null table entries are skipped, and a repeated id adds the
        // same object again.
        if (effectId != null && current.globalVfxEffectsDM.TryGetValue(effectId, out effectDM) && effectDM != null)
        {
            effects.Add(effectDM);
        }
    }
}
}
