/*
 * Fills one day tile of the daily bonus list. Configure chooses the week-position frame, the
 * obtained check, a today/tomorrow title and the highlighted objects by comparing the day number
 * with the player's rewardAmount. It then starts a coroutine that creates a unified item view for
 * that day's loot. The view shows the reward amount, or on the last day of a week in DAILY mode
 * the loot's localized name.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailyBonusItemController : MonoBehaviour
{
	/// <summary>
	/// Height of one tile; the popup uses it to work out the scroll position for the current week.
	/// </summary>
	public static float prefabHeight = 350f;
	
	public Text titleText;
	public Text dayText;

	public GameObject firstItemContainer;
	public GameObject middleItemContainer;
	public GameObject lastItemContainer;
	public GameObject checkGameObject;
	public GameObject unifiedPrefabContainer;

	public List<GameObject> currentGameObjects;
	public List<GameObject> inactiveGameObjects;

	public UnifiedItemPrefabController unifiedPrefab;

	[Range(0f, 1f)]
	public float obtainedAlpha;

	bool alreadyObtained = false;
	bool isEndOfWeekDay = false;

	public void Configure(DailyBonusInfoObject dailyInfo, string[] dailyRewardIds, int dayNumber, DailyBonusPopupController.DailyType type)
	{
		// Stops any ChangeAsset still running from an earlier Configure on this tile.
		StopAllCoroutines ();

		firstItemContainer.SetActive (false);
		middleItemContainer.SetActive (false);
		lastItemContainer.SetActive (false);

		titleText.gameObject.SetActive (false);

		// With 7 days per week, days 7, 14 and 21 close a week, and days 1, 8 and 15 open one (see
		// the first-frame check below).
		isEndOfWeekDay = dayNumber % DailyBonusPopupController.DAYS_OF_WEEK == 0;

		// Example with rewardAmount 3: days 1–2 are obtained, day 3 gets "today" and the current
		// objects, and day 4 gets "tomorrow".
		alreadyObtained = dayNumber < dailyInfo.rewardAmount;


		firstItemContainer.SetActive (dayNumber % DailyBonusPopupController.DAYS_OF_WEEK == 1);
		lastItemContainer.SetActive (isEndOfWeekDay);
		// The middle frame shows only when neither the first nor the last frame was just turned
		// on.
		middleItemContainer.SetActive (!firstItemContainer.activeInHierarchy && !lastItemContainer.activeInHierarchy);

		checkGameObject.SetActive (alreadyObtained);

		dayText.text = string.Format (Singleton<AppLocalization>.instance.Get ("DailyBonusItem_Day"), dayNumber);

		currentGameObjects.ForEach (g => g.SetActive (dayNumber == dailyInfo.rewardAmount));
		inactiveGameObjects.ForEach (g => g.SetActive (!(dayNumber == dailyInfo.rewardAmount)));

		if (type == DailyBonusPopupController.DailyType.DAILY) {
			if (dailyInfo.rewardAmount == dayNumber) {
				titleText.gameObject.SetActive (true);
				titleText.text = Singleton<AppLocalization>.instance.Get ("DailyBonus_Today");
			} else if (dailyInfo.rewardAmount + 1 == dayNumber) {
				titleText.gameObject.SetActive (true);
				titleText.text = Singleton<AppLocalization>.instance.Get ("DailyBonus_Tomorrow");
			}
		}

		ClientDataModel current = ClientDataModel.current;

		// dayNumber is 1-based, hence the dayNumber - 1 index into the reward ids.
		DailyRewardDM dailyRewardDM = current.dailyRewardsDM.TryGetValue (dailyRewardIds [dayNumber - 1]);
		LootDM lootDM = current.lootsDM.TryGetValue (dailyRewardDM.lootId);

		StartCoroutine (ChangeAsset (lootDM, dailyRewardDM, type));
	}

	IEnumerator ChangeAsset(LootDM lootDM, DailyRewardDM dailyRewardDM, DailyBonusPopupController.DailyType type)
	{
		UnifiedItemPrefabController unified = Instantiate (unifiedPrefab);
		unifiedPrefabContainer.transform.MakeChild (unified.transform);
		// Waits for the unified view to initialise before touching its quantity text.
		yield return StartCoroutine (unified.Init (lootDM.id));
		unified.quantityText.gameObject.SetActive (!alreadyObtained);
		unified.quantityText.text = dailyRewardDM.amount.ToString ();

		if (type == DailyBonusPopupController.DailyType.DAILY && isEndOfWeekDay) {
			LootUtility.LootDataProxy lootProxy = LootUtility.GetLootData (lootDM.lootType, lootDM.lootId);
			unified.quantityText.text = Singleton<AppLocalization>.instance.Get(lootProxy.name).ToUpper();
		}

		unified.itemCanvas.SetActive (false);

		if (alreadyObtained) {
			// Obtained rewards are drawn dimmed with obtainedAlpha.
			unified.SetCaptured (false, obtainedAlpha);
		}
	}
}
