// Stands in for the Adjust SDK for Unity (com.adjust.sdk.Adjust): attribution tracking. Here it
// only logs what it is told; nothing is sent.
using UnityEngine;

namespace com.adjust.sdk
{
    public static class Adjust
    {
        public static void appDidLaunch(string appToken, AdjustUtil.AdjustEnvironment environment, AdjustUtil.LogLevel logLevel, bool eventBuffering)
        {
            Debug.Log("Adjust.appDidLaunch: token " + appToken + ", " + environment + ", log level " + logLevel + ", event buffering " + eventBuffering);
        }
    }
}
