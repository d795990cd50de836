/*
 * Schedules local notifications through the ELAN SDK, each under a fixed numeric ID, with a delay
 * measured against server time. PushRemainingNotifications reads the user profile and
 * ClientDataModel.current and works out when each reminder falls due: retention messages, ticket
 * and heart refills, the daily bonus, the earliest free gacha spin, and daily and weekly task
 * resets. Each delay that is in the future and passes its checks goes to
 * SendDelayedNotificationInSeconds, directly or through the hours variant. ClearAllNotifications
 * cancels everything scheduled, and QuitUtility runs the push step just before the app quits.
 */
using UnityEngine;
using LCDSDK;
using System.Linq;
using System;

public class NotificationManager
{

	/// <summary>
	/// Shared by every send; each call replaces it with a new object before sending, so it only
	/// holds the last notification built.
	/// </summary>
	private static ELANNotification androidNotification;

	// Notification IDs for ELAN
	public static string HEART_MESSAGE_ID = "101";
	/// <summary>
	/// Each ID must be a numeric string, because SendDelayedNotificationInSeconds turns it into an
	/// int with int.Parse.
	/// </summary>
	public static string STORE_MESSAGE_ID = "111";
	public static string TICKET_MESSAGE_ID = "1010";
	public static string DAILY_BONUS_MESSAGE_ID = "10101";
    public static string DAILY_TASK_MESSAGE_ID = "101010";
    public static string WEEKLY_TASK_MESSAGE_ID = "101011";

	/// <summary>
	/// Builds one notification with sound and vibration on and sends it at once; the other
	/// scheduling paths in this class end up here.
	/// </summary>
	public static void SendDelayedNotificationInSeconds(string id, string title, string message, double delayInSeconds)
	{
		androidNotification = new ELANNotification ();
		// int.Parse throws on text that is not a whole number or is beyond int range, so no
		// notification is sent for such an ID.
		androidNotification.ID = int.Parse (id);
		Debug.Log ("ELANNotification -> CREATED NOTIFICATION WITH ID " + androidNotification.ID);
		// The cast drops the fraction, so 1800.9 seconds is scheduled as 1800.
		androidNotification.delay = (int)delayInSeconds; //time in seconds
		androidNotification.message = message;
		androidNotification.title = title;
		androidNotification.delayTypeTime = EnumTimeType.deltaseconds;

		androidNotification.useSound = true;
		androidNotification.useVibration = true;
		androidNotification.fullClassName = "com.unity3d.player.UnityPlayerNativeActivity"; // full name class that you want to be called for deeplink when intent launches back your app
		androidNotification.send ();
	}

	public static void SendDelayedNotificationInHours(string id, string title, string message, double delayInHours)
	{
		// Converts to seconds before the shared path, so 1.5 hours becomes 5400 seconds.
		SendDelayedNotificationInSeconds (id, title, message, delayInHours * 3600);
	}

	public static void ClearAllNotifications()
	{
		// Returns without cancelling anything while client data or its retention message table is
		// not loaded.
		if (ClientDataModel.current == null || ClientDataModel.current.retentionMessageDM == null)
			return;

		ELANManager.CancelAllNotifications ();
	}

	/// <summary>
	/// Needs a loaded user profile and client data; without either, it returns before scheduling
	/// anything.
	/// </summary>
	public static void PushRemainingNotifications()
	{
		UserProfile userProf = Singleton<UserProfileManager>.instance.userProfile;
		ClientDataModel dm = ClientDataModel.current;

		if (userProf == null || dm == null)
			return;

		if (userProf.basicUserData != null) {
			
			// Server time, not the device clock, is the reference point for every delay below.
			DateTime serverTime = TimeUtility.CreateDateFromTS (TimeUtility.ServerTs);

			// retention messages
			if (dm.retentionMessageDM != null) {
				DateTime registrationTime = TimeUtility.CreateDateFromTS (userProf.basicUserData.registrationTs);
				TimeSpan suBetweenTimes = serverTime - registrationTime;

				foreach (var kvp in dm.retentionMessageDM) {
					// Only messages whose hour mark is still ahead are scheduled: with
					// hoursFromRegistering 48 and 30 hours since registration, the wait is 18
					// hours, or 64800 seconds.
					if (kvp.Value.hoursFromRegistering > suBetweenTimes.TotalHours) {
						
						string msg = Singleton<AppLocalization>.instance.Get (kvp.Value.messageKey);
						string title = Singleton<AppLocalization>.instance.Get (kvp.Value.messageTitle);

						double hoursToWait = kvp.Value.hoursFromRegistering - suBetweenTimes.TotalHours;

						// The table key doubles as the notification ID, so retention keys must
						// also be numeric strings.
						SendDelayedNotificationInHours (kvp.Key, title, msg, hoursToWait);
					}
				}
			}

			// tickets

			UserCurrency userCurrency = null;

			// Runs only when the user holds a ticket entry; the refill message text is used as
			// both title and body.
			if (dm.generalConfigDM != null 
				&& dm.storeConfigDM != null
				&& userProf != null
				&& userProf.currencies.TryGetValue ((int)Currency.TICKET, out userCurrency)) {


				string msg = Singleton<AppLocalization>.instance.Get (dm.generalConfigDM.ticketRefill_LocalizationId);


				// time between now and lastFreeTicketTs
				DateTime registrationTime = TimeUtility.CreateDateFromTS (userProf.basicUserData.lastFreeTicketTs);
				TimeSpan suBetweenTimes = serverTime - registrationTime;

				// How much SHOULD I HAVE
				var totalTicketsSeconds = (dm.storeConfigDM.ticketCapAmount - userCurrency.amount) * dm.storeConfigDM.ticketRecoveryTime * 60;
				// Recovery time is multiplied by 60, so it is read as minutes: cap 5, amount 3 and
				// 20 minutes each gives 2400 seconds, and 600 seconds since the last free ticket
				// leaves 1800.
				var timeToWait = totalTicketsSeconds - suBetweenTimes.TotalSeconds;

				// At or above the cap the total is zero or negative, so nothing is scheduled.
				if(timeToWait > 0)
					SendDelayedNotificationInSeconds (TICKET_MESSAGE_ID, msg, msg, timeToWait);
			}



			// hearts

			if (dm.generalConfigDM != null 
				&& dm.storeConfigDM != null
				&& userProf != null
				&& userProf.currencies.TryGetValue ((int)Currency.HEART, out userCurrency)) {
				

				string msg = Singleton<AppLocalization>.instance.Get (dm.generalConfigDM.heartRefill_LocalizationId);

				// time between now and lastFreeHeartTs
				DateTime registrationTime = TimeUtility.CreateDateFromTS (userProf.basicUserData.lastFreeHeartTs);
				TimeSpan suBetweenTimes = serverTime - registrationTime;

				// How much SHOULD I HAVE
				var totalTicketsSeconds = (dm.storeConfigDM.heartCapAmount - userCurrency.amount) * dm.storeConfigDM.heartRecoveryTime * 60;
				// Same formula as tickets, using heart cap, heart recovery minutes and the last
				// free heart time.
				var timeToWait = totalTicketsSeconds - suBetweenTimes.TotalSeconds;

				if(timeToWait > 0)
					SendDelayedNotificationInSeconds (HEART_MESSAGE_ID, msg, msg, timeToWait);
			}

            // daily bonus
            long nextDailyBonusTs = Singleton<DailyLoginManager>.instance.NextDayTs();

            // Either text is enough on its own; the missing one is sent as an empty string rather
            // than a localized key.
            bool hasNotificationTitle = dm.dailyBonusConfigDM != null && !string.IsNullOrEmpty(dm.dailyBonusConfigDM.dailyBonusPushNotificationTitle);
            bool hasNotificationMessage = dm.dailyBonusConfigDM != null && !string.IsNullOrEmpty(dm.dailyBonusConfigDM.dailyBonusPushNotificationMessage);

            if(dm.dailyBonusConfigDM != null && (hasNotificationTitle || hasNotificationMessage)) // Non Ã¨ null e c'Ã¨ almeno un campo
            {
                // Zero or negative timestamps from NextDayTs are skipped.
                if (nextDailyBonusTs > 0)
                {
                    DateTime actBonus = TimeUtility.CreateDateFromTS(nextDailyBonusTs);

                    // A bonus time already reached is not scheduled.
                    if (actBonus > serverTime)
                    {
                        TimeSpan suBetweenTimes = actBonus - serverTime;

                        string title = hasNotificationTitle ? Singleton<AppLocalization>.instance.Get(dm.dailyBonusConfigDM.dailyBonusPushNotificationTitle) : string.Empty;
                        string msg = hasNotificationMessage ? Singleton<AppLocalization>.instance.Get(dm.dailyBonusConfigDM.dailyBonusPushNotificationMessage) : string.Empty;
                        
						SendDelayedNotificationInSeconds(DAILY_BONUS_MESSAGE_ID, title, msg, suBetweenTimes.TotalSeconds);
                    }
                }
            }

            // store_offer_free_gacha

            Log.Debug("Free gacha notification -> checking if there are valid store offers: [{0}]", ClientDataModel.validStoreOffers.Count);

            // Only one free gacha notification is scheduled, under the shared STORE_MESSAGE_ID:
            // the offer whose free spin resets soonest.
            if(ClientDataModel.current.storeOffersDM != null && ClientDataModel.current.storeOffersDM.Count > 0)
            {
                // Starts at double.MaxValue so the first valid candidate always wins the
                // comparison.
                double theCandidatesDelayInSeconds = double.MaxValue;
                StoreOfferDM winningStoreOffersDM = null; 

                foreach(StoreOfferDM storeOffer in ClientDataModel.current.storeOffersDM.Values)
                {
                    if (storeOffer.HasExpired)
                        continue;
                    
                    Log.Debug("Free gacha notification -> storeOffer.freeSpinResetTime: {0}, {1}", storeOffer.freeSpinResetTime, storeOffer.sku);

                    // Offers with no reset interval or no message text never become candidates.
                    if (storeOffer.freeSpinResetTime > 0 && !string.IsNullOrEmpty(storeOffer.freeSpinNotificationMessage))
                    {
                        long lastFreeGachaTimestamp = Singleton<UserProfileManager>.instance.GetLastFreeGachaTimestamp(storeOffer.sku);

                        // A value of -1 means no free spin is recorded for this offer, so no reset
                        // time can be worked out.
                        if (lastFreeGachaTimestamp == -1)
                        {
                            Log.Debug("Free gacha notification -> No last free gacha timestamp! Skip!");
                        }
                        else
                        {
                            // Timestamps are in milliseconds: a 24-hour reset adds 24 × 3,600,000
                            // to the last spin time, and the gap to server time is divided by 1000
                            // to get seconds.
                            long candidateNotificationTs = lastFreeGachaTimestamp + ((long)(storeOffer.freeSpinResetTime) * TimeUtility.OneHourInMilliseconds);
                            double notificationInSeconds = (candidateNotificationTs - TimeUtility.ServerTs) / 1000d;

                            Log.Debug("Free gacha notification -> lastFreeGachaTs: {0}, notificationTsCandidate: {1}, seconds in future: {2}", lastFreeGachaTimestamp, candidateNotificationTs, notificationInSeconds);

                            // Resets already in the past are ignored.
                            if ( candidateNotificationTs > TimeUtility.ServerTs )
                            {
                                Log.Debug("Free gacha notification -> COMPARING POSSIBLE CANDIDATE : seconds of delay: {0}, SKU: {1}, previous candidate seconds of delay: {2} ", notificationInSeconds, storeOffer.sku, theCandidatesDelayInSeconds);

                                // The comparison is strict, so when two offers tie, the one met
                                // first keeps the slot.
                                if (notificationInSeconds < theCandidatesDelayInSeconds)
                                {
                                    Log.Debug("Free gacha notification -> SAVING POSSBILE CANDIDATE : seconds of delay: {0}, SKU: {1}", notificationInSeconds, storeOffer.sku);

                                    theCandidatesDelayInSeconds = notificationInSeconds;
                                    winningStoreOffersDM = storeOffer;
                                }    
                            }
                        }
                    }
                }

                if(winningStoreOffersDM != null)
                {
                    Log.Debug("Free gacha notification -> REGISTERING NOTIFICATION!!! seconds of delay: {0}, SKU: {1}", theCandidatesDelayInSeconds, winningStoreOffersDM.sku);
                    // Title and body are localized from the winning offer's keys at send time.
                    SendDelayedNotificationInSeconds(STORE_MESSAGE_ID, Singleton<AppLocalization>.instance.Get(winningStoreOffersDM.freeSpinNotificationTitle), Singleton<AppLocalization>.instance.Get(winningStoreOffersDM.freeSpinNotificationMessage), theCandidatesDelayInSeconds);
                }
            }

            // player tasks
            if (userProf.basicUserData.level >= dm.generalConfigDM.playerTaskUnlockLevel 
                && dm.playerTasksDM != null
                && dm.playerTaskCategoriesDM != null)
            {
                // daily
                TimeSpan suBetweenTimes = TimeUtility.CreateDateFromTS(userProf.basicUserData.nextDailyTaskResetTs) - serverTime;
                // Seconds from now until the next daily reset; a reset already passed gives a
                // non-positive value and is skipped.
                double delay = suBetweenTimes.TotalSeconds;
                // Takes the first category marked DAILY; if none exists, daily reminders are
                // skipped.
                PlayerTaskCategoryDM c = dm.playerTaskCategoriesDM.Values.FirstOrDefault(category => category.playerTaskCategory == PlayerTaskCategory.DAILY);

                if (delay > 0 && c != null)
                {
                    // check if there is at least a daily task with progress in
                    bool thereIsAtLeastADailyTaskWithProgress = c.playerTaskIds.Any(t =>
                    {
                        // Task IDs the lookup returns no task for count as having no progress.
                        PlayerTaskDM p = dm.playerTasksDM.TryGetValue(t);
                        return p != null && p.GetProgressAmount(userProf.dailyPlayerTasks) > 0;
                    });
                    // The reset reminder is sent only when at least one daily task has progress
                    // above zero.
                    if (thereIsAtLeastADailyTaskWithProgress)
                    {
                        string msg = Singleton<AppLocalization>.instance.Get(c.resetPushNotification);
                        SendDelayedNotificationInSeconds(DAILY_TASK_MESSAGE_ID, msg, msg, delay);
                    }
                }

                // weekly
                suBetweenTimes = TimeUtility.CreateDateFromTS(userProf.basicUserData.nextWeeklyTaskResetTs) - serverTime;
                // Same steps as the daily block, using the weekly reset time, weekly category and
                // weekly progress.
                delay = suBetweenTimes.TotalSeconds;
                c = dm.playerTaskCategoriesDM.Values.FirstOrDefault(category => category.playerTaskCategory == PlayerTaskCategory.WEEKLY);

                if (delay > 0 && c != null)
                {
                    // check if there is at least a weekly task with progress in
                    bool thereIsAtLeastAWeeklyTaskWithProgress = c.playerTaskIds.Any(t =>
                    {
                        PlayerTaskDM p = dm.playerTasksDM.TryGetValue(t);
                        return p != null && p.GetProgressAmount(userProf.weeklyPlayerTasks) > 0;
                    });
                    if (thereIsAtLeastAWeeklyTaskWithProgress)
                    {
                        string msg = Singleton<AppLocalization>.instance.Get(c.resetPushNotification);
                        SendDelayedNotificationInSeconds(WEEKLY_TASK_MESSAGE_ID, msg, msg, delay);
                    }
                }
            }
		}
	}
}
