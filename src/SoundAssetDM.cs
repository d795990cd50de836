/*
 * Describes one sound asset record and serializes it as Thrift fields 1 to 5: a key id, an asset
 * name, a bundle number and two timing floats. Read accepts fields in any order and sets only
 * those whose wire type matches, skipping the rest. Write leaves out a null id or name and always
 * writes the three value fields, widening the floats to doubles.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SoundAssetDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string id;
    public string soundAssetName;
    /// <summary>
    /// Defaults to 0 on a new instance and is written even if never set, so a reader always
    /// receives a number for it.
    /// </summary>
    public int soundAssetBundleId;
    /// <summary>
    /// Both timing floats are read from doubles and narrowed, so a value like 0.3 sent as a double
    /// returns as the nearest float, 0.300000011920929.
    /// </summary>
    public float delaySeconds;
    public float loopDuration;

    public SoundAssetDM()
    {
    }

    /// <summary>
    /// Missing fields keep their current values. On a fresh instance that means null strings and
    /// zeros.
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
                        this.soundAssetName = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.soundAssetBundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.delaySeconds = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.Double)
                    {
                        this.loopDuration = (float)iprot.ReadDouble();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Ids above 5 and any other unknown ids are skipped whole, so the read stays in
                // step.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SoundAssetDM");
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
        if (soundAssetName != null)
        {
            field.Name = "soundAssetName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(soundAssetName);
            oprot.WriteFieldEnd();
        }
        // From here every field is written without a null check, since value types always hold a
        // value.
        field.Name = "soundAssetBundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(soundAssetBundleId);
        oprot.WriteFieldEnd();
        field.Name = "delaySeconds";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(delaySeconds);
        oprot.WriteFieldEnd();
        field.Name = "loopDuration";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(loopDuration);
        oprot.WriteFieldEnd();
        // The stop marker closes the field list that Read loops over.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
