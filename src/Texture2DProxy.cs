/*
 * Holds a Texture2D chosen by asset name and bundle id, looked up in Resources first and otherwise
 * loaded from a bundle via UpdateAsset.
 */
using System.Collections;
using UnityEngine;

public class Texture2DProxy : BaseProxy<Texture2D>
{
    /// <summary>
    /// Starts as the shared 2x2 placeholder; static fields are initialized before any instance is
    /// created, so this is not null.
    /// </summary>
    Texture2D _texture = defaultTexture;

    static Texture2D defaultTexture = new Texture2D(2, 2);

    public Texture2D texture { get { return _texture; } }

    public virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId)
    {
        // A repeat request for the same name and bundle id is skipped while a texture is held.
        if (assetName == this.assetName && bundleId == this.bundleId && _texture != null)
            yield break;

        this.assetName = assetName;
        this.bundleId = bundleId;

        Texture2D localAsset = Singleton<AssetBundleManager>.instance.GetAssetInResources<Texture2D>(assetName, bundleId);

        if (localAsset != null)
        {
            yield return StartCoroutine(ProcessAsset(localAsset));
            yield break;
        }

        if (!string.IsNullOrEmpty(assetName) && bundleId != -1)
        {
            yield return StartCoroutine(UpdateAsset(true, true));
        }
    }

    protected override IEnumerator ProcessAsset(Texture2D asset, bool activeState = true)
    {
        _texture = asset;
        yield break;
    }
}
