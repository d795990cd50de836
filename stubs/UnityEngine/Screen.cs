// Stand-in for UnityEngine.Screen (Unity engine): the device screen settings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }
}
