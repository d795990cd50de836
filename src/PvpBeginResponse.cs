/*
 * Pairs a UserProfile with a StageDefinition as Thrift fields 1 and 2, each a nested struct. Read
 * builds a fresh instance for each field and hands the protocol to that instance's own Read. Write
 * places each instance's own Write between field markers. The class also exposes userProfile
 * through the IUserProfileResponse interface.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PvpBeginResponse : IUserProfileResponse, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public UserProfile userProfile;
    public StageDefinition payload;

    public PvpBeginResponse()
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
                    if (field.Type == Thrift.Protocol.TType.Struct)
                    {
                        // A new UserProfile is created every time field 1 arrives, so any existing
                        // object is replaced rather than updated. The nested Read consumes up to
                        // its own struct end before ReadFieldEnd runs here.
                        this.userProfile = new UserProfile();
                        this.userProfile.Read(iprot);
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.Struct)
                    {
                        // payload follows the same pattern. If field 2 is absent or has a
                        // non-Struct type, payload keeps its previous reference, which is null on
                        // a new response.
                        this.payload = new StageDefinition();
                        this.payload.Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PvpBeginResponse");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null nested object leaves its field out entirely, so the reader's matching field stays
        // null.
        if (userProfile != null)
        {
            field.Name = "userProfile";
            field.Type = Thrift.Protocol.TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            userProfile.Write(oprot);
            oprot.WriteFieldEnd();
        }
        if (payload != null)
        {
            field.Name = "payload";
            field.Type = Thrift.Protocol.TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            payload.Write(oprot);
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// This explicit interface implementation returns the same object as the public field. Callers
    /// using the interface see any later reassignment of userProfile.
    /// </summary>
    UserProfile IUserProfileResponse.userProfile { get { return userProfile; } }
}
