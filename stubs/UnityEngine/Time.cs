// Stand-in for UnityEngine.Time (Unity engine): game time advancing a fixed 1/60 s per frame. Nothing
// reads the wall clock, so runs repeat.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return Engine.CurrentTime; }
        }

        public static float deltaTime
        {
            get { return Engine.FrameStep; }
        }

        /// <summary>Game time too: there is no separate real clock.</summary>
        public static float realtimeSinceStartup
        {
            get { return Engine.CurrentTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return Engine.CurrentTime - Engine.LevelLoadTime; }
        }
    }
}
