/*
 * Forwards a memory warning to MemoryUtility.ReleaseMemoryCache, ignoring the message text.
 */
using UnityEngine;

public class MemoryUtilityManager : Singleton<MemoryUtilityManager>
{
    public void ReceivedMemoryWarning(string unusedMessage)
    {
        Log.Info("MemoryUtilityManager.ReceivedMemoryWarning");
        MemoryUtility.ReleaseMemoryCache();
    }
}
