/*
 * Wraps the reply to an offer purchase as a Thrift struct, with a UserProfile under field 1 and a
 * list of strings under field 2. Read fills the members from a protocol stream and Write emits
 * them again, using the same field IDs and wire types on both sides. The explicit interface
 * property lets code that holds any IUserProfileResponse reach the profile without knowing this
 * type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreBuyOfferResponse : IUserProfileResponse, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public UserProfile userProfile;
    public string[] payload;

    public StoreBuyOfferResponse()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        // Fields can arrive in any order, and the loop runs until the Stop marker. A field missing
        // from the stream leaves its member unchanged, which is null on a new instance.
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
                        this.userProfile = new UserProfile();
                        this.userProfile.Read(iprot);
                    }
                    else
                    {
                        // A field whose wire type doesn't match the expected one is skipped rather
                        // than misread, so the rest of the stream stays aligned.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The list header sizes the array: a header count of 3 gives three
                            // strings read in stream order, and a count of 0 gives an empty array.
                            this.payload = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.payload[_i2] = iprot.ReadString();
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
                    // Unknown field IDs are skipped whole, so a sender that adds fields can still
                    // be read.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StoreBuyOfferResponse");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null members are left out of the output entirely, and the single TField object is reused
        // for each field written.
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
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, payload.Length));
                foreach (string _iter3 in payload)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The Stop marker closes the field list, and it is what ends Read's loop on the other
        // side.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns null when field 1 was absent from the stream that was read.
    /// </summary>
    UserProfile IUserProfileResponse.userProfile { get { return userProfile; } }
}
