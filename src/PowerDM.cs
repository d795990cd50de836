/*
 * Holds one power's catalog entry as a Thrift struct and, after loading, links it to its power
 * set. Read walks the field headers until the Stop marker. It stores each of the nine wire fields
 * whose ID and type match and skips the rest, and Write emits them back under the same IDs.
 * powerSetDM is never read or written; UpdateFromDM fills it from the client data model.
 * currentSkillDM then reads through it to the config chosen by
 * PowerSetDM.SetPowerSetBasedOnPlayerLevel, so both calls must have run before that property can
 * return a skill.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PowerDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// The fields from here through powerSetId map to wire IDs 1 to 9 in declaration order.
    /// </summary>
    public string powerId;
    /// <summary>
    /// Any 32-bit value read is cast to Power, including values the enum does not define.
    /// </summary>
    public Power power;
    public string name_localizationId;
    public string description_localizationId;
    public string assetPath;
    public int bundleId;
    public int coinCost;
    public int requiredUserLevel;
    public string powerSetId;
    /// <summary>
    /// Filled only by UpdateFromDM; neither Read nor Write touches it.
    /// </summary>
    public PowerSetDM powerSetDM;

    public PowerDM()
    {
    }

    /// <summary>
    /// Reads into this instance in place and never resets a field, so fields absent from the input
    /// keep whatever they held before the call (null or zero on a fresh instance).
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Fields may arrive in any order, and each match overwrites the field, so a repeated ID
        // leaves its last value.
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
                    // A known ID with the wrong wire type is skipped rather than converted,
                    // leaving that field as it was.
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.powerId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.power = (Power)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.name_localizationId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.description_localizationId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.assetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.coinCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.requiredUserLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.powerSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs are skipped, so data carrying extra fields still loads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PowerDM");
        oprot.WriteStructBegin(struc);
        // One TField header is reused for every field, with its name, type and ID reset before
        // each WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null string is left out of the output entirely, and Read on the receiving side then
        // leaves that field unchanged.
        if (powerId != null)
        {
            field.Name = "powerId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(powerId);
            oprot.WriteFieldEnd();
        }
        // Value fields are always written, so a zero bundleId or coinCost is sent and cannot be
        // told apart from one that was never set.
        field.Name = "power";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its underlying int, matching the cast in Read.
        oprot.WriteI32((int)power);
        oprot.WriteFieldEnd();
        if (name_localizationId != null)
        {
            field.Name = "name_localizationId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(name_localizationId);
            oprot.WriteFieldEnd();
        }
        if (description_localizationId != null)
        {
            field.Name = "description_localizationId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(description_localizationId);
            oprot.WriteFieldEnd();
        }
        if (assetPath != null)
        {
            field.Name = "assetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetPath);
            oprot.WriteFieldEnd();
        }
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        field.Name = "coinCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(coinCost);
        oprot.WriteFieldEnd();
        field.Name = "requiredUserLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(requiredUserLevel);
        oprot.WriteFieldEnd();
        if (powerSetId != null)
        {
            field.Name = "powerSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(powerSetId);
            oprot.WriteFieldEnd();
        }
        // The Stop marker is what ends the Read loop on the receiving side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// The skill of the power set's config picked by the last PowerSetDM.SetPowerSetBasedOnPlayerLevel
    /// call; null when the set is unknown or no config fits that level.
    /// </summary>
    public SkillDM currentSkillDM
    {
        get
        {
            // This stays null until UpdateFromDM has linked a known set and
            // SetPowerSetBasedOnPlayerLevel has found a config for the level.
            if (powerSetDM == null || powerSetDM.currentPowerSetConfig == null)
            {
                return null;
            }
            // This can still be null when the chosen config's skillId found no match in skillsDM.
            return powerSetDM.currentPowerSetConfig.skillDM;
        }
    }

    /// <summary>
    /// Links powerSetDM from powerSetsDM by powerSetId (null when unknown) and the skill of each of
    /// its configs from skillsDM. ClientDataModel.PostProcess calls it after the skills are ready.
    /// </summary>
    public void UpdateFromDM(ClientDataModel current)
    {
        // Reassigned on every call, so running it again after powerSetsDM changes relinks the set.
        powerSetDM = current.powerSetsDM.TryGetValue(powerSetId);
        if (powerSetDM != null)
        {
            // Linking each config's skill here lets currentSkillDM return it once a config is
            // picked, with no further lookup.
            powerSetDM.UpdateFromDM(current);
        }
    }
}
