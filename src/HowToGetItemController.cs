/*
 * Fills one row of a list showing where an item can be obtained. Each Configure method stores the
 * item id, a callback and a location type, sets the localized title and description, and switches
 * the go-button and daily-wins objects on or off. OnButtonClicked then records the stored location
 * type through GameStateVariables and passes the stored id to the callback. A Configure call must
 * come before the click, because the click uses only the stored state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HowToGetItemController : MonoBehaviour {

	public Text titleText;
	public Text descriptionText;
	public Text winsText;

	public GameObject goButtonActive;
	public GameObject goButtonInactive;

	public GameObject dailyWinActive;
	public GameObject dailyWinInactive;

	/// <summary>
	/// Every Configure method sets this. If it is null, a click only sets the scene flag.
	/// </summary>
	private Action<string> callback;

	private string itemId;
	/// <summary>
	/// Passed to SetFromDNASceneFlag on click to record which kind of location was chosen.
	/// </summary>
	ItemLocation.LocationType itemType;

	public void ConfigureArena(string id, Action<string> cb, bool unlocked)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.ARENA;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_stadiumslot_stadiumtitle");
		descriptionText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_stadiumslot_stadiumdescr");
		// The active and inactive go buttons are paired: exactly one is shown, depending on
		// unlocked.
		goButtonActive.SetActive(unlocked);
		goButtonInactive.SetActive(!unlocked);

		dailyWinActive.SetActive(false);
		dailyWinInactive.SetActive(false);
	}

	/// <summary>
	/// Takes no lock state, so the go button is always active and both inactive objects are hidden.
	/// </summary>
	public void ConfigureArenaLeaderboard(string id, Action<string> cb)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.ARENA_LEADERBOARD;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_weeklyrewardslot_weeklyrewardstitle");
		descriptionText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_weeklyrewardslot_weeklyrewardsdescr");
		goButtonActive.SetActive(true);
		dailyWinActive.SetActive(false);
		goButtonInactive.SetActive(false);
		dailyWinInactive.SetActive(false);
	}

	public void ConfigurePVE(string id, Action<string> cb, bool unlocked)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.STAGE;
		// The id is a stage key into the client data model. The chapter name and stage title read
		// from it are localization keys, not display text.
		PveStageDataDM pveStageDataDM = ClientDataModel.current.pveStageDataDM[id];
		titleText.text = Singleton<AppLocalization>.instance.Get(pveStageDataDM.pveChapterDM.chapterName);
		descriptionText.text = Singleton<AppLocalization>.instance.Get(pveStageDataDM.stageTitle);
		goButtonActive.SetActive(unlocked);
		goButtonInactive.SetActive(!unlocked);
		bool hasDailyTries = pveStageDataDM.maxTries > 0;
		// When unlocked with maxTries above 0, the active counter shows. When locked, the inactive
		// one shows. When unlocked with maxTries 0, neither shows.
		dailyWinActive.SetActive(unlocked && hasDailyTries);
		dailyWinInactive.SetActive(!unlocked);
		// With 2 wins today and maxTries 5, the text reads "2/5". It is set even when both counter
		// objects are hidden.
		winsText.text = Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(pveStageDataDM.pveStageDataId) + "/" + pveStageDataDM.maxTries;
	}

	public void ConfigureStore(string id, Action<string> cb, bool unlocked)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.STORE;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_storeslot_storetitle");
		descriptionText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_storeslot_storedescr");
		goButtonActive.SetActive(unlocked);
		goButtonInactive.SetActive(!unlocked);
		dailyWinActive.SetActive(false);
		dailyWinInactive.SetActive(false);
	}

	public void ConfigureTokenStore(string id, Action<string> cb, bool unlocked)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.TOKEN_STORE;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_tokenstoreslot_storetitle");
		descriptionText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_tokenstoreslot_storedescr");
		goButtonActive.SetActive(unlocked);
		dailyWinActive.SetActive(false);
		goButtonInactive.SetActive(!unlocked);
		dailyWinInactive.SetActive(false);
	}

	public void ConfigureLevelUp(string id, Action<string> cb)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.LEVEL_UP;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_levelupslot_title");
		// The id is inserted into the localized format string, so the description can show it, for
		// example as a level value.
		descriptionText.text = string.Format(Singleton<AppLocalization>.instance.Get("dnapopupscene_leveluplot_descr"), id);
		// The level-up and daily-login rows hide both go buttons and both daily-win objects.
		goButtonActive.SetActive(false);
		dailyWinActive.SetActive(false);
		goButtonInactive.SetActive(false);
		dailyWinInactive.SetActive(false);
	}

	public void ConfigureDailyLogin(string id, Action<string> cb)
	{
		itemId = id;
		callback = cb;
		itemType = ItemLocation.LocationType.DAILY_LOGIN;
		titleText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_dailyslot_title");
		descriptionText.text = Singleton<AppLocalization>.instance.Get("dnapopupscene_dailyslot_descr");
		goButtonActive.SetActive(false);
		dailyWinActive.SetActive(false);
		goButtonInactive.SetActive(false);
		dailyWinInactive.SetActive(false);
	}

	public void OnButtonClicked()
	{
		// The flag is set before the callback runs, so code the callback triggers can already read
		// it.
		Singleton<GameStateVariables>.instance.SetFromDNASceneFlag(itemType, true);
		if(callback != null) callback(itemId);
	}
}
