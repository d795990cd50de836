/*
 * Holds one resource-cap record and moves it to and from a Thrift protocol stream. Read walks the
 * incoming fields in whatever order they arrive, matching each by numeric ID and wire type. Write
 * emits them in ID order 1 to 5 and then a stop marker. The two string fields are sent only when
 * non-null, while the numeric fields are always sent, so after a round trip an unset string is
 * still null and an unset number arrives as 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ResourceCapDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public int cap;
    public int costForNextLevel;
    public string next_resourceCapId;
    public float resourceRefillRatio;

    public ResourceCapDM()
    {
    }

    /// <summary>
    /// Assigns only the fields present in the stream. An absent field keeps the value the object
    /// already held, so a reused instance can mix old and new data.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // A field of type Stop ends the struct, and it is the loop's only exit.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        // A known ID with an unexpected wire type is consumed and discarded rather
                        // than read, which keeps the stream aligned on the next field header.
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.cap = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.costForNextLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.next_resourceCapId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // The double on the wire is narrowed to float here and widened again in
                        // Write, so 0.1 comes back as 0.100000001490116.
                        this.resourceRefillRatio = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown field IDs are skipped whole, so a stream carrying extra fields still
                    // parses.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ResourceCapDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A null id is left out entirely, and a reader of the result leaves its own id untouched.
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        // cap and costForNextLevel have no null state and are written even when 0.
        field.Name = "cap";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(cap);
        oprot.WriteFieldEnd();
        field.Name = "costForNextLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(costForNextLevel);
        oprot.WriteFieldEnd();
        if (next_resourceCapId != null)
        {
            field.Name = "next_resourceCapId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(next_resourceCapId);
            oprot.WriteFieldEnd();
        }
        field.Name = "resourceRefillRatio";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(resourceRefillRatio);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
