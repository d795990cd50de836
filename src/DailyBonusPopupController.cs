/*
 * Popup that lists the current daily bonus set and grants rewards when claimed. Once
 * initialization reaches OnlineReady, Initialize reads the popup's Model, or a sample model in the
 * editor. It picks DAILY or MONTHLY display from firstSetEarned, builds one tile per reward id,
 * keeps the current day's reward, reports the login and scrolls to the current week. OnClaim
 * closes the popup, shows the day's reward if there is one, and then EnqueueNext shows the
 * consecutive-login bonus. When a WorldMapUIManager exists, earned-loot popups go through a short
 * delayed coroutine on it; otherwise they open at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class DailyBonusPopupController : PopupController
{
	public enum DailyType{
		DAILY,
		MONTHLY
	}

	/// <summary>
	/// Days per week; the tiles use the same value for their week boundaries.
	/// </summary>
	public static int DAYS_OF_WEEK = 7;
	private const float DELAY_TO_SHOW_POPUP = 0.25f;

	/// <summary>
	/// The prefab related to each day of inforamation
	/// </summary>
	public DailyBonusItemController dailyItemPrefab;
	/// <summary>
	/// The parent where we will instantiate the all the days prefabs
	/// </summary>
	public GameObject dailyObjectContainer;
		/// <summary>
		/// Timer
		/// </summary>
	public TimerController timerController;

	/// <summary>
	/// ScrollRect of the bonus items
	/// </summary>
	public ScrollRect scrollRect;

	#region DailyModel

	/// <summary>
	/// The model containing all the info of the daily login
	/// </summary>
	Model dailyModel;

	/// <summary>
	/// There's no DM of DailyBonusInfoObject so we save it once we get the total
	/// </summary>
	/// <value>The daily reward amount.</value>
	DailyRewardDM dailyRewardDM;

	#endregion

	/// <summary>
	/// The tile list is built only once the initialization manager reaches OnlineReady.
	/// </summary>
	private void Awake(){
		Init (true);
		Singleton<InitializationManager>.instance.ExecuteOnState (InitializationManager.State.OnlineReady, Initialize);
	}

	void Initialize()
	{
		dailyModel = popUpModel as Model;
		if (dailyModel == null) {
			if(Application.isEditor){
				// In the editor a sample model lets the popup open without server data; elsewhere
				// a missing model aborts and leaves the list empty.
				dailyModel = new Model () { dailyInfo = new DailyBonusInfoObject () { rewardAmount = 2, streakAmount = 1, firstSetEarned = false } };
			}else{
				Log.Error ("DailyBonusPopupController model is null");
				return;
			}
		}

		DailyType type = DailyType.DAILY;

		var currentSet = Singleton<DailyLoginManager>.instance.GetCurrentUserBonusSet();

		if (dailyModel.dailyInfo.firstSetEarned) {
			type = DailyType.MONTHLY;
			
			//Get Timer to next set of reward
			long nextSetResetDate = Singleton<DailyLoginManager>.instance.NextMonthResetTs ();
			// -1 means no upcoming set start, so the timer is left unset.
			if (nextSetResetDate != -1)
				timerController.SetEndTime (nextSetResetDate);
		}

		for (int i = 0; i < currentSet.dailyRewardIds.Length; i++) {
			DailyBonusItemController dailyItem = Instantiate (dailyItemPrefab);
			dailyObjectContainer.transform.MakeChild (dailyItem.transform);
			// i + 1 makes the day numbers 1-based, matching rewardAmount.
			dailyItem.Configure (dailyModel.dailyInfo, currentSet.dailyRewardIds, i + 1, type);
		}

		// rewardAmount is the 1-based current day. Past the end of the set, dailyRewardDM stays
		// null and OnClaim skips straight to the streak bonus.
		if (dailyModel.dailyInfo.rewardAmount <= currentSet.dailyRewardIds.Length)
		{
			dailyRewardDM = ClientDataModel.current.dailyRewardsDM.TryGetValue (currentSet.dailyRewardIds [dailyModel.dailyInfo.rewardAmount - 1]);
		}

		//Set Data reporting
		Reporting.DailyLogin (currentSet, dailyRewardDM == null ? null : dailyRewardDM.id,
			dailyModel.dailyInfo.rewardAmount, dailyModel.dailyInfo.rewardAmount >= currentSet.dailyRewardIds.Length);


		if (scrollRect != null) {
			float scrollHeight = scrollRect.GetComponent<RectTransform>().sizeDelta.y;
			// Example: rewardAmount 10 gives ceil(10/7) - 1 = 1 row to skip, so with a scroll
			// height of 700 the position is 1 - 350/700 = 0.5. Days 1–7 skip nothing and stay at
			// the top (1).
			int elementsShowing = Mathf.CeilToInt((float)dailyModel.dailyInfo.rewardAmount/(float)DAYS_OF_WEEK) - 1;
			scrollRect.verticalNormalizedPosition = 1f - elementsShowing * DailyBonusItemController.prefabHeight / scrollHeight;
		}
	}
	

	public void OnClaim()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2401");
		// The popup is closed before any reward popups are shown.
		PopupManager.ClosePopup (dailyModel);

		if (dailyRewardDM == null) {
			EnqueueNext ();
			return;
		}

		ClientDataModel current = ClientDataModel.current;
		LootDM lootDM = current.lootsDM.TryGetValue (dailyRewardDM.lootId);
		LootItemData lootData = new LootItemData (lootDM, dailyRewardDM.amount);

		// With a world map manager present, the popup is opened after DELAY_TO_SHOW_POPUP by a
		// coroutine running on that manager.
		if(DisposableSingleton<WorldMapUIManager>.instance != null)
			DisposableSingleton<WorldMapUIManager>.instance.StartCoroutine(ShowEarnedLootPopup(lootData, EarnedLootPopUpDataModel.EarnedComingFrom.NULL, null, null, false));
		else
			PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(lootData, EarnedLootPopUpDataModel.EarnedComingFrom.NULL, null, null, false));

		EnqueueNext ();
	}

	void EnqueueNext()
	{
		ClientDataModel current = ClientDataModel.current;

		// The streak is capped at the number of consecutive bonus entries. For example, a streak
		// of 9 with 7 entries picks the entry whose loginsInARow is 7.
		int streakAmount = Mathf.Min (dailyModel.dailyInfo.streakAmount, current.consecutiveLoginBonusDM.Count);
		ConsecutiveLoginBonusDM consecutiveLoginBonus = current.consecutiveLoginBonusDM.Values.Where (i => i.loginsInARow == streakAmount).FirstOrDefault ();

		LootDM lootDM = current.lootsDM.TryGetValue (consecutiveLoginBonus.lootId);
		LootItemData lootData = new LootItemData (lootDM, consecutiveLoginBonus.amount);

		// The model's dismiss action and daily info go to this streak popup, not to the day-reward
		// popup shown by OnClaim.
		if (DisposableSingleton<WorldMapUIManager>.instance != null)
			DisposableSingleton<WorldMapUIManager>.instance.StartCoroutine(ShowEarnedLootPopup(lootData, EarnedLootPopUpDataModel.EarnedComingFrom.DAILY_LOGIN,
				dailyModel.onDismissAction, dailyModel.dailyInfo, false));
		else
			PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(lootData, EarnedLootPopUpDataModel.EarnedComingFrom.DAILY_LOGIN,
				dailyModel.onDismissAction, dailyModel.dailyInfo, false));

		//Set Data Reporting
		Reporting.DailyLoginConsecutive(consecutiveLoginBonus.id, dailyModel.dailyInfo.streakAmount, current.consecutiveLoginBonusDM.Count <= dailyModel.dailyInfo.streakAmount);
	}

    /// <summary>
    /// need a coroutine to allow delay to show earned loot popup
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowEarnedLootPopup(LootItemData lootData, EarnedLootPopUpDataModel.EarnedComingFrom comingFrom = EarnedLootPopUpDataModel.EarnedComingFrom.NULL, Action onDismissAction = null,
        DailyBonusInfoObject dailyObject = null, bool allowsNewPopups = true)
    {
        // Gives the delay before the earned-loot popup opens.
        yield return new WaitForSeconds(DELAY_TO_SHOW_POPUP);
        PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(lootData, comingFrom, onDismissAction, dailyObject, allowsNewPopups));
    }

	/// <summary>
	/// Data supplied by whoever opens this popup; the dismiss action is passed on to the final
	/// reward popup.
	/// </summary>
	public class Model : PopupDataModel {
		public DailyBonusInfoObject dailyInfo;
		public Action onDismissAction;
	}
}
