/*
 * Schedules pending reminder notifications first, then quits the application.
 */
using UnityEngine;

public static class QuitUtility 
{
	public static void Quit()
	{
		NotificationManager.PushRemainingNotifications ();
		Application.Quit ();
	}
}
