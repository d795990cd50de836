/*
 * Records a tutorialEventId string with a 64-bit completedTs and maps them to and from Thrift
 * struct fields 1 and 2. Read fills matching fields in place until the Stop marker and skips
 * unknown or mistyped ones. Write drops a null tutorialEventId but always writes completedTs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TutorialEvent : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string tutorialEventId;
    /// <summary>
    /// A long has no absent state. A missing field 2 leaves the prior value, which is 0 on a new
    /// instance, and an unset value is sent as 0.
    /// </summary>
    public long completedTs;

    public TutorialEvent()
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
                        this.tutorialEventId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    // Only an I64 wire value fills completedTs. An I32 arriving under id 2 is
                    // skipped, not widened, so the member keeps its earlier value.
                    if (field.Type == Thrift.Protocol.TType.I64)
                    {
                        this.completedTs = iprot.ReadI64();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TutorialEvent");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (tutorialEventId != null)
        {
            field.Name = "tutorialEventId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(tutorialEventId);
            oprot.WriteFieldEnd();
        }
        field.Name = "completedTs";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(completedTs);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
