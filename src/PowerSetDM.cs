/*
 * Serializes a power set as its ID plus a list of per-level configs. It also keeps two pieces of
 * runtime state beside the wire data: each config's linked skill and the config chosen for a
 * player level. Read rebuilds the config array from the list header and each element's own Read,
 * and Write emits the list only when the array is non-null. UpdateFromDM links skills,
 * SetPowerSetBasedOnPlayerLevel picks currentPowerSetConfig, and both skip null configs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PowerSetDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string powerSetId;
    public PowerSetConfigDM[] powerSetConfigs;
    /// <summary>
    /// A runtime choice only, never written. It points at one of the powerSetConfigs elements, so
    /// skills linked by UpdateFromDM are visible through it.
    /// </summary>
    public PowerSetConfigDM currentPowerSetConfig;

    public PowerSetDM()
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
                        this.powerSetId = iprot.ReadString();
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
                            // The array is sized from the list header, so an empty list gives an
                            // empty array rather than null. A later list under the same ID
                            // replaces the array.
                            this.powerSetConfigs = new PowerSetConfigDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                // Each element is a fresh config read in place, so no element is
                                // null after Read.
                                this.powerSetConfigs[_i2] = new PowerSetConfigDM();
                                this.powerSetConfigs[_i2].Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PowerSetDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (powerSetId != null)
        {
            field.Name = "powerSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(powerSetId);
            oprot.WriteFieldEnd();
        }
        if (powerSetConfigs != null)
        {
            field.Name = "powerSetConfigs";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The header declares struct elements and the array length; the receiving Read
                // uses that count to size its array.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, powerSetConfigs.Length));
                foreach (PowerSetConfigDM _iter3 in powerSetConfigs)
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

    /// <summary>
    /// Picks the config with the highest requiredUserLevel that playerLevel reaches (the first one
    /// listed on a tie); null when none does. Example: configs for levels 1 and 10 give the level-1
    /// config at levels 1..9 and the level-10 one from 10 on.
    /// </summary>
    public void SetPowerSetBasedOnPlayerLevel(int playerLevel)
    {
        // Clearing first means that a null array, or a level below every requiredUserLevel, leaves
        // no config rather than the previous pick.
        currentPowerSetConfig = null;
        if (powerSetConfigs == null)
        {
            return;
        }
        foreach (PowerSetConfigDM config in powerSetConfigs)
        {
            if (config == null || config.requiredUserLevel > playerLevel)
            {
                continue;
            }
            // Example: with configs listed for levels 10 then 1, player level 12 picks the
            // level-10 config first and keeps it, because 1 is not greater than 10.
            if (currentPowerSetConfig == null || config.requiredUserLevel > currentPowerSetConfig.requiredUserLevel)
            {
                currentPowerSetConfig = config;
            }
        }
    }

    /// <summary>
    /// Links each config's skillDM from skillsDM by skillId (null when unknown).
    /// </summary>
    public void UpdateFromDM(ClientDataModel current)
    {
        if (powerSetConfigs == null)
        {
            return;
        }
        foreach (PowerSetConfigDM config in powerSetConfigs)
        {
            if (config != null)
            {
                // Overwrites any earlier link, so calling this again after skillsDM changes
                // relinks every config.
                config.skillDM = current.skillsDM.TryGetValue(config.skillId);
            }
        }
    }
}
