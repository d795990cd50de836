/*
 * Screen that lists player tasks in daily, weekly and global tabs. Start waits for online state,
 * picks the first tab by notifications or by the toggle already on, and then relies on UpdateUI to
 * rebuild the list. UpdateUI drives the timer, filters the category's tasks with CanDisplay, sorts
 * them and creates one list item per task. Item callbacks either show reward popups or leave for
 * another scene behind a loading curtain, and timer expiry resets the current tab's tasks before
 * redrawing. The mute flag keeps tab sounds silent until the first full redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerTaskSceneController : SceneController
{
	/// <summary>
	/// Bundles the widgets for one tab so the tabs can be looped over in toggleList.
	/// </summary>
	[Serializable]
	public struct ToggleStruct
	{
		public PlayerTaskCategory category;
		public Toggle toggle;
		public PlayerTaskToggleController toggleController;
		public GameObject notification;
	}

	public GameObject noTimerContainer;
	public GameObject timerContainer;
	public Text timerLabel;
	public TimerController timer;
	public ScrollRect itemList;
	public PlayerTaskListItemController itemPrefab;
	public ToggleStruct dailyToggle;
	public ToggleStruct weeklyToggle;
	public ToggleStruct globalToggle;

	private PlayerTaskCategory currentTab;
	private Vector3 itemListOrigPos;
	private List<ToggleStruct> toggleList;
	private bool mute;

	public override void Awake()
	{
		base.Awake();
		// The order daily, weekly, global matters: FindIndex in Start picks the first match, so
		// daily wins when several tabs have notifications.
		toggleList = new List<ToggleStruct>();
		toggleList.Add(dailyToggle);
		toggleList.Add(weeklyToggle);
		toggleList.Add(globalToggle);
	}

	private IEnumerator Start()
	{
		// Keeps tab-click sounds silent during the initial selection; UpdateUI clears it at the
		// end of its first full pass.
		mute = true;
		itemListOrigPos = itemList.transform.position;

		// No previous scene model means this scene was opened first, so going online is scheduled
		// for BootReady before waiting for it.
		if (sceneModel.GetPreviousSceneModel() == null)
		{
			Singleton<InitializationManager>.instance.ExecuteOnState(InitializationManager.State.BootReady, Singleton<InitializationManager>.instance.GoOnline);
		}

		yield return StartCoroutine(Singleton<InitializationManager>.instance.WaitForOnline());
		Singleton<CurtainManager>.instance.controller.HideLoadingCurtain();

		//check for notifications first
		int index = toggleList.FindIndex(delegate(ToggleStruct t)
		                                 {
			return Singleton<PlayerTaskNotificationManager>.instance.HasNotification(t.category);
		});

		if (index < 0)
		{
			// if not found, try to get from the toggle
			index = toggleList.FindIndex(delegate(ToggleStruct t)
			{
				return t.toggle.isOn;
			});

			if (index < 0)
			{
				// should not happen
				Log.Error("No tab is selected by default. Using DAILY");
				dailyToggle.toggle.isOn = true;
			}
			else
			{
				// update manually
				UpdateUI(toggleList[index].category, true);
			}
		}
		else if (toggleList[index].toggle.isOn)
		{
			// toggle will not trigger onvalue changed since it is already in that state
			UpdateUI(toggleList[index].category, true);
		}
		else
		{
			// toggle will trigger change callback
			toggleList[index].toggle.isOn = true;
		}

		// Subscribed only after the first tab is chosen; Destroy removes the same handler.
		timer.onReachedZero += OnTimerHandler;
	}

	protected override void Destroy()
	{
		timer.onReachedZero -= OnTimerHandler;
		base.Destroy();
	}

	private void OnTimerHandler()
	{
		// Resets the tasks for whichever tab is showing, then redraws it without scrolling back to
		// the top.
		Singleton<UserProfileManager>.instance.userProfile.ResetPlayerTasks(currentTab);
		UpdateUI(currentTab, false);
	}

	private void UpdateUI(PlayerTaskCategory tab, bool goToTop = true)
	{
		currentTab = tab;

		// All three toggles are refreshed on every redraw, so notification badges and label fading
		// match the new tab.
		toggleList.ForEach(delegate(ToggleStruct t) {
			t.notification.SetActive(Singleton<PlayerTaskNotificationManager>.instance.HasNotification(t.category));
			t.toggleController.OnChange();
		});
		// time remaining label
		timerContainer.SetActive(currentTab != PlayerTaskCategory.GLOBAL);
		// all done text
		noTimerContainer.SetActive(currentTab == PlayerTaskCategory.GLOBAL);

		// The list is cleared before the reset check, so a tab that needs a reset stays empty.
		itemList.content.DestroyChildren();
		if (goToTop)
		{
			itemList.transform.position = itemListOrigPos;
		}
		UserProfile u = Singleton<UserProfileManager>.instance.userProfile;
		PlayerTasks taskInfo = null;
		bool needsReset = false;
		switch (currentTab)
		{
		case PlayerTaskCategory.DAILY:
			timerLabel.text = Singleton<AppLocalization>.instance.Get("PlayerTask_DailyTimer");
			taskInfo = u.dailyPlayerTasks;
			long daily = u.basicUserData.nextDailyTaskResetTs;
			// A timestamp of 0 means no reset is scheduled; for example, with a reset time of 1000
			// and a server time of 1200 the tasks are stale and the list is not built.
			needsReset = daily > 0 && daily < TimeUtility.ServerTs;
			timer.SetEndTime(daily);
			break;
		case PlayerTaskCategory.WEEKLY:
			timerLabel.text = Singleton<AppLocalization>.instance.Get("PlayerTask_WeeklyTimer");
			taskInfo = u.weeklyPlayerTasks;
			long weekly = u.basicUserData.nextWeeklyTaskResetTs;
			needsReset = weekly > 0 && weekly < TimeUtility.ServerTs;
			timer.SetEndTime(weekly);
			break;
		case PlayerTaskCategory.GLOBAL:
			// The global tab has no countdown, and needsReset stays false for it.
			timer.SetEndTime(0);
			taskInfo = u.globalPlayerTasks;
			break;
		}

		if (needsReset)
		{
			// avoid misleading errors. Calling code is already calling to reset routine
			return;
		}

		// Finds the category definition whose category matches the current tab.
		PlayerTaskCategoryDM playerTaskCategoryDM = ClientDataModel.current.playerTaskCategoriesDM.Values.FirstOrDefault(delegate(PlayerTaskCategoryDM c)
		{
			return c.playerTaskCategory == currentTab;
		});
		// keep track of tasks separately so we can ensure only tasks that can be shown are on the list for sorting
		List<PlayerTaskDM> all = new List<PlayerTaskDM>();
		foreach (string playerTaskId in playerTaskCategoryDM.playerTaskIds)
		{
			PlayerTaskDM playerTaskDM = ClientDataModel.current.playerTasksDM.TryGetValue(playerTaskId);
			// Ids missing from the task table, or tasks that CanDisplay rejects for this progress,
			// are dropped before sorting.
			if (playerTaskDM != null && playerTaskDM.CanDisplay(taskInfo))
			{
				all.Add(playerTaskDM);
			}
		}
		all.Sort(delegate(PlayerTaskDM a, PlayerTaskDM b) { return SortTasks(a, b, taskInfo); });

		foreach (var tsk in all)
		{
			// Claimed global tasks are hidden, while claimed daily and weekly tasks stay at the
			// bottom of the list.
			if (tab == PlayerTaskCategory.GLOBAL && tsk.IsClaimed(taskInfo))
			{
				continue;
			}

			PlayerTaskListItemController item = Instantiate(itemPrefab);
			itemList.content.MakeChild(item.transform);
			// The item receives ShowResults for claiming and RedirectToScene for going to the
			// task's target.
			item.Init(tsk, currentTab, taskInfo, ShowResults, RedirectToScene);
		}

		mute = false;
	}

	// sort by ready to claim -> not ready -> claimed
	private int SortTasks(PlayerTaskDM a, PlayerTaskDM b, PlayerTasks info)
	{
		// Claimed tasks sort after unclaimed ones; when both or neither are claimed, completion
		// and the sort value decide.
		bool aClaimed = a.IsClaimed(info);
		bool bClaimed = b.IsClaimed(info);
		if (aClaimed == bClaimed)
		{
			// neither or both are claimed so sort by ready to claim then default sort value
			return SortTasksByComplete(a, b, info);
		}

		return aClaimed ? 1 : -1;
	}

	// sort by complete then default sort value
	private int SortTasksByComplete(PlayerTaskDM a, PlayerTaskDM b, PlayerTasks info)
	{
		bool aComplete = a.IsComplete(info);
		bool bComplete = b.IsComplete(info);
		// Complete tasks come first, then ascending sort value; for example, sort 3 against 5
		// gives -2, so the first task comes first.
		if (aComplete == bComplete)
		{
			// neither or both are complete so sort by default sort value
			return a.sort - b.sort;
		}

		return aComplete ? -1 : 1;
	}

	private void ShowResults(PlayerTaskDM taskDM)
	{
		PopupDataModel popup;
		// A single reward is shown as an earned-loot popup at NORMAL rarity; several rewards use
		// the task results popup. Both pass ShowPostResults as their callback.
		if (taskDM.taskRewards.Length == 1)
		{
			// this will show if you have the right loot. Just show it in a popup
			LootDM loot = LootUtility.GetLootDMData(taskDM.taskRewards[0].lootId);
			LootItemData loot1 = new LootItemData(loot, taskDM.taskRewards[0].lootAmount, LootRarity.NORMAL, string.Empty, string.Empty);
			popup = PopupModelBuilder.EarnedLootPopup(loot1, EarnedLootPopUpDataModel.EarnedComingFrom.NULL, ShowPostResults, null, true);
		}
		else
		{
			popup = PopupModelBuilder.ShowPlayerTaskResults(taskDM, ShowPostResults);
		}
		Singleton<AudioFactory>.instance.PlaySfx("SND2305");
		PopupManager.ShowPopup(popup);

		// The list is redrawn in place so the claimed task moves down, and the hard currency
		// display is refreshed.
		UpdateUI(currentTab, false);
		StartCoroutine(Singleton<LCDController>.instance.UpdateHardCurrency());
	}

	private void ShowPostResults()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2306");
		// A level-up popup follows only when the profile flag allows it.
		if (Singleton<UserProfileManager>.instance.userProfile.canShowLevelUpPopup)
		{
			PopupManager.ShowPopup(PopupModelBuilder.LevelUpResultPopup());
		}
	}

	private void RedirectToScene(PlayerTaskDM taskDM)
	{
		Action redirectAction = null;
		// Maps the task's event type to a destination; the action runs only after the loading
		// curtain is shown.
		switch (taskDM.playerTaskEvent)
		{
		case PlayerTaskEvent.PLAY_STAGES:
		case PlayerTaskEvent.CLEAR_STAGES:
			redirectAction = delegate {
				GoToMission(taskDM.eventParam);
			};
			break;
		case PlayerTaskEvent.PLAY_PVP:
		case PlayerTaskEvent.WIN_PVP:
		case PlayerTaskEvent.MAX_WIN_STREAK:
			redirectAction = delegate {
				Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
			};
			break;
		case PlayerTaskEvent.BUY_STORE_OFFERS:
			redirectAction = delegate {
				StoreSceneRefactorController.StoreSceneRefactorModel m = new StoreSceneRefactorController.StoreSceneRefactorModel();
				// The store is given this screen's previous model, and this model's scene is set
				// to that scene, so leaving the store does not come back here.
				SceneModel oldModel = sceneModel.GetPreviousSceneModel();
				m.SetPreviosSceneModel(oldModel);
				if (oldModel != null)
				{
					sceneModel.scene = oldModel.scene;
				}
				Singleton<SceneTransitionManager>.instance.GoToScene(m, SceneRegistry.StoreSceneRefactor);
			};
			break;
		case PlayerTaskEvent.BUY_TOKEN_OFFERS:
			redirectAction = delegate {
				StoreSceneController.StoreSceneModel m = new StoreSceneController.StoreSceneModel();
				SceneModel oldModel = sceneModel.GetPreviousSceneModel();
				m.SetPreviosSceneModel(oldModel);
				if (oldModel != null)
				{
					// The token store learns where to return through lastScene instead.
					m.lastScene = oldModel.scene;
				}
				Singleton<SceneTransitionManager>.instance.GoToScene(m, SceneRegistry.StoreScene);
			};
			break;
		case PlayerTaskEvent.PROMOTE_HEROES:
		case PlayerTaskEvent.RANK_HEROES:
		case PlayerTaskEvent.LEVEL_HEROES:
		case PlayerTaskEvent.RECRUIT_HEROES:
			redirectAction = delegate {
				WorldMapSceneController.WorldmapSceneModel m = new WorldMapSceneController.WorldmapSceneModel();
				m.showCollection = true;
				Singleton<SceneTransitionManager>.instance.GoToScene(m, SceneRegistry.WorldMapScene);
			};
			break;
		default:
			// Unknown events log an error and return before any curtain is shown.
			Log.Error("No redirect defined for player task event {0}", taskDM.playerTaskEvent);
			return;
		}

		StartCoroutine(RedirectToSceneCoroutine(redirectAction));
	}

	private IEnumerator RedirectToSceneCoroutine(Action cb)
	{
		// Waits for the curtain to finish showing before the scene change runs.
		yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew());
		cb();
	}

	private void GoToMission(string stageId)
	{
		Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();
		// With no stage id, the mission map opens on the last chapter played.
		if (string.IsNullOrEmpty(stageId))
		{
			MissionMapSceneController.MissionMapSceneModel m = new MissionMapSceneController.MissionMapSceneModel();
			m.SetPreviosSceneModel(sceneModel.GetPreviousSceneModel());
			m.pveSelectedChapter = Singleton<MissionProgressManager>.instance.GetLastChapterPlayed();
			Singleton<SceneTransitionManager>.instance.GoToScene(m, SceneRegistry.MissionMapScene);
		}
		else
		{
			PveStageDataDM pveStage = ClientDataModel.current.pveStageDataDM.TryGetValue(stageId);
			// An unknown stage id logs and stays on this screen, but the last target stage data
			// has already been cleared.
			if (pveStage == null)
			{
				Log.Error("No chapter found for stageId {0}", stageId);
				return;
			}
			MissionMapTransitionController.MissionMapTransitionModel m = new MissionMapTransitionController.MissionMapTransitionModel();
			m.SetPreviosSceneModel(sceneModel.GetPreviousSceneModel());
			m.pveSelectedChapter = pveStage.pveChapterDM;
			m.pveSelectedStage = stageId;
			Singleton<SceneTransitionManager>.instance.GoToScene(m, SceneRegistry.MissionMapTransitionScene);
		}
	}

	public override void OnBackButton()
	{
		// If a popup was open, closing it uses up the back press.
		if (PopupManager.CloseCurrentPopUpScene(true))
		{
			return;
		}
		Singleton<AudioFactory>.instance.PlaySfx("SND2320");
		base.OnBackButton();
	}

	protected override void OnBackButtonRedirect()
	{
		// since we treat this as a popup, it needs to be able to go back to whatever was on the backstack before
		if (sceneModel == null || sceneModel.GetPreviousSceneModel() == null)
		{
			base.OnBackButtonRedirect();
			return;
		}

		SceneRegistry sceneRegistry = sceneModel.GetPreviousSceneModel().scene;
		Action redirectAction = null;
		switch (sceneRegistry)
		{
		case SceneRegistry.WorldMapScene:
			redirectAction = delegate {
				Singleton<SceneTransitionManager>.instance.GoToScene(sceneRegistry);
			};
			break;
		case SceneRegistry.MissionMapScene:
			redirectAction = delegate {
				GoToMission(null); //if comes from mission, go to last played chapter
			};
			break;
		}

		if (redirectAction == null)
		{
			base.OnBackButtonRedirect();
		}
		else
		{
			StartCoroutine(RedirectToSceneCoroutine(redirectAction));
		}
	}

	public void OnDailyClick()
	{
		// Selecting the tab that is already showing does nothing, so there is no sound and no
		// redraw; the weekly and mission handlers work the same way.
		if (currentTab == PlayerTaskCategory.DAILY)
		{
			return;
		}
		if (!mute)
		{
			Singleton<AudioFactory>.instance.PlaySfx("SND2301");
		}
		UpdateUI(PlayerTaskCategory.DAILY);
	}

	public void OnWeeklyClick()
	{

		if (currentTab == PlayerTaskCategory.WEEKLY)
		{
			return;
		}
		if (!mute)
		{
			Singleton<AudioFactory>.instance.PlaySfx("SND2301");
		}
		UpdateUI(PlayerTaskCategory.WEEKLY);
	}

	public void OnMissionClick()
	{
		if (currentTab == PlayerTaskCategory.GLOBAL)
		{
			return;
		}
		if (!mute)
		{
			Singleton<AudioFactory>.instance.PlaySfx("SND2301");
		}
		UpdateUI(PlayerTaskCategory.GLOBAL);
	}
}
