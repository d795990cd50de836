using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

using GameCenterGameInfo = UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform;

/// <summary>
/// Lazily created single instance over Unity's Social API, keeping a cache of loaded achievements
/// keyed by id.
/// </summary>
public class GameCenter
{
	private static GameCenter _instance;

	/// <summary>
	/// Filled only by ProcessLoadedAchievements; until a load completes, every achievement counts
	/// as unknown and not complete.
	/// </summary>
	private Dictionary<string, IAchievement> achievements;

	private GameCenter()
	{
		this.achievements = new Dictionary<string, IAchievement>();
	}

	public static GameCenter instance
	{
		get {
			if(_instance == null) {
				_instance = new GameCenter();
			}
			return _instance;
		}
	}

	//------------------------------------------------------------------------//
	// PUBLIC/PROTECTED METHODS												  //
	//------------------------------------------------------------------------//

	public void Authenticate(Action<bool> cb)
	{
		Log.Debug("GameCenter.Authenticate : +");
		Social.localUser.Authenticate(cb);
		Log.Debug("GameCenter.Authenticate : -");
	}

	public bool IsUserAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	//------------------------------ ACHIEVEMENTS ----------------------------//

	public void ShowAchievementUI()
	{
		if(this.IsUserAuthenticated()) {
			Social.ShowAchievementsUI();
		}
	}

	public void ShowLeaderboardUI()
	{
		if(this.IsUserAuthenticated()) {
			Social.ShowLeaderboardUI();
		}
	}

	/// <summary>
	/// Adds percentage not achieved for an achievement, given the achievement ID
	/// </summary>
	/// <param name="achievementID">achievementID of the target achievement.</param>
	/// <param name="percentageToAdd">percentage that will be added to the achievement</param>
	public bool AddAchievementProgress(string achievementID, float percentageToAdd)
	{
		IAchievement achievement = GetAchievement(achievementID);
		if(achievement != null) {
			// Example: cached 40 percent plus 25 reports 65. No upper bound is applied to the sum.
			return this.ReportAchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd);
		}
		// Without a cached entry, the amount to add is reported as the absolute progress.
		return this.ReportAchievementProgress(achievementID, percentageToAdd);
	}

	/// <summary>
	/// Sets the percentage achieved for an achievement, given the achievement ID
	/// </summary>
	/// <param name="achievementID">achievementID of the target achievement.</param>
	/// <param name="progressCompleted">percentage completed for the achievement.</param>
	public bool ReportAchievementProgress(string achievementID, float progressCompleted)
	{
		if(Social.localUser.authenticated)
		{
			// An achievement already cached as completed is not reported again and counts as
			// success.
			if(!this.IsAchievementComplete(achievementID))
			{
				bool success = false;
				Social.ReportProgress(achievementID, progressCompleted, (bool result) => {
					if (result) {
						success = true;
						// Reload so the next AddAchievementProgress adds to the reported
						// percentage.
						LoadAchievements();
						Debug.Log("Successfully reported progress");
					} else {
						success = false;
						Debug.Log("Failed to report progress");
					}
				});
				// Only reflects a callback that has already run when ReportProgress returns; a
				// later result does not reach the caller.
				return success;
			}
			return true;
		} else {
			Debug.Log ("ERROR: GameCenter user not authenticated");
			return false;
		}
	}

	/// <summary>
	/// Resets all the achievement made by the player, deleting all the progress made on every achievement.
	/// </summary>
	public void ResetAchievements()
	{
		// Calls the Game Center platform directly instead of going through Social.
		GameCenterGameInfo.ResetAllAchievements (this.ResetAchievementsHandler);
	}

	private void LoadAchievements()
	{
		Social.LoadAchievements (this.ProcessLoadedAchievements);
	}

	/// <summary>
	/// Matches the shape of the Authenticate callback; success fills the achievement cache.
	/// </summary>
	public void ProcessAuthentication(bool success) {
		if (success) {
			Debug.Log("Authenticated, checking achievements");
			this.LoadAchievements();
			// Show local, in-game alert when an achievement is reached.
			GameCenterGameInfo.ShowDefaultAchievementCompletionBanner(true);
		} else {
			Debug.Log(" Failed to authenticate");
		}
	}

	// This function gets called when the LoadAchievement call completes
	void ProcessLoadedAchievements (IAchievement[] achievements) 
	{
		// Cleared before refilling, so an empty result leaves the cache empty. Dictionary.Add
		// throws on a duplicate id.
		this.achievements.Clear();
		if(achievements.Length == 0) {
			Debug.Log(" Error: no achievements found");
		} else {
			Debug.Log(" Got " + achievements.Length + " achievements");
			foreach(IAchievement achievement in achievements) {
				this.achievements.Add(achievement.id, achievement);
			}
		}
	}

	private bool IsAchievementComplete(string achievementID)
	{
		IAchievement achievement = GetAchievement(achievementID);
		// Unknown ids count as not complete.
		return achievement != null && achievement.completed;
	}

	private IAchievement GetAchievement(string achievementID)
	{
		IAchievement achievementToReturn;
		this.achievements.TryGetValue(achievementID, out achievementToReturn);
		return achievementToReturn;
	}

	// Callback called when achievements get reseted
	void ResetAchievementsHandler (bool status) 
	{
		if(status)
		{
			// Cleared at once so stale completion flags do not block reports before the reload
			// finishes.
			this.achievements.Clear();
			this.LoadAchievements();
			Debug.Log("Achievements successfully resetted!");
		} 
		else 
		{
			Debug.Log("Achievements reset failure!");
		}
	}

	//------------------------------- LEADERBOARD ----------------------------//

	/// <summary>
	/// Report the score to the congigured Game Center leaderboard
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="leaderboardId"> leaderboard id.</param>
	public void ReportScore(int score, string leaderboardId, Action<bool> cb)
	{
		if (this.IsUserAuthenticated())
		{
			Social.ReportScore(score, leaderboardId, cb);
		} 
		else
		{
			// Without authentication cb is never invoked.
			Log.Debug("Error: No scores Reported");
		}
	}

	/// <summary>
	/// Loads the score from the leaderboard.
	/// </summary>
	/// <param name="leaderboardId"> leaderboard id.</param>
	public void LoadScores(string leaderboardId, Action<IScore[]> cb)
	{
		if (this.IsUserAuthenticated())
		{
			Social.LoadScores(leaderboardId, cb);
		}
		else
		{
			// Without authentication cb is never invoked.
			Log.Debug("Error: No scores loaded");
		}
	}
}
