using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the components that hold one asset by name and bundle id (PrefabProxy, SoundProxy,
/// TextureProxy, Texture2DProxy). Each subclass sets assetName and bundleId, takes what is in
/// Resources itself, and calls UpdateAsset for an asset that lives in an asset bundle; the asset
/// found is handed to the subclass's ProcessAsset.
/// </summary>
public abstract class BaseProxy<T> : MonoBehaviour where T : Object
{
	/// <summary>Path of the asset (in Resources, or its name inside the bundle).</summary>
	public string assetName;

	/// <summary>Id of the asset bundle that holds the asset; negative for Resources.</summary>
	public int bundleId = -1;

	/// <summary>
	/// Takes the asset that was found; activeState is whether the result starts active.
	/// </summary>
	protected abstract IEnumerator ProcessAsset(T asset, bool activeState = true);

	/// <summary>
	/// Gets the bundle of bundleId through the AssetBundleManager (from its memory cache, the disk
	/// cache or a download) and, when processAsset is set, loads assetName from it and hands it to
	/// ProcessAsset. When the bundle cannot be had (not in the data model, failed download) the
	/// asset is looked up in Resources instead, so that something is shown. Nothing is processed
	/// when the proxy was destroyed or given another asset meanwhile, or when no asset was found.
	/// </summary>
	protected IEnumerator UpdateAsset(bool processAsset, bool activeState)
	{
		string requestedName = assetName;
		int requestedBundle = bundleId;

		if (string.IsNullOrEmpty(requestedName))
		{
			Log.Warning(this, "BaseProxy.UpdateAsset: no asset name (bundle {0})", requestedBundle);
			yield break;
		}

		T asset = null;
		AssetBundleManager bundles = Singleton<AssetBundleManager>.instance;
		bool bundleKnown = bundles.IsAssetInAssetBundle(requestedBundle)
			&& ClientDataModel.current != null
			&& ClientDataModel.current.assetBundlesDM != null
			&& ClientDataModel.current.assetBundlesDM.ContainsKey(requestedBundle);

		if (bundleKnown)
		{
			bool done = false;
			string error = null;
			AssetBundle bundle = null;
			bundles.GetAssetBundle(requestedBundle, delegate(string cbError, AssetBundle cbBundle, AssetBundleDM cbDM)
			{
				error = cbError;
				bundle = cbBundle;
				done = true;
			});
			while (!done)
			{
				yield return null;
			}

			if (this == null || requestedName != assetName || requestedBundle != bundleId)
			{
				yield break;
			}
			if (!processAsset)
			{
				yield break;
			}

			if (error == null && bundle != null)
			{
				asset = bundle.LoadAsset<T>(requestedName);
			}
			if (asset == null)
			{
				Log.Warning(this, "BaseProxy.UpdateAsset: '{0}' not found in bundle {1}: {2}", requestedName, requestedBundle, error ?? "no such asset");
			}
		}
		else if (!processAsset)
		{
			yield break;
		}

		if (asset == null)
		{
			asset = Resources.Load<T>(ResourcesPath(requestedName));
		}

		if (asset == null)
		{
			Log.Error(this, "BaseProxy.UpdateAsset: could not find '{0}' (bundle {1})", requestedName, requestedBundle);
			yield break;
		}

		yield return StartCoroutine(ProcessAsset(asset, activeState));
	}

	/// <summary>The asset's path without its file extension, as Resources takes it.</summary>
	private static string ResourcesPath(string name)
	{
		string extension = Path.GetExtension(name);
		return string.IsNullOrEmpty(extension) ? name : name.Substring(0, name.Length - extension.Length);
	}
}
