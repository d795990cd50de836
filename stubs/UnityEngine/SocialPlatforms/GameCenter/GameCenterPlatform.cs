// Stand-in for UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform (Unity engine): Apple's Game Center,
// which is not here; a reset answers false and the banner setting is only logged.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            Debug.Log("[social] reset all achievements: no Game Center here");
            if (callback != null) callback(false);
        }

        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
            Debug.Log("[social] show default achievement completion banner: " + value);
        }
    }
}
