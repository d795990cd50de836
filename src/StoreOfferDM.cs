/*
 * Describes one store offer as a Thrift struct with fields 1 to 15. These cover its sku, category,
 * index, level requirement, date strings, sequence ids, free-spin and info popup settings, card
 * colour and buy animation. Read and Write map each member to its field ID, omitting null strings
 * and the null array on output but always writing the ints, the bool and the two enums. The
 * properties at the end decide whether the offer is currently valid and available by comparing
 * startTimeTs and endTimeTs with TimeUtility.ServerTs and checking the loaded profile's level.
 * Those two timestamps are not among the serialized fields, so Read never sets them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StoreOfferDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public string sku;
    public string categoryId;
    public int index;
    /// <summary>
    /// Compared with the profile's level in IsAvailable. A value of 0 lets any player through,
    /// including when no profile is loaded.
    /// </summary>
    public int minPlayerLevel;
    /// <summary>
    /// Read and written as a plain string; the time checks below use startTimeTs and endTimeTs, not
    /// this field.
    /// </summary>
    public string startDate;
    public string endDate;
    public string[] sequenceIds;
    /// <summary>
    /// Carried as-is in field 8; nothing here interprets its unit.
    /// </summary>
    public int freeSpinResetTime;
    public string freeSpinNotificationTitle;
    public string freeSpinNotificationMessage;
    public bool showInfoPopup;
    public string customInfoPopupAssetPath;
    public int customInfoPopupBundleId;
    /// <summary>
    /// Travels on the wire as the enum's underlying int in field 14.
    /// </summary>
    public PrefabColor prefabColor;
    public BuyAnimation buyAnimation;
    /// <summary>
    /// Not among the serialized fields. Read never assigns it, so after decoding it stays 0, which
    /// IsInValidTime treats as having no start bound.
    /// </summary>
    public long startTimeTs;
    /// <summary>
    /// Read never sets this field either; while it is 0, HasExpired is always false.
    /// </summary>
    public long endTimeTs;

    public StoreOfferDM()
    {
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
        // Members keep their prior values for any field absent from the stream. On a new object,
        // that means null for the strings and the array, false for showInfoPopup, and 0 for the
        // ints, enums and timestamps.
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
                        this.sku = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.categoryId = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 3:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.index = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.minPlayerLevel = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.startDate = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.endDate = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.List)
                    {
                        {
                            Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                            // The array length comes from the list header; for example, a count of
                            // 3 reads three ids into slots 0, 1 and 2.
                            this.sequenceIds = new string[_list1.Count];
                            for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
                            {
                                this.sequenceIds[_i2] = iprot.ReadString();
                            }
                            iprot.ReadListEnd();
                        }
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.freeSpinResetTime = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.freeSpinNotificationTitle = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.freeSpinNotificationMessage = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    // Only a Bool wire type sets showInfoPopup. An I32 under ID 11 is skipped,
                    // which leaves it false on a new instance.
                    if (field.Type == Thrift.Protocol.TType.Bool)
                    {
                        this.showInfoPopup = iprot.ReadBool();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.String)
                    {
                        this.customInfoPopupAssetPath = iprot.ReadString();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        this.customInfoPopupBundleId = iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The wire int is cast to PrefabColor without a range check, as C# enum
                        // casts allow, so a number outside the enum's members is kept as that
                        // number.
                        this.prefabColor = (PrefabColor)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 15:
                    if (field.Type == Thrift.Protocol.TType.I32)
                    {
                        // The buy animation uses the same cast, and Write casts it back to int, so
                        // the number round-trips unchanged.
                        this.buyAnimation = (BuyAnimation)iprot.ReadI32();
                    }
                    else
                    {
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default:
                    // Unknown IDs, including any above 15, are skipped.
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("StoreOfferDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Null strings are omitted, while the ints, the bool and the enums below are always
        // written because they have no null state.
        if (sku != null)
        {
            field.Name = "sku";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(sku);
            oprot.WriteFieldEnd();
        }
        if (categoryId != null)
        {
            field.Name = "categoryId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(categoryId);
            oprot.WriteFieldEnd();
        }
        // Written even at 0, so a default index becomes an explicit field 3 on output.
        field.Name = "index";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(index);
        oprot.WriteFieldEnd();
        field.Name = "minPlayerLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(minPlayerLevel);
        oprot.WriteFieldEnd();
        if (startDate != null)
        {
            field.Name = "startDate";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(startDate);
            oprot.WriteFieldEnd();
        }
        if (endDate != null)
        {
            field.Name = "endDate";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(endDate);
            oprot.WriteFieldEnd();
        }
        // An empty array still writes field 7 with count 0; only null omits it.
        if (sequenceIds != null)
        {
            field.Name = "sequenceIds";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, sequenceIds.Length));
                foreach (string _iter3 in sequenceIds)
                {
                    oprot.WriteString(_iter3);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
        }
        field.Name = "freeSpinResetTime";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(freeSpinResetTime);
        oprot.WriteFieldEnd();
        if (freeSpinNotificationTitle != null)
        {
            field.Name = "freeSpinNotificationTitle";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(freeSpinNotificationTitle);
            oprot.WriteFieldEnd();
        }
        if (freeSpinNotificationMessage != null)
        {
            field.Name = "freeSpinNotificationMessage";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(freeSpinNotificationMessage);
            oprot.WriteFieldEnd();
        }
        field.Name = "showInfoPopup";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(showInfoPopup);
        oprot.WriteFieldEnd();
        if (customInfoPopupAssetPath != null)
        {
            field.Name = "customInfoPopupAssetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(customInfoPopupAssetPath);
            oprot.WriteFieldEnd();
        }
        field.Name = "customInfoPopupBundleId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(customInfoPopupBundleId);
        oprot.WriteFieldEnd();
        field.Name = "prefabColor";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        // Enums go out as their int value under the I32 type, matching the cast in Read.
        oprot.WriteI32((int)prefabColor);
        oprot.WriteFieldEnd();
        field.Name = "buyAnimation";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)buyAnimation);
        oprot.WriteFieldEnd();
        // Field 15 is the last one, and the Stop that follows ends a reader's loop here.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }

    /// <summary>
    /// True once server time reached the end date. An offer without an end date never expires.
    /// </summary>
    public bool HasExpired
    {
        // Recomputed from the current server time on every access, so the answer changes as time
        // passes without any stored flag.
        get
        {
            // With endTimeTs 1000 and ServerTs 1000 the result is true, since the end moment
            // itself counts as expired; ServerTs 999 gives false. When endTimeTs is 0, the &&
            // short-circuits and the server time is not read.
            return endTimeTs != 0 && TimeUtility.ServerTs >= endTimeTs;
        }
    }

    /// <summary>
    /// Started (no start date, or server time at or past it) and not expired.
    /// </summary>
    public bool IsInValidTime
    {
        get
        {
            // The window includes its start and excludes its end. With start 500 and end 1000,
            // ServerTs 500 is valid, while 499 and 1000 are not. A start of 0 skips the lower
            // bound.
            return (startTimeTs == 0 || startTimeTs <= TimeUtility.ServerTs) && !HasExpired;
        }
    }

    /// <summary>
    /// In its time window and the player's level is at least minPlayerLevel (level 0 while no profile
    /// is loaded).
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            // Checked first, so an offer outside its window is rejected without touching the
            // profile manager.
            if (!IsInValidTime)
            {
                return false;
            }
            // The profile is fetched through the singleton manager on each access, so availability
            // follows whichever profile is currently loaded.
            UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
            // A missing profile or missing basic data counts as level 0. In that case
            // minPlayerLevel 0 passes, while minPlayerLevel 5 fails until a profile with level 5
            // or more is loaded.
            int level = (profile != null && profile.basicUserData != null) ? profile.basicUserData.level : 0;
            return level >= minPlayerLevel;
        }
    }
}
