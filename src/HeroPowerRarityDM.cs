/*
 * Holds a hero power rarity entry as a Thrift struct with a string id, a CharacterRarity value
 * sent as an I32, and an integer treasureConversionAmount. Read matches incoming fields by ID and
 * type and skips the rest until the stop marker. Write sends id only when it is not null but
 * always sends the other two fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HeroPowerRarityDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public CharacterRarity characterRarity;
    public int treasureConversionAmount;

    public HeroPowerRarityDM()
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
                        this.id = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The I32 is cast straight to CharacterRarity, so any number read is kept,
                        // including ones the enum does not name. Write casts it back unchanged.
                        this.characterRarity = (CharacterRarity)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // Stored as a plain I32 with no range check here, so negative or zero
                        // amounts are kept as given.
                        this.treasureConversionAmount = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("HeroPowerRarityDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (id != null)
        {
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(id);
            oprot.WriteFieldEnd();
        }
        // characterRarity and treasureConversionAmount are written even when 0, so a reader always
        // receives both.
        field.Name = "characterRarity";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)characterRarity);
        oprot.WriteFieldEnd();
        field.Name = "treasureConversionAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(treasureConversionAmount);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
