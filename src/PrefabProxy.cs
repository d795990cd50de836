/*
 * Loads a GameObject asset and instantiates it as a child of this object. A change request waits
 * until this object is active and destroys the previous instance. It then takes the asset from
 * debugPrefab, from Resources via AssetBundleManager, or from a bundle through the base
 * UpdateAsset, in that order. ProcessAsset inflates, parents and activates the instance, then sets
 * assetReady, which WaitForAssetReady polls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PrefabInflator))]
public class PrefabProxy : BaseProxy<GameObject>
{
    #region Variables
    protected PrefabInflator inflator;
    protected GameObject prefab;

    protected Coroutine updateOperation;

    protected bool assetReady;

    public long downloadStartTS;

    /// <summary>
    /// Cache layer from current gameObject
    /// </summary>
    protected int cachedLayer = -1;
    #endregion

    #region Properties
    public bool AssetReady
    {
        get { return assetReady; }
    }

    public GameObject Prefab
    {
        get { return prefab; }
    }

    public GameObject debugPrefab;
    #endregion

    #region MonoBehaviour Methods
    protected virtual void Awake()
    {
        inflator = GetComponent<PrefabInflator>();
    }
    #endregion

    #region Public Methods
    public virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, int layer = -1, bool activeState = true)
    {

        // Cleared first so WaitForAssetReady callers block until this request's ProcessAsset
        // finishes.
        assetReady = false;
        this.assetName = assetName;
        this.bundleId = bundleId;
        cachedLayer = layer;

        // The path is captured now because the object may be destroyed during the wait below and
        // could not be named afterwards.
        var cachedName = gameObject.PathName();

        // Yields a frame at a time; Unity's null check on this and gameObject also ends the wait
        // if the component or its object is destroyed.
        while (this != null && gameObject != null && !gameObject.activeInHierarchy)
        {
            yield return 0;
        }

        if (this == null || gameObject == null)
        {
            Log.Warning("GameObject has been destroyed, so the ChangeAssetCoroutine its cancelled... gameobject: " + cachedName);
            yield break;
        }

        // StartCoroutine runs DestroyPrefabCoroutine up to its first yield at once, so the old
        // instance is destroyed and prefab cleared before a new one is loaded.
        StartCoroutine(DestroyPrefabCoroutine());

        if (debugPrefab != null)
        {
            Log.Warning(this, "Be carefull to not put this debug prefab into production.\n Location: {0}", gameObject.name);

            yield return StartCoroutine(ProcessAsset(debugPrefab, activeState));
            yield break;
        }

        GameObject localAsset = Singleton<AssetBundleManager>.instance.GetAssetInResources<GameObject>(assetName, bundleId);

        if (localAsset != null)
        {
            yield return StartCoroutine(ProcessAsset(localAsset, activeState));
            yield break;
        }

        // With no Resources asset, a bundle load is tried only for a non-empty name and a bundle
        // id other than -1; otherwise assetReady stays false.
        if (!string.IsNullOrEmpty(assetName) && bundleId != -1)
        {
            yield return StartCoroutine(UpdateAsset(true, activeState));
        }
    }

    public IEnumerator ChangeAssetCoroutine(GameObject originalPrefab, int layer = -1, bool activeState = true)
    {
        assetReady = false;
        assetName = null;
        bundleId = -1;
        cachedLayer = layer;

        StartCoroutine(DestroyPrefabCoroutine());

        yield return StartCoroutine(ProcessAsset(originalPrefab, activeState));
    }
    #endregion

    #region Private Methods
    protected override IEnumerator ProcessAsset(GameObject p, bool activeState)
    {
        prefab = Instantiate(p);
        // Inflation runs before parenting and activation, so PrefabMaterial components are already
        // replaced by Resources materials when the instance first becomes active.
        inflator.Inflate(prefab);

        transform.MakeChild(prefab.transform, cachedLayer);
        prefab.gameObject.SetActive(activeState);
        assetReady = true;
        yield break;
    }
    #endregion

    #region Public Static Methods
    public static void ReSetShadersIfAny(GameObject target)
    {
        var renderers = target.GetComponentsInChildren<Renderer>(true);
        var images = target.GetComponentsInChildren<Image>(true);
        var rawImages = target.GetComponentsInChildren<RawImage>(true);

        if (renderers != null && renderers.Length > 0)
            ReSetShadersIfAny(renderers);
        if (images != null && images.Length > 0)
            ResetShadersIfAny(images);
        if (rawImages != null && rawImages.Length > 0)
            ResetShadersIfAny(rawImages);
    }
    #endregion

    #region Private Static Methods
    static void ReSetShadersIfAny(Renderer[] renderers)
    {
        for (int i = 0, im = renderers.Length; i < im; i++)
        {
            var materials = renderers[i].sharedMaterials;
            var shaderNames = new string[materials.Length];

            for (int j = 0, jm = materials.Length; j < jm; j++)
            {
                if (materials[j] == null || materials[j].shader == null)
                    continue;

                shaderNames[j] = materials[j].shader.name;

                if (string.IsNullOrEmpty(shaderNames[j]))
                    continue;

                // Each shader is swapped for the one Shader.Find returns for the same name; when
                // none is found the current shader is kept.
                var s = Shader.Find(shaderNames[j]);
                if (s != null)
                    materials[j].shader = s;
            }
        }
    }

    /// <summary>
    /// Image and RawImage both derive from MaskableGraphic, so one routine serves both arrays.
    /// </summary>
    static void ResetShadersIfAny(MaskableGraphic[] images)
    {
        for (int i = 0, im = images.Length; i < im; i++)
        {
            var material = images[i].material;
            if (material == null || material.shader == null)
                continue;

            string shader = material.shader.name;

            if (string.IsNullOrEmpty(shader))
                continue;

            var s = Shader.Find(shader);
            if (s != null)
            {
                material.shader = s;
            }
        }
    }
    #endregion

    #region Coroutine Methods
    public virtual IEnumerator WaitForAssetReady()
    {
        while (!assetReady)
        {
            yield return 0;
        }
    }

    protected virtual IEnumerator DestroyPrefabCoroutine()
    {
        if (prefab != null)
            Destroy(Prefab);
        prefab = null;

        yield break;
    }
    #endregion
}
