/*
 * Serializes one promo notification entry: an ID, active and sticky flags, a priority, banner and
 * icon prefab names and a bundle number. Read loops over field headers until Stop, storing fields
 * 1 to 7 only when their wire type matches and skipping anything else. It never resets fields, so
 * reading into a reused instance keeps old values for absent fields. Write sends both flags and
 * both integers every time, and sends the three strings only when they are non-null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PromoNotificationDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string promoNotificationId;
    /// <summary>
    /// This defaults to false when field 2 is absent, so a reader cannot tell an unsent flag from a
    /// false one.
    /// </summary>
    public bool isActive;
    public bool isSticky;
    /// <summary>
    /// A plain 32-bit value; nothing in this type orders or clamps it.
    /// </summary>
    public int priority;
    public string bannerPrefabName;
    public string iconPrefabName;
    /// <summary>
    /// Sent even when zero, like priority.
    /// </summary>
    public int bundleId;

    public PromoNotificationDM()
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
                        this.promoNotificationId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    // Only a Bool header fills the flag; the same ID arriving with an integer type
                    // is skipped rather than read as true or false.
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.isActive = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.isSticky = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.priority = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.bannerPrefabName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.iconPrefabName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.bundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // IDs outside 1 to 7 are skipped, so data with extra fields still loads.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PromoNotificationDM");
        oprot.WriteStructBegin(struc);
        // This single header object is refilled for each field before WriteFieldBegin.
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (promoNotificationId != null)
        {
            field.Name = "promoNotificationId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(promoNotificationId);
            oprot.WriteFieldEnd();
        }
        // The flags are written unconditionally, so false goes on the wire explicitly.
        field.Name = "isActive";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(isActive);
        oprot.WriteFieldEnd();
        field.Name = "isSticky";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(isSticky);
        oprot.WriteFieldEnd();
        field.Name = "priority";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(priority);
        oprot.WriteFieldEnd();
        // Null prefab names are left out, and a receiving Read then keeps its own previous or
        // default value for them.
        if (bannerPrefabName != null)
        {
            field.Name = "bannerPrefabName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(bannerPrefabName);
            oprot.WriteFieldEnd();
        }
        if (iconPrefabName != null)
        {
            field.Name = "iconPrefabName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(iconPrefabName);
            oprot.WriteFieldEnd();
        }
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        // Closes the field list so the receiving Read loop stops here.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
