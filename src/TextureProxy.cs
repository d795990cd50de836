/*
 * Holds a Texture chosen by asset name and bundle id. Each request resets texture to null, then
 * looks the asset up in Resources or, failing that, in a bundle via UpdateAsset.
 */
using System.Collections;
using UnityEngine;

public class TextureProxy : BaseProxy<Texture>
{
    Texture _texture;

    public Texture texture { get { return _texture; } }

    public virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId)
    {
        this.assetName = assetName;
        this.bundleId = bundleId;
        // Releases the reference to the previous texture; loaded assets are shared and are not destroyed here.
        _texture = null;

        Texture localAsset = Singleton<AssetBundleManager>.instance.GetAssetInResources<Texture>(assetName, bundleId);

        if (localAsset != null)
        {
            yield return StartCoroutine(ProcessAsset(localAsset));
            yield break;
        }

        // When neither source applies, texture stays null because it was cleared above.
        if (!string.IsNullOrEmpty(assetName) && bundleId != -1)
        {
            yield return StartCoroutine(UpdateAsset(true, true));
        }
    }

    protected override IEnumerator ProcessAsset(Texture asset, bool activeState = true)
    {
        _texture = asset;
        yield break;
    }
}
