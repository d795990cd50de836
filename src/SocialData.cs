/*
 * Holds a social account id, an access token string and a flag for friends access, and moves them
 * through a Thrift protocol as fields 1 to 3. Read fills only recognised ids with matching types
 * and leaves every other field's value alone. Write omits a null id or token but always writes the
 * flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SocialData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string facebookId;
    public string facebookAccessToken;
    /// <summary>
    /// A value type, so it defaults to false and Write always sends it. An instance that never read
    /// field 3 still writes false.
    /// </summary>
    public bool hasFacebookFriendsAccess;

    public SocialData()
    {
    }

    /// <summary>
    /// Fields absent from the stream are not cleared. An instance reused for another account keeps
    /// the earlier id or token if the new data lacks them.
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
                        this.facebookId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.facebookAccessToken = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    // The flag is taken only when the wire type is Bool. Any other type is skipped
                    // and the flag keeps its value.
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.hasFacebookFriendsAccess = iprot.ReadBool();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SocialData");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (facebookId != null)
        {
            field.Name = "facebookId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(facebookId);
            oprot.WriteFieldEnd();
        }
        // A null token is left out, so after a round trip it reads back null. An empty token is
        // written and comes back empty.
        if (facebookAccessToken != null)
        {
            field.Name = "facebookAccessToken";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(facebookAccessToken);
            oprot.WriteFieldEnd();
        }
        field.Name = "hasFacebookFriendsAccess";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(hasFacebookFriendsAccess);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
