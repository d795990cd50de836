/*
 * Maps two strings, an int and a list of RankUpReqDetailDM structs to and from Thrift fields 1 to
 * 4. Read fills each field by ID and wire type. It hands each list element to
 * RankUpReqDetailDM.Read on the same protocol, so nested structs are consumed in place from the
 * one stream. Write mirrors this, calling each element's Write between the list's begin and end.
 * Null strings and a null array are left out of the output, while reqTowerLevel is always written.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TowerUpgradeDataDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string skillId;
    public int reqTowerLevel;
    public RankUpReqDetailDM[] towerUpgradeCosts;

    public TowerUpgradeDataDM()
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
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.skillId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.reqTowerLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The element type in the list header is not checked; every element is
                            // read as a RankUpReqDetailDM struct.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is sized from the header's count, so an empty list gives
                            // an empty array, not null. An absent or mistyped field 4 leaves the
                            // field as it was.
                            this.towerUpgradeCosts = new RankUpReqDetailDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                // Each slot needs a new object before Read, because a fresh array
                                // holds only nulls.
                                this.towerUpgradeCosts[_i2] = new RankUpReqDetailDM();
                                this.towerUpgradeCosts[_i2].Read(iprot);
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
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TowerUpgradeDataDM");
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
        if (skillId != null)
        {
            field.Name = "skillId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(skillId);
            oprot.WriteFieldEnd();
        }
        field.Name = "reqTowerLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(reqTowerLevel);
        oprot.WriteFieldEnd();
        // A null array drops field 4 entirely, whereas an empty array writes a list with a count
        // of 0. These read back as null and as an empty array respectively.
        if (towerUpgradeCosts != null)
        {
            field.Name = "towerUpgradeCosts";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            {
                // The header declares Struct elements and uses the array length as the count.
                // Every entry is then written in order, so the array must hold no null entries, or
                // the Write call on one throws.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, towerUpgradeCosts.Length));
                foreach (RankUpReqDetailDM _iter3 in towerUpgradeCosts)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
