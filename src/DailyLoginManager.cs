using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class DailyLoginManager : Singleton<DailyLoginManager>
{
	public delegate void DailyLoginSuscribeHandler (DailyBonusInfoObject dailyInfo);

	public const string FIRST_NUU_SET_EARNED = "FIRST_SET_EARNED";

	private bool updating = false;

	private float lastUpdatedTime = 0;

	/// <summary>
	/// Event to be populated when DailyInfo is updated. Allows managing DailyInfo
	/// </summary>
	/// <value>The on daily login updated.</value>
	public event DailyLoginSuscribeHandler OnDailyLoginUpdated {
		// The first subscriber starts the polling loop. Later subscribers trigger an update right
		// away if the last one is older than refreshInterval.
		add {
			suscribers += value;
			if (dailyCoroutine == null)
				dailyCoroutine = StartCoroutine (UpdateCoroutine ());
			else if (Time.realtimeSinceStartup - lastUpdatedTime >= refreshInterval)
				UpdateDailyBonus ();
		}
		remove {
			suscribers -= value;
		}
	}

	/// <summary>
	/// Listeners notified with the latest DailyInfo
	/// </summary>
	/// <value>The suscribers.</value>
	private event DailyLoginSuscribeHandler suscribers;

	Coroutine dailyCoroutine;

	DailyBonusInfoObject lastDailyInfo;

	/// <summary>
	/// Defaults to 60 s until the client data model is loaded.
	/// </summary>
	int refreshInterval{
		get{
			if (ClientDataModel.current == null)
				return 60;
			return ClientDataModel.current.dailyBonusConfigDM.refreshIntervalInSeconds;
		}
	}

	/// <summary>
	/// Updating coroutine for DailyBonus.
	/// </summary>
	IEnumerator UpdateCoroutine()
	{
		// The interval is read once here, so a later change to the config has no effect until the
		// coroutine starts again.
		YieldInstruction waitInstruction = new WaitForSeconds(refreshInterval);
		while (true) {
			if (suscribers != null) {
				UpdateDailyBonus ();
			}

			yield return waitInstruction;
		}
	}

	/// <summary>
	/// Update the daily bonus, triggering an event when success
	/// </summary>
	void UpdateDailyBonus()
	{
		// Each guard skips the request: player level too low, a request already running, the wrong
		// scene, or a popup open.
		if (Singleton<UserProfileManager>.instance.userProfile.basicUserData.level < ClientDataModel.current.dailyBonusConfigDM.dailyBonusUnlockLevel)
			return;

		if (updating)
			return;
		//Only call on WorldMap or MissionMap and no popups
		if (SceneTransitionManager.currentScene != SceneRegistry.WorldMapScene &&
			SceneTransitionManager.currentScene != SceneRegistry.MissionMapScene)
			return;

		if (PopupManager.TotalPopupCount > 0)
			return;
		
		// Cleared in the callback, so at most one request runs at a time.
		updating = true;

		Singleton<SessionManager>.instance.UpdateDailyBonus (delegate(UserDailyLoginResponse resp) {
			updating = false;
			lastUpdatedTime = Time.realtimeSinceStartup;

			if(resp.payload != null){
				// Saves firstSetEarned so that GetCurrentUserBonusSet can choose the monthly set.
				KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValueAsync<bool>(FIRST_NUU_SET_EARNED, resp.payload.firstSetEarned);

				lastDailyInfo = resp.payload;
				suscribers.Invoke(lastDailyInfo);
			}
		});
	}

	/// <summary>
	/// Gets the current users bonus set depending on settings.
	/// </summary>
	/// <returns>The user bonus set.</returns>
	public DailyBonusSetProxyDM GetCurrentUserBonusSet(){
		ClientDataModel current = ClientDataModel.current;
		if (current == null)
			return null;

		if(KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>(FIRST_NUU_SET_EARNED, false)){
			// Assumes the list is sorted by start date. It returns the set just before the first
			// one that has not started yet.
			for (int i = 0, cnt = ClientDataModel.dailyBonusInfoList.Count; i < cnt; i++) {
				DailyBonusSetProxyDM proxy = ClientDataModel.dailyBonusInfoList[i];
				if (proxy.startDateTs < TimeUtility.ServerTs)
					continue;

				if (i == 0)
					break;
				return ClientDataModel.dailyBonusInfoList[i-1];
			}
		}
		// Falls back to the initial set when the first set has not been earned, or when every
		// listed set has already started, or when none has started yet.
		return new DailyBonusSetProxyDM(current.dailyBonusSetsDM.TryGetValue (current.dailyBonusConfigDM.initial_dailyBonusSetId));
	}

	/// <summary>
	/// Gets the timestamp of the next day reward
	/// </summary>
	/// <returns>The day timestamp.</returns>
	public long NextDayTs(){
		ClientDataModel current = ClientDataModel.current;
		if (current == null || lastDailyInfo == null)
			return 0;

		// claimTs is in milliseconds. A 1440 minute day adds 86,400,000 ms.
		return lastDailyInfo.claimTs + current.generalConfigDM.dayLengthInMinutes*60*1000;
	}
	
	/// <summary>
	/// Gets the next month reset timestamp.
	/// </summary>
	/// <returns>The month reset timestamp.</returns>
	public long NextMonthResetTs(){
		// Returns the start of the first set that has not started yet, or -1 when there is none;
		// the caller then shows no timer.
		if (ClientDataModel.dailyBonusInfoList != null) {
			DailyBonusSetProxyDM dailyCurrentSet = ClientDataModel.dailyBonusInfoList.Where (item => !string.IsNullOrEmpty(item.startDate) && TimeUtility.ServerTs < item.startDateTs).FirstOrDefault();
			if(dailyCurrentSet != null)
				return dailyCurrentSet.startDateTs;
		}

		return -1;
	}
	
	/// <summary>
	/// DailyBonusSetDM with its start date parsed to a timestamp
	/// </summary>
	public class DailyBonusSetProxyDM : DailyBonusSetDM
	{
		public long startDateTs;

		/// <summary>
		/// Copies the reward id array so that the proxy owns its own copy.
		/// </summary>
		public DailyBonusSetProxyDM(DailyBonusSetDM bonus){
			id = bonus.id;
			startDate = bonus.startDate;
			dailyRewardIds = (string[])bonus.dailyRewardIds.Clone ();

			startDateTs = TimeUtility.StringToMillisecondsTs(startDate);
		}
	}
}
