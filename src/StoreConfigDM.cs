/*
 * Carries store-wide settings as a Thrift struct: a list of item ids, a store id, and five integer
 * caps, times and requirements. Read decodes them field by field and skips unknown IDs and
 * mismatched types. Write encodes them back, omitting the array and the string when null but
 * always emitting the five ints. Because the ints have no null state, a config read from a stream
 * without them holds 0, and writing it then produces explicit zeros.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreConfigDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Null until field 1 is read; Read replaces the whole array rather than appending to it.
    /// </summary>
    public string[] active_arenaStoreItemIds;
    public string premium_normalStoreId;
    /// <summary>
    /// Like the four ints after it, this is 0 when its field is absent from the stream, and its
    /// value passes through Read and Write unchanged.
    /// </summary>
    public int ticketCapAmount;
    public int ticketRecoveryTime;
    public int ticketRequirementPerStage;
    public int heartCapAmount;
    public int heartRecoveryTime;

    public StoreConfigDM()
    {
    }

    /// <summary>
    /// Members are left untouched for fields the stream doesn't carry, so calling Read on a reused
    /// instance can mix old and new values.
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            // The list header gives the element count. With a count of 2, the
                            // array gets two slots filled in stream order, and ReadListEnd must
                            // follow to close the container.
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            this.active_arenaStoreItemIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.active_arenaStoreItemIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.premium_normalStoreId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    // Each int field is accepted only with the I32 wire type. An I64 or a string
                    // under ID 3 is skipped and leaves ticketCapAmount at its previous value.
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.ticketCapAmount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.ticketRecoveryTime = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.ticketRequirementPerStage = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heartCapAmount = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.heartRecoveryTime = iprot.ReadI32();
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StoreConfigDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The id list is written as a List of String with its length in the header. An empty array
        // therefore still produces field 1 with count 0, while null produces no field.
        if (active_arenaStoreItemIds != null)
        {
            field.Name = "active_arenaStoreItemIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, active_arenaStoreItemIds.Length));
                foreach (string _iter3 in active_arenaStoreItemIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // Only a null store id is omitted; any non-null string, whatever its content, is written
        // as field 2.
        if (premium_normalStoreId != null)
        {
            field.Name = "premium_normalStoreId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(premium_normalStoreId);
            oprot.WriteFieldEnd();
        }
        // From here on, every int is written unconditionally with IDs 3 to 7, matching the cases
        // in Read. Changing an ID on one side without the other would make that field be skipped
        // on reading.
        field.Name = "ticketCapAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ticketCapAmount);
        oprot.WriteFieldEnd();
        field.Name = "ticketRecoveryTime";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ticketRecoveryTime);
        oprot.WriteFieldEnd();
        field.Name = "ticketRequirementPerStage";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ticketRequirementPerStage);
        oprot.WriteFieldEnd();
        field.Name = "heartCapAmount";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heartCapAmount);
        oprot.WriteFieldEnd();
        field.Name = "heartRecoveryTime";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(heartRecoveryTime);
        oprot.WriteFieldEnd();
        // Stop follows field 7 so a reader's loop ends after the last setting.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
