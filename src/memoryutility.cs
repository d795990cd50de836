/*
 * Frees memory by clearing the loaded asset bundles, blocking AssetBundleManager, and unloading
 * unused assets. It unblocks once the unload finishes.
 */
using UnityEngine;
using System.Collections;

public static class MemoryUtility
{
	public static void ReleaseMemoryCache()
    {
        Log.Info("MemoryUtility.ReleaseMemoryCache");

        Singleton<AssetBundleManager>.instance.ClearLoadedBundles();

        Singleton<AssetBundleManager>.instance.blocked = true;
        // A static class cannot start coroutines, so the unload runs on AssetBundleManager's
        // instance.
        Singleton<AssetBundleManager>.instance.StartCoroutine(UnloadUnusedAssets());
    }

    private static IEnumerator UnloadUnusedAssets()
    {
        yield return Resources.UnloadUnusedAssets();
        Singleton<AssetBundleManager>.instance.blocked = false;
    }
}
