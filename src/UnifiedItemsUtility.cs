/*
 * Creates item tiles from a prefab that is loaded from Resources on first use and then cached.
 * Every overload goes through the container-only InstantiateUnifiedPrefab, which parents and names
 * the copy. Most overloads then start the controller's matching Init coroutine on this singleton,
 * so the setup runs over frames.
 */
using UnityEngine;

public class UnifiedItemsUtility : Singleton<UnifiedItemsUtility>
{
    private Object _unifiedItemPrefab;
    public Object unifiedItemPrefab
    {
        get
        {
            if (_unifiedItemPrefab == null)
            {
                _unifiedItemPrefab = Resources.Load("UI/UnifiedItems");
            }
            return _unifiedItemPrefab;
        }
    }

    /// <summary>
    /// Grows with each instance. The name uses the value before the increment and the Init calls
    /// receive the value after it, so the first tile is named UnifiedItemPrefab0 and initialized
    /// with 1.
    /// </summary>
    private int prefabInstancesCounter = 0;

    public UnifiedItemPrefabController InstantiateUnifiedPrefab(GameObject container)
    {
        GameObject unifiedMysteryChest = Object.Instantiate(unifiedItemPrefab) as GameObject;
        // SetParent keeps the world transform, so scale and local position are reset afterwards to
        // put the copy at the container's origin at unit scale.
        unifiedMysteryChest.transform.SetParent(container.transform);
        unifiedMysteryChest.name = "UnifiedItemPrefab" + (prefabInstancesCounter++);
        unifiedMysteryChest.transform.localScale = Vector3.one;
        unifiedMysteryChest.transform.localPosition = Vector2.zero;

        return unifiedMysteryChest.GetComponent<UnifiedItemPrefabController>();
    }

    public void InstantiateUnifiedPrefab(PveRewardDM pveRewardDM, GameObject container)
    {
        UnifiedItemPrefabController ctrl = InstantiateUnifiedPrefab(container);

        // A null reward gets an empty tile instead of a call to Init.
        if (pveRewardDM != null)
        {
            StartCoroutine(ctrl.Init(pveRewardDM, prefabInstancesCounter, true));
        }
        else
        {
            StartCoroutine(ctrl.InitEmpty(prefabInstancesCounter));
        }
    }

    public void InstantiateUnifiedPrefab(string lootId, string quantityText, bool shouldShowTooltip, GameObject container)
    {
        UnifiedItemPrefabController ctrl = InstantiateUnifiedPrefab(container);
        StartCoroutine(ctrl.Init(lootId, quantityText, shouldShowTooltip));
    }

    public void InstantiateUnifiedPrefab(string lootId, LootType lootType, int quantity, bool shouldShowTooltip, GameObject container)
    {
        UnifiedItemPrefabController ctrl = InstantiateUnifiedPrefab(container);
        StartCoroutine(ctrl.InitWithTreasureId(lootId, lootType, quantity, shouldShowTooltip));
    }

    public void InstantiateUnifiedPrefab(CharacterDM monsterDefinition, GameObject container)
    {
        UnifiedItemPrefabController ctrl = InstantiateUnifiedPrefab(container);

        if (monsterDefinition != null)
        {
            StartCoroutine(ctrl.Init(monsterDefinition, prefabInstancesCounter, true));
        }
        else
        {
            StartCoroutine(ctrl.InitEmpty(prefabInstancesCounter));
        }
    }

    /// <summary>
    /// Unlike the other overloads that take arguments, this returns the controller, so the caller
    /// keeps a handle to the empty tile.
    /// </summary>
    public UnifiedItemPrefabController InstantiateUnifiedPrefabEmpty(GameObject container)
    {
        UnifiedItemPrefabController ctrl = InstantiateUnifiedPrefab(container);
        StartCoroutine(ctrl.InitEmpty(prefabInstancesCounter));
        return ctrl;
    }
}
