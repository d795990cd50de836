/*
 * Drives Game Center sign-in and score reporting on top of the GameCenter wrapper singleton.
 * Sign-in runs as a coroutine that polls a local flag set by the platform callback, and treats the
 * attempt as failed after WAIT_FOR_GC_LIMIT seconds unless the app was paused during the wait. A
 * successful sign-in subscribes to UserProfileManager updates so that each new profile reports its
 * total hero power to the mission leaderboard. Score reporting and the leaderboard UI check
 * IsGameCenterEnabled first, and optional popups tell the player the outcome.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class GameCenterController : Singleton<GameCenterController>
{
	/// Time to wait when GameCenter doesn't respond
	const float WAIT_FOR_GC_LIMIT = 3f;
	/// <summary>
	/// Leaderboard id used by every mission-leaderboard report in this class.
	/// </summary>
	const string LEADERBOARD_ID = "TN_Rank";

	/// Flag to see if GameCenter is authenticated the first time 
	/// Avoid multiple authentication flags
	private bool isFirstAuthenticated = false;
	/// <summary>
	/// Set by OnApplicationPause and cleared at the start of each AuthenticateCR wait. While it is
	/// true, the timeout never fires and the coroutine waits only for the platform callback.
	/// </summary>
	private bool appFocusLost = false;

	private IEnumerator AuthenticateCR(bool showPopup = false, Action cb = null)
	{
		// The lambda captures this local. The callback, the already-authenticated branch or the
		// timeout clears it, and the loop below checks it once per frame.
		bool authInProcessFlag = true;

		if(!IsGameCenterEnabled())
		{
			authInProcessFlag = false;
		}

		if(GameCenter.instance.IsUserAuthenticated())
		{
			if(showPopup) GeneratePopup();
			authInProcessFlag = false;
		}
		else
		{
			GameCenter.instance.Authenticate((bool success) => {
				AuthResultCB(success, showPopup);
				authInProcessFlag = false;
			});
		}

		// This is cleared after the Authenticate call, so only a pause during this wait disables
		// the timeout.
		appFocusLost = false;

		float currentWaitingTime = 0f;
		while(authInProcessFlag) 
		{
			// With 60 frames per second, deltaTime is about 0.0167, so the limit is passed after
			// roughly 181 frames.
			if(!appFocusLost && currentWaitingTime > WAIT_FOR_GC_LIMIT ) 
			{
				Log.Debug("GameCenterController.AuthenticateCR Timeout.");
				AuthResultCB(false, showPopup);
				authInProcessFlag = false;
			}
			currentWaitingTime += Time.deltaTime;
			yield return null;
		}
			
		// Runs on every exit path: already signed in, callback result or timeout.
		if(cb != null) cb();
	}

	/// <summary>
	/// Both pausing and resuming set the flag, and nothing here clears it.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		appFocusLost = true;
	}

	private void AuthResultCB(bool success, bool showPopup)
	{
		if(success)
		{
			// A new handler is added on each successful authentication and none is removed here,
			// so repeated successes add more reports per profile update.
			Singleton<UserProfileManager>.instance.Updated += (UserProfile newUserProfile) => {
				ReportScoreToMissionLeaderboard(newUserProfile.GetAllHeroesPower(), (bool b) => {
					Log.Debug("ReportScoreToMissionLeaderboard: Success : " + b);
				});
			};
			if(showPopup) GeneratePopup();

		}
		else if(!success) 
		{
			Log.Warning("Could not authenticate GameCenter!!!!! showPopup : " + showPopup);
			if(showPopup) CouldNotLoginIntoGCPopup();
		}
	}

	/// <summary>
	/// Only the first call starts authentication, with no popups. Later calls just invoke cb at
	/// once.
	/// </summary>
	public void AuthenticateFirstTime(Action cb = null)
	{
		if(!this.isFirstAuthenticated)
		{
			this.isFirstAuthenticated = true;
			StartCoroutine(this.AuthenticateCR(showPopup: false, cb: cb));
		} else if(cb != null) cb();
	}

	public void ShowLeaderboardUI(bool showPopup = false, Action cb = null)
	{
		if(this.IsGameCenterEnabled())
		{
			if (GameCenter.instance.IsUserAuthenticated ()) {
				GameCenter.instance.ShowLeaderboardUI ();
				if (cb != null) {
					cb();
				}
			} else {
				// After signing in, the coroutine does not open the leaderboard. cb runs when it
				// finishes.
				StartCoroutine(this.AuthenticateCR(showPopup, cb));
			}
		}
	}

	public void UpdateScoreToMissionLeaderboard(Action<bool> cb)
	{
		AddScoreToMissionLeaderboard(0, cb);
	}

	public void AddScoreToMissionLeaderboard(int score, Action<bool> cb)
	{
		// For example, a score of 5 with lastPlayerLevel 12 reports 17. A score of 0 reports the
		// level unchanged.
		int newScore = score + GetCurrentScore();
		ReportScore(newScore, LEADERBOARD_ID, cb);
	}

	public void ReportScoreToMissionLeaderboard(int score, Action<bool> cb)
	{
		ReportScore(score, LEADERBOARD_ID, cb);
	}

	private void ReportScore(int score, string leaderboardId, Action<bool> cb)
	{
		if(IsGameCenterEnabled())
		{
			GameCenter.instance.ReportScore(score, leaderboardId, cb);
		}
	}

	private int GetCurrentScore()
	{
		return Singleton<UserProfileManager>.instance.userProfile.lastPlayerLevel;
	}

	/// <summary>
	/// As written this returns false, so ReportScore and ShowLeaderboardUI skip their Game Center
	/// calls.
	/// </summary>
	public bool IsGameCenterEnabled()
	{
		bool enabled = false;
		return enabled;
	}

	private void GeneratePopup()
	{
		PopupManager.ShowPopup(PopupModelBuilder.Ok(
			Singleton<AppLocalization>.instance.Get("gamecenterpopup_title"),
			Singleton<AppLocalization>.instance.Get("gamecenterpopup_message"),
			PopupSceneRegistry.InfoTestPopup));
	}

	private void CouldNotLoginIntoGCPopup()
	{
		PopupManager.ShowPopup(PopupModelBuilder.Ok(
			Singleton<AppLocalization>.instance.Get("gamecenterpopup_title"),
			Singleton<AppLocalization>.instance.Get("gamecenterpopup_message_loginerror"),
			PopupSceneRegistry.InfoTestPopup));
	}
}
