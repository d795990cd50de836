// Stand-in for UnityEngine.SleepTimeout (Unity engine): values for Screen.sleepTimeout.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
