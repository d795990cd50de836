/*
 * Gathers five groups of notifications: hero, promo and tower-upgrade entries as string lists, a
 * flag for the normal store, and a list of NotificationReward structs. It reads and writes them as
 * a Thrift struct with fields 1 to 5, and the rewards are nested structs handled by
 * NotificationReward's own Read and Write. The array fields start as empty arrays rather than
 * null, so a message that lacks a list leaves an empty array in place. Callers can then use Length
 * without a null check unless something sets a list to null. Write always emits the flag and emits
 * each list unless it is null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Notifications : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Because the arrays start empty, a fresh object writes all four lists as lists with a count
    /// of 0 instead of leaving them out.
    /// </summary>
    public string[] heroNotification = new string[0];
    public bool normalStoreNotification;
    public NotificationReward[] rewardNotification = new NotificationReward[0];
    public string[] promoNotifications = new string[0];
    public string[] towerUpgradeNotifications = new string[0];

    public Notifications()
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
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // A received list replaces the default array; it is not merged with
                            // what was there.
                            this.heroNotification = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.heroNotification[_i2] = iprot.ReadString();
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
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        // A Bool under ID 2 sets the flag. Any other type under ID 2 is skipped,
                        // and the flag keeps its value, which is false on a fresh object.
                        this.normalStoreNotification = iprot.ReadBool();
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
                            Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                            // Each element is a new NotificationReward that reads its own struct,
                            // from struct begin to its Stop marker, before the next element
                            // starts. With a count of 3, the loop creates three objects and leaves
                            // the protocol just after the third.
                            this.rewardNotification = new NotificationReward[_list3.Count];
                            for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                            {
                                this.rewardNotification[_i4] = new NotificationReward();
                                this.rewardNotification[_i4].Read(iprot);
                            }
                            iprot.ReadListEnd();
                        }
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
                            // promoNotifications here and towerUpgradeNotifications below are read
                            // the same way as heroNotification: the list header, then that many
                            // strings, then the list end.
                            Thrift.Protocol.TList _list5 = iprot.ReadListBegin();
                            this.promoNotifications = new string[_list5.Count];
                            for (int _i6 = 0; _i6 < _list5.Count; ++_i6)
                            {
                                this.promoNotifications[_i6] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list7 = iprot.ReadListBegin();
                            this.towerUpgradeNotifications = new string[_list7.Count];
                            for (int _i8 = 0; _i8 < _list7.Count; ++_i8)
                            {
                                this.towerUpgradeNotifications[_i8] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                // Unknown IDs are skipped whole, including nested structs and lists, so later
                // known fields are still read correctly.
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
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Notifications");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // A list is left out only when its array is null. With the empty-array defaults, the
        // output has all five fields unless a caller sets one to null.
        if (heroNotification != null)
        {
            field.Name = "heroNotification";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, heroNotification.Length));
                foreach (string _iter9 in heroNotification)
                {
                    oprot.WriteString(_iter9);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        // The flag is a bool, so it is always written, false included.
        field.Name = "normalStoreNotification";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(normalStoreNotification);
        oprot.WriteFieldEnd();
        if (rewardNotification != null)
        {
            field.Name = "rewardNotification";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // The list header declares Struct elements and the count. Each element must be
                // non-null, since Write is called on it.
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, rewardNotification.Length));
                foreach (NotificationReward _iter10 in rewardNotification)
                {
                    // Each reward writes its own fields and its own Stop marker, which marks where
                    // that element ends for the reader.
                    _iter10.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (promoNotifications != null)
        {
            field.Name = "promoNotifications";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, promoNotifications.Length));
                foreach (string _iter11 in promoNotifications)
                {
                    oprot.WriteString(_iter11);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        if (towerUpgradeNotifications != null)
        {
            field.Name = "towerUpgradeNotifications";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, towerUpgradeNotifications.Length));
                foreach (string _iter12 in towerUpgradeNotifications)
                {
                    oprot.WriteString(_iter12);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}
