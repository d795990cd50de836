// Stand-in for UnityEngine.Social (Unity engine): the social platform API. No platform is reachable here:
// the user is never authenticated, reports answer false, loads return empty arrays, and the UI calls log.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void ShowAchievementsUI()
        {
            Debug.Log("[social] show achievements UI");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[social] show leaderboard UI");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[social] report progress " + achievementID + ": not authenticated");
            if (callback != null) callback(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[social] report score " + score + " to " + board + ": not authenticated");
            if (callback != null) callback(false);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null) callback(new IAchievement[0]);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            if (callback != null) callback(new IScore[0]);
        }
    }
}
