/*
 * Shows one tutorial at a time through the message label controller. Each Show method first calls
 * IsTutorialEventAvailable, which rejects tutorials already recorded in the profile, blocks while
 * another tutorial is live, requires all prerequisite events, and caches the title, description
 * and forced flag that the show call then uses. CheckMessageState marks the tutorial live and
 * records it as done through the session. It also pauses mini-game time during a started level and
 * resumes it once the message closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
	private string cachedTitleEntry;

	private string cachedDescriptionEntry;

	private bool currentTutorialIsForced;

	/// <summary>
	/// Non-empty while a tutorial is live; only the session callback in SetTutorialAsDone clears
	/// it.
	/// </summary>
	private string liveTutorialMessagesId = string.Empty;

	/// <summary>
	/// Guards against sending the same tutorial event twice during this manager's lifetime.
	/// </summary>
	private List<string> doneTutorialMessagesList = new List<string>();

	public bool ShowTutorialMessageAndHighlight(string tutorialId, Vector3 ownerPos, bool isTopMessage = true, OnClickDelegate onClick = null)
	{
		if (!IsTutorialEventAvailable(tutorialId))
		{
			return false;
		}
		Singleton<MessageLabelManager>.instance.controller.PrepareMessageAnalytics(TimeUtility.DeviceTs, tutorialId);
		Singleton<MessageLabelManager>.instance.controller.ShowMessageWithHighlight(cachedTitleEntry, cachedDescriptionEntry, ownerPos, currentTutorialIsForced, isTopMessage, onClick);
		if (currentTutorialIsForced)
		{
			Log.Debug("Tutorial id " + tutorialId + " is forced!");
		}
		CheckMessageState(tutorialId);
		return true;
	}

	public bool ShowTutorialMessage(string tutorialId, bool isTopMessage = true)
	{
		if (!IsTutorialEventAvailable(tutorialId))
		{
			return false;
		}
		Singleton<MessageLabelManager>.instance.controller.PrepareMessageAnalytics(TimeUtility.DeviceTs, tutorialId);
		Singleton<MessageLabelManager>.instance.controller.Show(cachedTitleEntry, cachedDescriptionEntry, isTopMessage, false);
		CheckMessageState(tutorialId);
		return true;
	}

	public bool ShowTutorialHighlight(string tutorialId, Vector3 ownerPos, OnClickDelegate onClick = null)
	{
		if (!IsTutorialEventAvailable(tutorialId))
		{
			return false;
		}
		Singleton<MessageLabelManager>.instance.controller.PrepareMessageAnalytics(TimeUtility.DeviceTs, tutorialId);
		Singleton<MessageLabelManager>.instance.controller.ShowHighlight(ownerPos, currentTutorialIsForced, true, onClick);
		CheckMessageState(tutorialId);
		return true;
	}

	/// <summary>
	/// The live id is set before the coroutine starts, so no other tutorial can show in the
	/// meantime.
	/// </summary>
	private void CheckMessageState(string tutorialId)
	{
		liveTutorialMessagesId = tutorialId;
		StartCoroutine(WaitForMessageDisposal(tutorialId));
	}

	private IEnumerator WaitForMessageDisposal(string tutorialId)
	{
		// Time is paused only inside a started level. The status is checked again after the wait,
		// so if the level has left STARTED while the message was open, time is not resumed here.
		if (DisposableSingleton<LevelManager>.instance != null && DisposableSingleton<LevelManager>.instance.status == LevelManager.LevelStatus.STARTED)
		{
			Singleton<MiniGameRealTime>.instance.PauseTime();
		}
		SetTutorialAsDone(tutorialId);
		// Polls once per end of frame until the controller reports that the message has closed.
		while (Singleton<MessageLabelManager>.instance.controller.messageIsActive)
		{
			yield return new WaitForEndOfFrame();
		}
		if (DisposableSingleton<LevelManager>.instance != null && DisposableSingleton<LevelManager>.instance.status == LevelManager.LevelStatus.STARTED)
		{
			Singleton<MiniGameRealTime>.instance.ResumeTime();
		}
	}

	private bool IsTutorialEventAvailable(string tutorialId)
	{
		// The profile check skips tutorials already done in earlier sessions; the live id check
		// keeps a second tutorial from stacking on an open one.
		if (Singleton<UserProfileManager>.instance.userProfile.tutorialEvents.ContainsKey(tutorialId) || !string.IsNullOrEmpty(liveTutorialMessagesId))
		{
			return false;
		}
		if (ClientDataModel.current.tutorialEventsDM.TryGetValue(tutorialId, out TutorialEventDM value))
		{
			// Every prerequisite id must already be in the profile. One missing prerequisite makes
			// the tutorial unavailable and leaves the cached fields untouched.
			for (int i = 0; i < value.tutorialEventIds.Length; i++)
			{
				string key = value.tutorialEventIds[i];
				if (!Singleton<UserProfileManager>.instance.userProfile.tutorialEvents.ContainsKey(key))
				{
					return false;
				}
			}
			cachedTitleEntry = value.titleLocalizedEntry;
			cachedDescriptionEntry = value.descriptionLocalizedEntry;
			currentTutorialIsForced = value.isForced;
		}
		else
		{
			Log.Error("Tutorial ID " + tutorialId + " is not present in tutorialEventsDM!!");
			return false;
		}
		return true;
	}

	public void SetTutorialAsDone(string tutorialId)
	{
		if (!doneTutorialMessagesList.Contains(tutorialId))
		{
			doneTutorialMessagesList.Add(tutorialId);
			// The callback clears the live id, which lets the next tutorial pass
			// IsTutorialEventAvailable.
			Singleton<SessionManager>.instance.AddTutorialEvent(tutorialId, float.MaxValue, delegate
			{
				Log.Debug("Tutorial Id " + tutorialId + " marked as done!");
				liveTutorialMessagesId = string.Empty;
			});
		}
	}

	public bool CurrentTutorialExists()
	{
		return Singleton<MessageLabelManager>.instance.controller.messageIsActive;
	}

	/// <summary>
	/// Reflects the last tutorial that passed the availability check.
	/// </summary>
	public bool CurrentTutorialIsForced()
	{
		return currentTutorialIsForced;
	}

	public void CurrentTutorialShowLeaveMessage()
	{
		Singleton<MessageLabelManager>.instance.controller.OnBackbuttonEvent();
	}

	public void ForceTutorialHide()
	{
		Singleton<MessageLabelManager>.instance.controller.Hide(false);
	}
}
