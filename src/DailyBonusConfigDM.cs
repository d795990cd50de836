/*
 * Carries the daily bonus settings and moves them to and from a Thrift protocol: two integers,
 * refreshIntervalInSeconds and dailyBonusUnlockLevel, then three strings, initial_dailyBonusSetId
 * and a push notification title and message. Read takes field headers until Stop and assigns a
 * member only when the ID (1 to 5) and the wire type both match, skipping anything else. Write
 * emits the integers unconditionally and each string only when it is non-null, ending with Stop.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyBonusConfigDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// No range is checked on read, so a zero or negative interval arrives exactly as sent.
    /// </summary>
    public int refreshIntervalInSeconds;
    public int dailyBonusUnlockLevel;
    /// <summary>
    /// Null unless Read met a string under ID 3; Write omits it when null, so null round-trips as
    /// an absent field.
    /// </summary>
    public string initial_dailyBonusSetId;
    public string dailyBonusPushNotificationTitle;
    public string dailyBonusPushNotificationMessage;

    public DailyBonusConfigDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // Stop carries no ID, so it is tested before the switch; ending here leaves any field
            // not yet seen at its current value.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    // Only the I32 wire type is accepted for ID 1; a value sent as I64 or String
                    // is skipped whole and the member keeps its value.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.refreshIntervalInSeconds = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.dailyBonusUnlockLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.initial_dailyBonusSetId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.dailyBonusPushNotificationTitle = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.dailyBonusPushNotificationMessage = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Skip reads past the whole value, nested lists or structs included, so the next
                // ReadFieldBegin lands on a field header.
                default:
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // Each ReadFieldBegin is paired with ReadFieldEnd, and the struct with ReadStructEnd
            // after the loop, which keeps the protocol's nesting balanced.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("DailyBonusConfigDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Both integers go out even when they are 0, so a reader cannot tell an unset value from a
        // real 0.
        field.Name = "refreshIntervalInSeconds";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(refreshIntervalInSeconds);
        oprot.WriteFieldEnd();
        field.Name = "dailyBonusUnlockLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(dailyBonusUnlockLevel);
        oprot.WriteFieldEnd();
        if (initial_dailyBonusSetId != null)
        {
            field.Name = "initial_dailyBonusSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(initial_dailyBonusSetId);
            oprot.WriteFieldEnd();
        }
        if (dailyBonusPushNotificationTitle != null)
        {
            field.Name = "dailyBonusPushNotificationTitle";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(dailyBonusPushNotificationTitle);
            oprot.WriteFieldEnd();
        }
        if (dailyBonusPushNotificationMessage != null)
        {
            field.Name = "dailyBonusPushNotificationMessage";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(dailyBonusPushNotificationMessage);
            oprot.WriteFieldEnd();
        }
        // Stop ends the reader's loop and must follow the last optional string.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
