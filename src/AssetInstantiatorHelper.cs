/*
 * Coroutine helpers that load assets onto existing UI objects by attaching proxy components and
 * waiting for them to finish, plus a synchronous setter for the signed-in user's picture taken
 * from FacebookManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AssetInstantiatorHelper : Singleton<AssetInstantiatorHelper> {

    public IEnumerator InstantiatePrefabCoroutine(GameObject container, string prefabName, int bundleId)
    {
        if (container == null) 
		{
			Log.Warning("InstantiatePrefabCoroutine: Container of the prefab is null! Impossible to instantiate!");
			yield break;
		}
        
		// Every call adds another PrefabProxy to the container, and the coroutine waits until that
		// proxy has finished changing its asset.
		var pProxyComponent = container.AddComponent<PrefabProxy>();
		yield return StartCoroutine(pProxyComponent.ChangeAssetCoroutine(prefabName, bundleId, -1, true));
    }

    public IEnumerator ConfigureTexture(Image imageObject, string iconAsset, int abId)
    {
        if (imageObject == null)
        {
            Log.Warning("Impossible to configure texture on a null Image object. Has it been destroyed?");
            yield break;
        }
        // Inactive images are refused as well as null ones; the check covers both the GameObject
        // hierarchy and the Image component.
        if (!imageObject.gameObject.activeInHierarchy || !imageObject.isActiveAndEnabled)
        {
            Log.Warning("Could not configure texture on inactive image object ({0}).", imageObject);
			yield break;
		}

        // A new Texture2DProxy is attached on each call. Its texture is read only after
        // ChangeAssetCoroutine completes.
        var tp = imageObject.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(iconAsset, abId));
        // The sprite covers the whole texture and uses a bottom-left pivot (Vector2.zero). The
        // Image is enabled only after the sprite is assigned.
        imageObject.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);
        imageObject.enabled = true;
    }

	/// <summary>
	/// Uses overrideSprite, so the Image's own sprite stays underneath. With hideIfEmpty, a missing
	/// picture deactivates the whole GameObject instead of leaving the old image visible.
	/// </summary>
	public void ConfigureUserPicture(Image imageObject, bool hideIfEmpty = false)
	{
		if (!imageObject.IsActive())
		{
			Log.Warning("Could not configure texture on inactive image object.");
			return;
		}

		var img = Singleton<FacebookManager>.instance.userPicture;
		if (img == null)
		{
			if (hideIfEmpty)
			   imageObject.gameObject.SetActive(false);
			return;
		}

		var r = new Rect(0, 0, img.width, img.height);
		imageObject.overrideSprite = Sprite.Create(img, r, Vector2.zero);
    }
}
