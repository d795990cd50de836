// Stands in for the Crittercism crash-reporting plug-in (Crittercism): here it only logs what it
// is told; nothing is sent.
using UnityEngine;

public static class Crittercism
{
    private static bool initialized;

    public static void Init(string appId)
    {
        initialized = true;
        Debug.Log("Crittercism.Init: " + appId);
    }

    public static void SetUsername(string username)
    {
        Debug.Log("Crittercism.SetUsername: " + username + (initialized ? string.Empty : " (before Init)"));
    }
}
