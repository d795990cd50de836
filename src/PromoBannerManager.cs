using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PromoBannerManager : Singleton<PromoBannerManager>
{

	// prom banners to show (Client Data)
    private List<PromoNotificationDM> _promoNotifications;

	// user notifications seen while in game (not saved) to be sent back to the server
    private List<string> seenPromoNotifications = new List<string>();

	// queue for show
	private Queue<PromoNotificationDM> _promoNotificationsQueue;

	/// <summary>
	/// Built lazily from the profile's promo ids. Only active entries found in promoNotificationsDM
	/// are included. It rebuilds only while _promoNotifications is null, and if no entry qualifies
	/// it returns the previous queue, which may be null.
	/// </summary>
	public Queue<PromoNotificationDM> promoNotificationsQueue
	{
		get
		{
			if (_promoNotifications == null && Singleton<UserProfileManager>.instance.userProfile.notifications != null 
				&& Singleton<UserProfileManager>.instance.userProfile.notifications.promoNotifications != null
				&& Singleton<UserProfileManager>.instance.userProfile.notifications.promoNotifications.Length > 0)
			{
				foreach(var promoId in Singleton<UserProfileManager>.instance.userProfile.notifications.promoNotifications)
				{
					// get the dm
					PromoNotificationDM promoDm;
					if (ClientDataModel.current.promoNotificationsDM != null 
						&& ClientDataModel.current.promoNotificationsDM.TryGetValue(promoId, out promoDm)
						&& promoDm.isActive)
					{
						// add it to the valid promo banners if it is active
						if (_promoNotifications == null)
							_promoNotifications = new List<PromoNotificationDM>();

						_promoNotifications.Add(promoDm);
					}
				}

				// sort by priority
				if (_promoNotifications != null)
				{
					// sort if there are items
					if (_promoNotifications.Count > 0)
					{
						// Ascending priority, so the lowest value is dequeued first. List.Sort is
						// unstable, so banners with equal priority may not keep profile order.
						_promoNotifications.Sort((PromoNotificationDM a, PromoNotificationDM b) => 
						{ 
							if (a.priority < b.priority) 
								return -1; 
							else if (a.priority > b.priority) 
								return 1; 
							return 0; 
						});
					}
					_promoNotificationsQueue = new Queue<PromoNotificationDM>();

					// enqueue the elements
					for (int i = 0; i < _promoNotifications.Count; i++)
					{
						_promoNotificationsQueue.Enqueue(_promoNotifications[i]);
					}
				}
			}

			return _promoNotificationsQueue;
		}
	}

	public bool isLastPromoNotification
	{
		get
		{
			// A null queue counts as already at the last banner.
			if (promoNotificationsQueue != null)
				return promoNotificationsQueue.Count <= 0;

			return true;
		}
	}

    public string[] seenPromoNotificationIds
    {
        get
        {
            if (seenPromoNotifications != null)
                return seenPromoNotifications.ToArray();

            return null;
        }
    }

    /// <summary>
    /// Duplicate ids are ignored. Sticky banners are stored in preferences under their id and never
    /// enter the per-session list sent to the server.
    /// </summary>
    public void AddPromoAsSeen(string promoNotificationId)
    {
        if (!seenPromoNotifications.Contains(promoNotificationId))
        {
            // handle the sticky banner!!
            var promoNotification = ClientDataModel.current.promoNotificationsDM.TryGetValue(promoNotificationId);

            // if this is the first time that a sticky banner appear->save it so that later it will be
            // discarded when the UI manager will try to create the queue
            if (promoNotification != null && promoNotification.isSticky)
            {
                bool isStickyBannerAlreadySeen = KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>(promoNotificationId, false);
                if (!isStickyBannerAlreadySeen)
                {
                    KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>(promoNotificationId, true);
                }
                return;
            }

            seenPromoNotifications.Add(promoNotificationId);
        }
    }

	/// <summary>
	/// A sticky banner's stored preference flag marks it as seen across sessions.
	/// </summary>
	public bool IsPromoAlreadySeen(string promoNotificationId)
	{
		if (seenPromoNotifications.IndexOf (promoNotificationId) != -1)
        {
			return true;
        }

        bool isStickyBannerAlreadySeen = KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>(promoNotificationId, false);
        if(isStickyBannerAlreadySeen)
        {
            return true;
        }

        return false;
	}

    /// <summary>
    /// Setting the list and the queue back to null makes the next promoNotificationsQueue read
    /// rebuild them from the profile, or answer null when the profile holds no promo left.
    /// </summary>
    public void ClearPromoNotifications()
    {
        if (_promoNotifications != null)
            _promoNotifications.Clear();
        
        _promoNotifications = null;
        _promoNotificationsQueue = null;
    }
}
