/*
 * Pools number-stat objects: Create instantiates MinigameManager's prefab under its container,
 * Reset moves an instance back there, and Init coroutine prefills ten instances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinigameNumberStatPool : Pool<MinigameNumberStat>
{
    public MinigameNumberStatPool() : base(10)
    {
    }

    public override MinigameNumberStat Create()
    {
        GameObject obj = GameObject.Instantiate(DisposableSingleton<MinigameManager>.instance.minigameNumberStatPrefab);
        obj.transform.SetParent(DisposableSingleton<MinigameManager>.instance.minigameNumberStatContainer.transform);
        return obj.GetComponent<MinigameNumberStat>();
    }

    public override void Reset(MinigameNumberStat instance)
    {
        instance.transform.SetParent(DisposableSingleton<MinigameManager>.instance.minigameNumberStatContainer.transform);
        instance.transform.localPosition = Vector3.zero;
        // Zero scale leaves a reset instance invisible until a caller gives it a scale again.
        instance.transform.localScale = Vector3.zero;
    }

    public System.Collections.IEnumerator Init()
    {
        for (int i = 0; i < 10; i++)
        {
            Return(Create());
            // Yielding after each creation spreads the ten instantiations over ten frames instead
            // of one.
            yield return null;
        }
    }
}
