// Stand-in for UnityEngine.Input (Unity engine): the keys that the start presses through
// StandIn.Runtime.PressKey; no touches.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>True during the frame after the start pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.KeysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return Engine.Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return Engine.Touches[index];
        }
    }
}
