// Stand-in for UnityEngine.Application (Unity engine): paths, flags and additive scene loading from the
// scene table that the start registers (StandIn.Runtime.RegisterScene).
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Engine.StreamingAssetsPath; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The local network: the game server stand-in runs on this machine.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static bool genuine
        {
            get { return true; }
        }

        public static bool genuineCheckAvailable
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate
        {
            get { return Engine.TargetFrameRate; }
            set { Engine.TargetFrameRate = value; }
        }

        public static ThreadPriority backgroundLoadingPriority
        {
            get { return Engine.BackgroundLoadingPriority; }
            set { Engine.BackgroundLoadingPriority = value; }
        }

        /// <summary>Builds the named scene on a later frame, beside the scenes already loaded.</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return Scenes.LoadAdditiveAsync(levelName);
        }

        public static void OpenURL(string url)
        {
            Engine.Log("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Log("[Quit]");
        }
    }
}
