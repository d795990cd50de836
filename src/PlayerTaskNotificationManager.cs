/*
 * Keeps a per-category flag telling whether any unclaimed task is complete and displayable. Start
 * waits until online, computes the flags, then recomputes them on every user profile update. Each
 * recompute runs through WorkQueue while a coroutine polls once per frame until it finishes, then
 * logs its duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class PlayerTaskNotificationManager : Singleton<PlayerTaskNotificationManager>
{
	/// <summary>
	/// Created in Start, so HasNotification needs Start to have run first.
	/// </summary>
	private Dictionary<PlayerTaskCategory, bool> notifications;


	private IEnumerator Start()
	{
		notifications = new Dictionary<PlayerTaskCategory, bool>();

		yield return StartCoroutine(Singleton<InitializationManager>.instance.WaitForOnline());
		Reset();
		Singleton<UserProfileManager>.instance.Updated += Reset;
	}


	public void Reset()
	{
		StartCoroutine(ResetCoroutine());
	}


	private IEnumerator ResetCoroutine()
	{
		var ts = DateTime.Now;
		bool ready = false;
		WorkQueue.Do(() =>
		{
			Reset(Singleton<UserProfileManager>.instance.userProfile);
			ready = true;
		});
		while (!ready)
			yield return null;

		var diffTs = (float)(DateTime.Now - ts).TotalSeconds;
		Log.Debug("PlayerTaskNotificationManager: Finished Reset in {0} seconds", diffTs.ToString("N2"));
	}


	private void Reset(UserProfile profile)
	{
		foreach (var taskCategoryDM in ClientDataModel.current.playerTaskCategoriesDM.Values)
		{
			var category = taskCategoryDM.playerTaskCategory;
			PlayerTasks taskInfo = null;
			switch (category)
			{
			case PlayerTaskCategory.DAILY:
				taskInfo = profile.dailyPlayerTasks;
				break;

			case PlayerTaskCategory.WEEKLY:
				taskInfo = profile.weeklyPlayerTasks;
				break;

			case PlayerTaskCategory.GLOBAL:
				taskInfo = profile.globalPlayerTasks;
				break;

			// Categories with no matching profile record are skipped, which leaves any earlier
			// flag for them unchanged.
			default:
				Log.Warning("No player task info defined for category {0}", taskCategoryDM.taskCategoryId);
				continue;
			}

			notifications[category] = Reset(taskCategoryDM, taskInfo);
		}
	}


	private bool Reset(PlayerTaskCategoryDM categoryDM, PlayerTasks taskInfo)
	{
		// Claimed ids are removed from a copy so the category's own list stays intact; the
		// category has a notification if any remaining task is both complete and allowed to show.
		var tasks = new List<string>(categoryDM.playerTaskIds);
		if (taskInfo != null && taskInfo.playerTasksCompleted != null)
		{
			foreach (var t in taskInfo.playerTasksCompleted)
			{
				tasks.Remove(t);
			}
		}

		return tasks.Exists(t =>
		{
			var taskDM = ClientDataModel.current.playerTasksDM.TryGetValue(t);
			return taskDM != null && taskDM.IsComplete(taskInfo) && taskDM.CanDisplay(taskInfo);
		});
	}


	public bool HasNotification()
	{
		return notifications.Values.Any(v => v);
	}


	public bool HasNotification(PlayerTaskCategory k)
	{
		return notifications.TryGetValue(k);
	}
}
