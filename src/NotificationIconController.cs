/*
 * Shows or hides a notification badge based on profile or promo data. In automatic mode, Start
 * evaluates the badge once using the inspector id. In manual mode the badge stays hidden unless
 * UpdateDisplay has already run. Every UpdateDisplay call re-evaluates with the id passed in,
 * which also overwrites idToCheck.
 */
using System.Linq;
using UnityEngine;



public class NotificationIconController : MonoBehaviour
{
    public NotificationIconType type;
    public string idToCheck;
    public bool manualUpdate;

    /// <summary>
    /// Tells Start that an earlier UpdateDisplay call has already set the badge, so Start must not
    /// hide it.
    /// </summary>
    private bool manuallyUpdated;

    void Start()
    {
        if (!manualUpdate)
        {
            UpdateDisplayAutomatically(idToCheck);
        }
        else if (!manuallyUpdated)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void UpdateDisplayAutomatically(string idToCheck)
    {
        if (this.gameObject == null)
        {
            return;
        }
        
        this.idToCheck = idToCheck;
        var shouldShow = false;

        switch (type)
        {
            case NotificationIconType.TOWER_UPGRADE:
                var notifications = Singleton<UserProfileManager>.instance.userProfile.notifications;
                if (notifications != null && notifications.towerUpgradeNotifications != null && notifications.towerUpgradeNotifications.Length > 0)
                {
                    // With an id, the badge shows only if that tower id is among the upgrade
                    // notifications. An empty id shows it for any pending upgrade.
                    if (!string.IsNullOrEmpty(idToCheck))
                    {
                        var towerIdInNotifications = notifications.towerUpgradeNotifications.Where(towerId => towerId == this.idToCheck).FirstOrDefault();
                        shouldShow = !string.IsNullOrEmpty(towerIdInNotifications);
                    }
                    else
                    {
                        shouldShow = true;
                    }
                }
                break;

            case NotificationIconType.PROMO:
                if (Singleton<PromoBannerManager>.instance != null && Singleton<PromoBannerManager>.instance.promoNotificationsQueue != null && Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Count > 0)
                {
                    // Only the front of the queue is checked; the badge shows unless that promo
                    // has already been seen.
                    var promo = Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Peek();

                    shouldShow = promo != null && !Singleton<PromoBannerManager>.instance.IsPromoAlreadySeen(promo.promoNotificationId);
                }
                break;

			default:
                Log.Warning("Notification of type {0} is not implemented yet with this component [NotificationIconController].", type);
                break;
        }
        // Unknown types and missing data leave shouldShow false, so the badge is hidden.
        this.gameObject.SetActive(shouldShow);
    }

    /// <summary>
    /// The default of null means that, for tower upgrades, any notification counts.
    /// </summary>
    public void UpdateDisplay(string idToCheck = null)
    {
        manuallyUpdated = true;
        UpdateDisplayAutomatically(idToCheck);
    }
}
