// Stands in for the ELAN local-notifications plug-in (ELANManager): there is no phone here, so a
// scheduled notification is kept in a list (one per ID: a later one with the same ID replaces it)
// and logged; CancelAllNotifications clears the list.
using System.Collections.Generic;
using UnityEngine;

public static class ELANManager
{
    private static readonly List<ELANNotification> scheduled = new List<ELANNotification>();

    public static void CancelAllNotifications()
    {
        Debug.Log("ELANManager.CancelAllNotifications: " + scheduled.Count + " cancelled");
        scheduled.Clear();
    }

    internal static void Schedule(ELANNotification notification)
    {
        scheduled.RemoveAll(n => n.ID == notification.ID);
        scheduled.Add(notification);
        Debug.Log("ELANManager: notification " + notification.ID + " '" + notification.title + "' in "
                  + notification.delay + " " + notification.delayTypeTime + ": " + notification.message);
    }
}
