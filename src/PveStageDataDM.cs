/*
 * Carries eight strings, seven 32-bit integers and one bool under Thrift field IDs 1 to 16, and
 * converts them to and from a protocol. Read matches each incoming field by ID and wire type,
 * skips type mismatches and unknown IDs, and assigns fields in the order they arrive. Write emits
 * IDs in ascending order. Strings are written only when non-null, while the int and bool fields
 * are always written. As a result, a round trip reproduces every numeric value and leaves null
 * strings null. The last two object-reference fields are touched by neither method.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PveStageDataDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string pveStageDataId;
    public string stageTitle;
    public string stageDescription;
    /// <summary>
    /// Value-type fields cannot be null, so Write always emits them. If a stream lacks field 4,
    /// Read leaves this at its current value, which is 0 on a new object.
    /// </summary>
    public int stageIndex;
    /// <summary>
    /// Read accepts this only when the wire type is Bool. Any other type under ID 5 is skipped and
    /// the flag keeps its prior value.
    /// </summary>
    public bool isLastStage;
    public string currencyId;
    public int currencyCost;
    public int maxTries;
    public int maxDailyResets;
    public string reset_currencyId;
    public int resetCost;
    public string nuke_currencyId;
    public int nukeCost;
    public int coinsReward;
    public string firstClear_pveRewardSetId;
    public string subsequentClear_pveRewardSetId;
    /// <summary>
    /// Neither Read nor Write touches this field or pveChapterDM. After Read on a new instance both
    /// stay null, and nothing assigned to them is written out.
    /// </summary>
    public PveStageDataDM previousStageDM;
    public PveChapterDM pveChapterDM;

    public PveStageDataDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        // Because fields are assigned as they arrive, the stream's field order does not matter.
        // Fields missing from the stream keep whatever this instance already held.
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // Reaching the Stop marker is the only way out of this loop, so a stream must always
            // end the struct with it.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.pveStageDataId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.stageTitle = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.stageDescription = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    // Each integer is guarded by an I32 check. A value sent with another type,
                    // such as I64 under ID 4, is skipped rather than reinterpreted, so stageIndex
                    // stays unchanged.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.stageIndex = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        // ReadBool runs only after the type check, so the protocol is never asked
                        // to read a bool out of bytes belonging to another type.
                        this.isLastStage = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.currencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // currencyCost is read on its own, independent of whether field 6
                        // appeared. A stream may carry a cost without a currency ID, or the
                        // reverse.
                        this.currencyCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.maxTries = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.maxDailyResets = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.reset_currencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // Like the other counts and costs, resetCost ends up at its previous value
                        // (0 on a new instance) when field 11 is missing or arrives with the wrong
                        // type.
                        this.resetCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.nuke_currencyId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.nukeCost = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.coinsReward = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 15:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        // The two reward-set IDs are separate fields 15 and 16. Receiving one has
                        // no effect on the other.
                        this.firstClear_pveRewardSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 16:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.subsequentClear_pveRewardSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown IDs are skipped in full, so extra fields from another writer do not
                    // break parsing of the rest.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PveStageDataDM");
        oprot.WriteStructBegin(struc);
        // The single TField is reused. Every block, conditional or not, resets Name, Type and ID
        // before WriteFieldBegin so no earlier field's values leak into the header.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (pveStageDataId != null)
        {
            field.Name = "pveStageDataId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(pveStageDataId);
            oprot.WriteFieldEnd();
        }
        if (stageTitle != null)
        {
            field.Name = "stageTitle";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stageTitle);
            oprot.WriteFieldEnd();
        }
        if (stageDescription != null)
        {
            field.Name = "stageDescription";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(stageDescription);
            oprot.WriteFieldEnd();
        }
        // Unlike the string fields above, stageIndex and isLastStage sit outside any null check.
        // IDs 4 and 5 therefore appear in every written struct, even when they hold 0 and false.
        field.Name = "stageIndex";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(stageIndex);
        oprot.WriteFieldEnd();
        field.Name = "isLastStage";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(isLastStage);
        oprot.WriteFieldEnd();
        // Only this string is conditional between the always-written ID 5 and ID 7. A null
        // currencyId makes the output jump from 5 straight to 7, which Read handles because it
        // dispatches by ID, not position.
        if (currencyId != null)
        {
            field.Name = "currencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(currencyId);
            oprot.WriteFieldEnd();
        }
        // currencyCost is written even when currencyId is null. A reader can receive a cost such
        // as 50 with no currency ID beside it.
        field.Name = "currencyCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(currencyCost);
        oprot.WriteFieldEnd();
        field.Name = "maxTries";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxTries);
        oprot.WriteFieldEnd();
        field.Name = "maxDailyResets";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(maxDailyResets);
        oprot.WriteFieldEnd();
        // The same pairing repeats here: reset_currencyId (ID 10) is optional, but resetCost (ID
        // 11) after it is always written.
        if (reset_currencyId != null)
        {
            field.Name = "reset_currencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(reset_currencyId);
            oprot.WriteFieldEnd();
        }
        field.Name = "resetCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(resetCost);
        oprot.WriteFieldEnd();
        // nuke_currencyId (ID 12) is likewise optional, while nukeCost (ID 13) below is
        // unconditional.
        if (nuke_currencyId != null)
        {
            field.Name = "nuke_currencyId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(nuke_currencyId);
            oprot.WriteFieldEnd();
        }
        field.Name = "nukeCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(nukeCost);
        oprot.WriteFieldEnd();
        // coinsReward is written unconditionally. The two reward-set IDs that follow may each be
        // absent independently.
        field.Name = "coinsReward";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(coinsReward);
        oprot.WriteFieldEnd();
        if (firstClear_pveRewardSetId != null)
        {
            field.Name = "firstClear_pveRewardSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 15;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(firstClear_pveRewardSetId);
            oprot.WriteFieldEnd();
        }
        if (subsequentClear_pveRewardSetId != null)
        {
            field.Name = "subsequentClear_pveRewardSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 16;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(subsequentClear_pveRewardSetId);
            oprot.WriteFieldEnd();
        }
        // The stop marker closes the struct and is what ends Read's field loop on the other side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
