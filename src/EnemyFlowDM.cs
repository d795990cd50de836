/*
 * Describes an enemy flow: its own ID, a monster ID and an ordered list of nested EnemyFlowTimeDM
 * structs, serialized under field IDs 1, 2 and 3. Read creates each list element and lets that
 * element's Read consume its bytes from the shared protocol before moving to the next. Write
 * likewise calls each element's Write in order. Null strings or a null array are left out of the
 * output, and unknown or mistyped fields are skipped on input.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EnemyFlowDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string monsterId;
    public EnemyFlowTimeDM[] enemyFlowTimes;

    public EnemyFlowDM()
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
                        this.monsterId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array is sized from the header count, so a count of 2 makes the
                            // loop build two elements and call Read twice before ReadListEnd.
                            this.enemyFlowTimes = new EnemyFlowTimeDM[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                // Each slot gets a new instance before Read, because a newly
                                // allocated array holds only nulls.
                                this.enemyFlowTimes[_i2] = new EnemyFlowTimeDM();
                                this.enemyFlowTimes[_i2].Read(iprot);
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnemyFlowDM");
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
        if (monsterId != null)
        {
            field.Name = "monsterId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(monsterId);
            oprot.WriteFieldEnd();
        }
        if (enemyFlowTimes != null)
        {
            field.Name = "enemyFlowTimes";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // Elements are declared as Struct so a reader parses each one as a nested struct.
                // Every entry is dereferenced to call Write, so the array must hold no null
                // elements.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, enemyFlowTimes.Length));
                foreach (EnemyFlowTimeDM _iter3 in enemyFlowTimes)
                {
                    _iter3.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The Stop marker comes after the last optional field, so it is written even when all
        // three fields were null.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
