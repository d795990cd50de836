/*
 * Builds a PrefabProxy container for an asset, given either a prefab GameObject or an asset name
 * with a bundle id, and reports completion through an AsyncResult or a callback. LoadAsset
 * validates the parameters, creates or reuses the container, parents it and resets its transform,
 * then runs the proxy's asset-change coroutine. When that coroutine finishes, PostInstantiate
 * moves any AutoDestroy from the spawned prefab onto the proxy, names both objects, applies the
 * local transform and may add a self-destruct timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetFactory : Singleton<AssetFactory> {

	/// <summary>
	/// Copies a transform's local position, rotation and scale when constructed, so later changes
	/// to the source transform do not reach it.
	/// </summary>
	public class TransformProperties {
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale;

		public TransformProperties(Transform t) {
			this.localPosition = t.localPosition;
			this.localRotation = t.localRotation;
			this.localScale = t.localScale;
		}
	}

	public class AssetFactoryParams {
		public enum ActiveState {
			Active,
			Innactive
		}
		public string assetName;
		public GameObject prefabGameObject;
		public PrefabProxy prefabProxyInstance;
		public Transform parent;
		public bool usePrefabTransform;
		public TransformProperties transformProperties;
		public AssetFactoryParams.ActiveState activeState;

		/// <summary>
		/// The default of -2 makes the name-based path in LoadAsset fail, so it must be set to -1
		/// or higher when loading by name.
		/// </summary>
		public int bundleId = -2;
		/// <summary>
		/// Seconds until the proxy destroys itself; a negative value makes PostInstantiate skip
		/// adding the timer.
		/// </summary>
		public float timeForSelfDestruct = timeForSelfDestructAssets;

		public override string ToString ()
		{
			return string.Format ("[AssetFactoryParams prefabName: {0}, prefabGameObject {1}]", assetName, prefabGameObject);
		}
	}

	public const float timeForSelfDestructAssets = 3f;//assets on the world will be destroyed in n sec

	//For naming prefabs
	private Dictionary<string, ulong> assetCounter;
	/// <summary>
	/// Appends a per-name counter that starts at 0: the first call with "Rock" gives "Rock_0", the
	/// next one "Rock_1".
	/// </summary>
	string GetAssetName(string assetName) {
		if (assetCounter == null)
			assetCounter = new Dictionary<string, ulong>();
		if (assetCounter.ContainsKey(assetName)) {
			assetCounter[assetName]++;
		} else {
			assetCounter.Add(assetName, 0);
		}
		return string.Format("{0}_{1}", assetName, assetCounter[assetName]);
	}

	public void LoadAsset(AssetFactoryParams p, System.Action<PrefabProxy> cb) {
		StartCoroutine(LoadAssetCoroutine(p, cb));
	}

	/// <summary>
	/// On any error the callback receives null, because the result value is only set in the success
	/// callbacks; a null cb is allowed.
	/// </summary>
	IEnumerator LoadAssetCoroutine(AssetFactoryParams p, System.Action<PrefabProxy> cb) {
		AsyncResult<PrefabProxy> asyncResult = LoadAsset(p);
		yield return StartCoroutine(asyncResult.WaitForCompletition());
		if(cb != null)
			cb(asyncResult.value);
	}

	public AsyncResult<PrefabProxy> LoadAsset(AssetFactoryParams p) {
		//Validating parameters
		AsyncResult<PrefabProxy> loadAssetResult = new AsyncResult<PrefabProxy>();
		// Fails at once when there is neither a name nor a prefab, or when a caller-supplied proxy
		// has no debugPrefab.
		if((string.IsNullOrEmpty(p.assetName) && (p.prefabGameObject == null)) ||
		   ((p.prefabProxyInstance != null) && (p.prefabProxyInstance.debugPrefab == null))) {
			loadAssetResult.error = true;
			loadAssetResult.isDone = true;
			return loadAssetResult;
		}
		//Creating the Asset container
		PrefabProxy prefabProxy = p.prefabProxyInstance;
		// Without a supplied proxy a new empty GameObject holds it; the failure branch below
		// destroys only this self-made one.
		if(prefabProxy == null) {
			GameObject empty = new GameObject();
			prefabProxy = empty.AddComponent<PrefabProxy>();
		}
		if (p.parent) {
			p.parent.MakeChild(prefabProxy.transform);
		} else {
			this.transform.MakeChild(prefabProxy.transform);
		}
		prefabProxy.transform.localScale = Vector3.one;
		prefabProxy.transform.localRotation = Quaternion.identity;
		prefabProxy.transform.localPosition = Vector3.zero;
		//Creating asset and attaching it to the container
		bool activeState = (p.activeState == AssetFactoryParams.ActiveState.Active);
		if (p.prefabGameObject != null) {
			StartCoroutine(CallChangeAssetCoroutine(prefabProxy, p.prefabGameObject, activeState, () => {
				loadAssetResult.value = prefabProxy;
				PostInstantiate(prefabProxy, p);
				loadAssetResult.isDone = true;
			}));
		} else if ((string.IsNullOrEmpty(p.assetName) == false) && (p.bundleId >= -1)) {
			// Reached only when no prefab was given, and only with a bundleId of -1 or more.
			StartCoroutine(CallChangeAssetCoroutine(prefabProxy, p.assetName, p.bundleId, activeState, () => {
				loadAssetResult.value = prefabProxy;
				PostInstantiate(prefabProxy, p);
				loadAssetResult.isDone = true;
			}));
		} else {
			// Validation already guarantees a name here, so this branch means bundleId is below
			// -1, for example the default -2.
			Log.Debug("ERROR: assetName or bundleId not set! ({0},{1})", p.assetName, p.bundleId);
			if (p.prefabProxyInstance == null) {
				GameObject.Destroy(prefabProxy.gameObject);
			}
			loadAssetResult.error = true;
			loadAssetResult.isDone = true;
		}
		return loadAssetResult;
	}

	IEnumerator CallChangeAssetCoroutine(PrefabProxy prefabProxy, string assetName, int bundleId, bool activeState, System.Action callback) {
		yield return StartCoroutine(prefabProxy.ChangeAssetCoroutine(assetName, bundleId, -1, activeState));
		callback();
	}

	IEnumerator CallChangeAssetCoroutine(PrefabProxy prefabProxy, GameObject originalPrefab, bool activeState, System.Action callback) {
		yield return StartCoroutine(prefabProxy.ChangeAssetCoroutine(originalPrefab, originalPrefab.layer, activeState));
		callback();
	}

	/// <summary>
	/// Copies the delay to a new AutoDestroy on the proxy and removes the prefab's own, so the
	/// timer destroys the whole container.
	/// </summary>
	void CheckAutoDestroy(PrefabProxy p) {
		if (p.Prefab == null) {
			return;
		}
		AutoDestroy pAutoDestroy = p.Prefab.GetComponent<AutoDestroy>();
		if (pAutoDestroy == null) {
			return;
		}
		//We need to clone the AutoDestroy components to the Proxy. This needs to be done because
		//the prefabs are not spawned and reused but are instantiated everytime
		AutoDestroy proxyAD = p.gameObject.AddComponent<AutoDestroy>();
		proxyAD.timeForSelfDestructSeconds = pAutoDestroy.timeForSelfDestructSeconds;
		GameObject.Destroy(pAutoDestroy);
	}

	void PostInstantiate(PrefabProxy prefabProxy, AssetFactoryParams p) {
		//If the prefab did not return (because it was missing) no need to post process
		if (prefabProxy.Prefab == null) {
			return;
		}
		//Destroy prefab auto destroy script and set on proxy
		CheckAutoDestroy(prefabProxy);
		// For a prefab named "Tree" the first load gives "Tree_0" and a proxy named
		// "Tree_0_proxy".
		prefabProxy.Prefab.gameObject.name = GetAssetName(prefabProxy.Prefab.gameObject.name);
		prefabProxy.gameObject.name = prefabProxy.Prefab.gameObject.name + "_proxy";
		//Gathering Transform information
		TransformProperties tp = (p.usePrefabTransform) ? new TransformProperties(prefabProxy.Prefab.transform) : p.transformProperties;
		SetTransformProperties(prefabProxy.Prefab.gameObject, tp);
		//Aggregating Auto destruction after given time
		if (p.timeForSelfDestruct < 0) {
			return;
		}
		// An AutoDestroy moved from the prefab takes precedence, so p.timeForSelfDestruct applies
		// only when the prefab had none.
		if (prefabProxy.gameObject.GetComponent<AutoDestroy>() == null) {
			AutoDestroy pAutoDestroy = prefabProxy.gameObject.AddComponent<AutoDestroy>();
			pAutoDestroy.timeForSelfDestructSeconds = p.timeForSelfDestruct;
		}
	}

	void SetTransformProperties(GameObject target, TransformProperties transformProperties) {
		if (transformProperties != null) {
			target.transform.localPosition = transformProperties.localPosition;
			target.transform.localRotation = transformProperties.localRotation;
			target.transform.localScale = transformProperties.localScale;
		} else {
			target.transform.localPosition = Vector3.zero;
			target.transform.localRotation = Quaternion.identity;
			target.transform.localScale = Vector3.one;
		}
	}
}
