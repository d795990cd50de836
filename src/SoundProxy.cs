/*
 * Holds an AudioClip chosen by asset name and bundle id. A negative bundle id is looked up in
 * Resources, any other id is loaded through the base UpdateAsset, and ProcessAsset stores the
 * result.
 */
using System.Collections;
using UnityEngine;

public class SoundProxy : BaseProxy<AudioClip>
{
    AudioClip clip;

    public AudioClip audioClip { get { return clip; } }

    public virtual IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, bool activeState = false)
    {
        this.assetName = assetName;
        this.bundleId = bundleId;

        // A null or empty name leaves the current clip unchanged.
        if (!string.IsNullOrEmpty(assetName))
        {
            if (bundleId < 0)
            {
                var localAsset = Singleton<AssetBundleManager>.instance.GetAssetInResources<AudioClip>(assetName, bundleId);
                if (localAsset != null)
                {
                    yield return StartCoroutine(ProcessAsset(localAsset, activeState));
                    yield break;
                }
            }
            else
                yield return StartCoroutine(UpdateAsset(true, true));
        }
    }


    protected override IEnumerator ProcessAsset(AudioClip asset, bool activeState)
    {
        clip = asset;
        yield break;
    }
}
