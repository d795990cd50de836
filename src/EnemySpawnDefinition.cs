/*
 * Holds one spawn entry, a time and a flag, and reads it from or writes it to a Thrift protocol.
 * EnemyFlowDefinition reads and writes each element of its enemySpawns list through these two
 * methods.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EnemySpawnDefinition : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public float time;
    public bool doesDropBattEnergy;

    public EnemySpawnDefinition()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        iprot.ReadStructBegin();
        while (true)
        {
            Thrift.Protocol.TField field = iprot.ReadFieldBegin();
            // Field order on the wire does not matter, because each field is matched by its ID. A
            // repeated ID simply overwrites the earlier value.
            if (field.Type == Thrift.Protocol.TType.Stop)
            {
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        // Read as a double and cast to float, matching Write, which widens time to
                        // double.
                        this.time = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    // A field 2 that arrives with a type other than Bool is skipped. That leaves
                    // doesDropBattEnergy at its previous value, which is false on a new object.
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.doesDropBattEnergy = iprot.ReadBool();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnemySpawnDefinition");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        field.Name = "time";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(time);
        oprot.WriteFieldEnd();
        field.Name = "doesDropBattEnergy";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(doesDropBattEnergy);
        oprot.WriteFieldEnd();
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
