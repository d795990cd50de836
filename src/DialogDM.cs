/*
 * Describes one dialog as a six-field Thrift struct: an ID, a position enum, title and body
 * localization IDs, a portrait asset path and a bundle number. Read matches each field by ID and
 * expected type, String for IDs 1, 3, 4 and 5 and I32 for IDs 2 and 6, and skips anything else.
 * Write splits its handling by kind. The four strings are written only when non-null, while the
 * position and bundle number are always written, so absent strings read back as null and absent
 * integers as 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DialogDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string dialogId;
    public DialogPosition dialogPosition;
    public string titleText_localizationId;
    public string bodyText_localizationId;
    public string portraitAssetPath;
    public int bundleId;

    public DialogDM()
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
            // Each case checks the wire type before reading, because reading a value as the wrong
            // type would consume the wrong number of bytes and misalign every later field.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.dialogId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The enum travels as its underlying int, and a C# cast does no range
                        // check, so an integer with no matching DialogPosition member is stored
                        // as-is rather than rejected.
                        this.dialogPosition = (DialogPosition)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.titleText_localizationId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.bodyText_localizationId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.portraitAssetPath = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("DialogDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null strings are left out entirely instead of being written as empty strings, so the
        // reader cannot tell a null apart from a field it never received.
        if (dialogId != null)
        {
            field.Name = "dialogId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(dialogId);
            oprot.WriteFieldEnd();
        }
        // The position is written unconditionally, so a default DialogPosition is sent as 0.
        field.Name = "dialogPosition";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // Casting back to int undoes the cast in Read, so a value that arrived outside the enum's
        // members is sent out again unchanged.
        oprot.WriteI32((int)dialogPosition);
        oprot.WriteFieldEnd();
        if (titleText_localizationId != null)
        {
            field.Name = "titleText_localizationId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(titleText_localizationId);
            oprot.WriteFieldEnd();
        }
        if (bodyText_localizationId != null)
        {
            field.Name = "bodyText_localizationId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(bodyText_localizationId);
            oprot.WriteFieldEnd();
        }
        if (portraitAssetPath != null)
        {
            field.Name = "portraitAssetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(portraitAssetPath);
            oprot.WriteFieldEnd();
        }
        // bundleId has no null case, so even an unset value is sent as 0 under ID 6.
        field.Name = "bundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(bundleId);
        oprot.WriteFieldEnd();
        // The Stop marker ends the reader's field loop, after which ReadStructEnd closes the
        // struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
