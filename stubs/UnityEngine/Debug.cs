// Stand-in for UnityEngine.Debug (Unity engine): log lines to standard output; warnings and errors carry their level in front.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(Text(message));
        }

        public static void LogWarning(object message)
        {
            Engine.Log("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Engine.Log("[Error] " + Text(message));
        }

        /// <summary>Type, message and stack of the exception (and of its inner exceptions).</summary>
        public static void LogException(Exception exception)
        {
            Engine.Log("[Exception] " + exception.ToString());
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
