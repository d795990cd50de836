/*
 * Describes one ranking entry: a user id, name, level, position, score and icon URL, mapped to
 * Thrift field IDs 1 to 6. The ranking responses use it both on its own and as list elements,
 * calling each element's Read or Write in turn on the shared protocol. Read stores a field only
 * when both its ID and wire type match, and skips the rest. Write omits the three strings when
 * they are null, but always writes the three integers.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RankingItem : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Read as a string only. A sender that encodes field 1 as an integer type has it skipped,
    /// which leaves userId null.
    /// </summary>
    public string userId;
    public string userName;
    public int userLevel;
    /// <summary>
    /// Plain integers default to 0, and Write sends that 0, so a receiver cannot tell a missing
    /// position from position 0.
    /// </summary>
    public int userPosition;
    public int score;
    public string userIconUrl;

    public RankingItem()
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
            // Fields can arrive in any order because the switch selects by ID. For example, a
            // stream carrying IDs 5 then 1 sets score first and then userId.
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.userId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.userName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // A field 3 sent with a type other than I32 is skipped, so userLevel keeps
                        // its prior value, 0 on a new instance.
                        this.userLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.userPosition = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.score = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.userIconUrl = iprot.ReadString();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RankingItem");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (userId != null)
        {
            field.Name = "userId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(userId);
            oprot.WriteFieldEnd();
        }
        if (userName != null)
        {
            field.Name = "userName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(userName);
            oprot.WriteFieldEnd();
        }
        // The three integer fields are written unconditionally, in ID order 3, 4 and 5, between
        // the optional name and the optional icon URL.
        field.Name = "userLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(userLevel);
        oprot.WriteFieldEnd();
        field.Name = "userPosition";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(userPosition);
        oprot.WriteFieldEnd();
        field.Name = "score";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(score);
        oprot.WriteFieldEnd();
        // This is the last optional field; when it is null, the struct ends directly after score.
        if (userIconUrl != null)
        {
            field.Name = "userIconUrl";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(userIconUrl);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
