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
        // Destroys the previous texture, including one that came from Resources or a bundle.
        if (_texture != null)
            Destroy(_texture);

        Texture localAsset = Singleton<AssetBundleManager>.instance.GetAssetInResources<Texture>(assetName, bundleId);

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

    protected override IEnumerator ProcessAsset(Texture asset, bool activeState = true)
    {
        _texture = asset;
        yield break;
    }
}
