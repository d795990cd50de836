/*
 * Keeps asset bundle files in an "abcache" folder under persistentDataPath and hands loaded
 * bundles to callers through callbacks. It uses three request queues built with limits 8, 4 and 2:
 * loading from disk, priority download and background download. Init must run first, to create the
 * folder and queues and to migrate legacy files. StartDownloads then needs a connected session,
 * and it hooks network and data model events. These events clean stale files and queue background
 * downloads of every missing bundle, in priority order, while on a local network. Requests go
 * through a memory cache of loaded bundles, then the queues, then disk, then download.
 * DataModelUpdated keeps the loaded bundles whose hash did not change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

public class AssetBundleManager : Singleton<AssetBundleManager> {
	/// <summary>
	/// Preference flag; once it is stored as true, the migration is skipped on later runs.
	/// </summary>
	private const string moveAssetBundlesToNewLocationDoneKey = "ABM.MoveAssetBundlesToNewLocationDone";
	public static string abCachePath = Path.Combine(Application.persistentDataPath, "abcache");
	/// <summary>
	/// While true, every GetAssetBundleCoroutine waits a frame at a time before doing anything.
	/// </summary>
	public bool blocked = false;

	private WWWQueue priorityFromDiskQueue;
	private WWWQueue priorityDownloadQueue;
	private WWWQueue bgDownloadQueue;

	public SkinnedMeshRenderer skinnedMeshRendererFix { get;  set; }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	public void Init() {
		LogDebug("ABM.Init");
		// Must come before the migration, which moves files into this folder; it does nothing if
		// the folder exists.
		Directory.CreateDirectory(abCachePath);
		this.priorityFromDiskQueue = new WWWQueue(this, 8);
		this.priorityDownloadQueue = new WWWQueue(this, 4);
		this.bgDownloadQueue = new WWWQueue(this, 2);
		MoveAssetBundlesToNewLocation();
	}

	private void MoveAssetBundlesToNewLocation() {
		LogDebug("ABM.MoveAssetBundlesToNewLocation");
		KeyValueStorage storage = KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES);
		bool moveDone = storage.GetValue<bool>(moveAssetBundlesToNewLocationDoneKey, false);
		if (moveDone) {
			LogDebug("ABM.MoveAssetBundlesToNewLocation: Move already done, skipping!");
			return;
		}

		// Only top-level files are scanned. Names in the legacy hash-plus-id form are renamed to
		// the hash_id form, and if the new name already exists the old copy is deleted.
		string[] contents = Directory.GetFiles(Application.persistentDataPath);
		for (int i = 0; i < contents.Length; i++) {
			string content = contents[i];
			string fileName = Path.GetFileName(content);
			string hash;
			int bundleId;
			if (AssetBundleDM.ParseFileNameLegacy(fileName, out hash, out bundleId)) {
				string destinationFileName = Path.Combine(abCachePath, AssetBundleDM.CreateFileName(hash, bundleId));
				LogDebug("ABM.moveAssetBundlesToNewLocationDoneKey: from: {0} to: {1}", content, destinationFileName);
				//check if the file exists in the new location
				if (!File.Exists(destinationFileName))  {
					//move
					File.Move(content, destinationFileName);
				} else {
					//erase old version
					File.Delete(content);
				}
			}

		}

		// Set only after the loop finishes; an exception from File.Move or File.Delete escapes
		// before this, so the migration runs again on the next Init.
		storage.SetValue(moveAssetBundlesToNewLocationDoneKey, true);
	}

	private bool started = false;
	private bool allAssetsDownloaded = false;

	public void StartDownloads() {
		// The started flag makes repeat calls do nothing, so the event handlers below are attached
		// only once.
		if (started) return;
		if (Singleton<SessionManager>.instance.connectedState != SessionManager.ConnectedState.Connected) {
			Log.Error("ABM.StartDownloads: Should be called once SessionManager is connected");
			return;
		}

		started = true;
		allAssetsDownloaded = false;
		Singleton<NetworkStatus>.instance.NetworkStatusChanged += TryDownloadMissingAssetBundles;
		Singleton<InitializationManager>.instance.DataModelUpdated += DataModelUpdated;

		// Cleaning first removes files whose hash changed, so the existence check in
		// DownloadMissingAssetBundles does not treat them as downloaded.
		CleanCachedABs();
		TryDownloadMissingAssetBundles();
	}

	private void CancelLowPriorityDownloads() {
		LogDebug("ABM.CancelLowPriorityDownloads");
		bgDownloadQueue.CancelPending();
	}


	/// <summary>
	/// Also the NetworkStatusChanged handler, so it runs again whenever reachability changes.
	/// </summary>
	private void TryDownloadMissingAssetBundles() {
		LogDebug("ABM.TryDownloadMissingAssetBundles network:{0}", Singleton<NetworkStatus>.instance.Reachability);
		if (!started) {
			LogDebug("ABM.TryDownloadMissingAssetBundles downloads not started, doing nothing.");
			return;
		} 

		if (allAssetsDownloaded) {
			LogDebug("ABM.TryDownloadMissingAssetBundles all assets downloaded, doing nothing.");
			return;
		}

		// Background downloads start only on a local network. Any other state cancels pending
		// background requests and leaves the priority queues running.
		if (Singleton<NetworkStatus>.instance.Reachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			DownloadMissingAssetBundles();
		} else {
			CancelLowPriorityDownloads();
		}
	}

	private void DataModelUpdated() {
		LogDebug("ABM.DataModelUpdated");
		// Loaded bundles whose hash is unchanged move to a new dictionary and leave the old one.
		// Example: loaded ids 3 and 4, with only 4 changing hash, keep 3, and ClearLoadedBundles
		// then unloads 4 and any id no longer in the model.
		allAssetsDownloaded = false;
		AssetBundleDM abdmOld;
		LoadedAB loadedBundle;
		Dictionary< int, LoadedAB > newLoadedABs = new Dictionary<int, LoadedAB>();
		Dictionary<int, AssetBundleDM> allABsDictionary = ClientDataModel.current.assetBundlesDM;
		foreach (AssetBundleDM abdmNew in allABsDictionary.Values) {
			if (loadedABs.TryGetValue(abdmNew.id, out loadedBundle) && loadedBundle.abdm.PlatformHash() == abdmNew.PlatformHash()) {
				newLoadedABs[abdmNew.id] = loadedBundle;
				// The new DM object replaces the old one, so later callers see the updated
				// priority and tag.
				loadedBundle.abdm = abdmNew;
				loadedABs.Remove(abdmNew.id);
			}
			// Queued requests for a bundle whose hash changed are cancelled in all three queues,
			// because they would fetch or load the old content.
			if (priorityFromDiskQueue.TryGet(abdmNew.id, out abdmOld) && abdmOld.PlatformHash() != abdmNew.PlatformHash()) {
				priorityFromDiskQueue.Cancel(abdmNew.id);
			}
			if (priorityDownloadQueue.TryGet(abdmNew.id, out abdmOld) && abdmOld.PlatformHash() != abdmNew.PlatformHash()) {
				priorityDownloadQueue.Cancel(abdmNew.id);
			}
			if (bgDownloadQueue.TryGet(abdmNew.id, out abdmOld) && abdmOld.PlatformHash() != abdmNew.PlatformHash()) {
				bgDownloadQueue.Cancel(abdmNew.id);
			}
		}


		ClearLoadedBundles();

		// Must follow ClearLoadedBundles, which would otherwise unload the bundles kept above.
		loadedABs = newLoadedABs;
		bgDownloadQueue.CancelPending();
		CleanCachedABs();
		TryDownloadMissingAssetBundles();
	}

	private Dictionary<int, LoadedAB> loadedABs = new Dictionary<int, LoadedAB>();
	private void CleanCachedABs() {
		LogDebug("ABM.CleanCachedABs");
		Dictionary<int, AssetBundleDM> allABsDictionary = ClientDataModel.current.assetBundlesDM;
		// Every file in abcache is checked against the current model. A file whose id is in the
		// model but whose hash differs is deleted. A file whose id left the model is deleted
		// unless a priority queue still holds that id. A file whose name does not parse is always
		// deleted.
		string[] contents = Directory.GetFiles(abCachePath);
		for (int i = 0; i < contents.Length; i++) {
			string content = contents[i];
			string fileName = Path.GetFileName(content);
			string hash;
			int bundleId;
			if (AssetBundleDM.ParseFileName(fileName, out hash, out bundleId)) {
				AssetBundleDM currVersion;
				if (allABsDictionary.TryGetValue(bundleId, out currVersion)) {
					//the ab file still exists in our list
					if (currVersion.PlatformHash() != hash) {
						//remove
						LogDebug("ABM.CleanCachedABs: Deleting AB with different CRC: {0}", fileName);
						DeleteCachedAB(fileName);
					}
				} else if (!priorityDownloadQueue.Contains(bundleId) && !priorityFromDiskQueue.Contains(bundleId)) {
					//not found in new ab list, it is no longer needed, erase it from disk
					LogDebug("ABM.CleanCachedABs: Deleting old AB: {0}", fileName);
					DeleteCachedAB(fileName);
				}
			} else {
				Log.Warning("ABM.CleanCachedABs: Wrong file name on abcache path. Deleting it. File: " + fileName);
				DeleteCachedAB(fileName);
			}
		}
	}

		
	private void DownloadMissingAssetBundles() {
		LogDebug("ABM.DownloadMissingAssetBundles");
		List<AssetBundleDM> abdList = new List<AssetBundleDM>(ClientDataModel.current.assetBundlesDM.Values);
		// Sorts by ascending priority value, so priorities 3, 1, 2 are queued in the order 1, 2,
		// 3.
		abdList.Sort(delegate(AssetBundleDM x, AssetBundleDM y) {
			return x.priority - y.priority;
		});
		LogDebug("ABM.DownloadMissingAssetBundles: Going to check: {0} assets.", abdList.Count);
		allAssetsDownloaded = false;

		for (int i = 0; i < abdList.Count; i++) {
			AssetBundleDM abdm = abdList[i];
			// A bundle is queued only when its cache file is absent and neither download queue
			// already holds it, so repeated calls add no duplicates.
			if (
				!File.Exists(Path.Combine(abCachePath, abdm.CreateFileName())) && 
				!priorityDownloadQueue.Contains(abdm.id) && 
				!bgDownloadQueue.Contains(abdm.id)) {
				bgDownloadQueue.Enqueue(abdm, false, null);
			}
		}

		// A non-empty queue still counts bundles queued by earlier calls; the flag turns true only
		// when nothing is left to fetch, and DataModelUpdated or StartDownloads reset it.
		if (bgDownloadQueue.Count == 0) {
			LogDebug("ABM.DownloadMissingAssetBundles all asset bundles downloaded.");
			allAssetsDownloaded = true;
		}
	}


	/// <summary>
	/// error is null on success; assetBundle is null on failure, and also when the file is on disk
	/// but was not asked to load.
	/// </summary>
	public delegate void GetAssetBundleCallback(string error, AssetBundle assetBundle, AssetBundleDM dm);

	/// <summary>
	/// Keeps the DM next to its bundle so DataModelUpdated can compare hashes.
	/// </summary>
	private class LoadedAB {
		public AssetBundleDM abdm;
		public AssetBundle ab;
	}

	public void GetAssetBundle(int id, GetAssetBundleCallback cb) {
		// When not blocked and the bundle is already in memory, cb runs before this call returns,
		// because a coroutine runs synchronously up to its first yield.
		StartCoroutine(GetAssetBundleCoroutine(id, true, cb));
	}

	private IEnumerator GetAssetBundleCoroutine(int id, bool load, GetAssetBundleCallback cb) {
		LogDebug("ABM.GetAssetBundleCoroutine: AB {0} requested by client", id);
		while (blocked) yield return 0;
		LoadedAB loadedBundle;
		if (loadedABs.TryGetValue(id, out loadedBundle)) {
			LogDebug("ABM.GetAssetBundleCoroutine: retrieving asset from memory cache. Id: {0}", id);
			cb(null, loadedBundle.ab, loadedBundle.abdm);
			yield break;
		}
			 
		AssetBundleDM abdm;
		if (!ClientDataModel.current.assetBundlesDM.TryGetValue(id, out abdm))
		{
			cb("AssetBundle not found in DM, id: "+id, null, null);
			yield break;
		}

		// Keyed by the captured abdm.id. It stores only a successful load and never replaces an
		// existing entry, then always forwards the result to the caller.
		GetAssetBundleCallback abLoadedCB = (cbError, cbAB, cbABDM) => {
			LogDebug("ABM.GetAssetBundleCoroutine: Executing abLoadedCB for: {0}", cbABDM.CreateFileName());
			if (cbError == null && cbAB != null && !loadedABs.ContainsKey(abdm.id)) {
				LogDebug("ABM.GetAssetBundleCoroutine: abLoadedCB adding to loadedBundles for: {0}", cbABDM.CreateFileName());
				loadedABs[abdm.id] = new LoadedAB() { ab = cbAB, abdm = cbABDM };
			}
			cb(cbError, cbAB, cbABDM);
			return;
		};
	
		// Check if already requested 
		if (priorityFromDiskQueue.Contains(abdm.id))  {
			LogDebug("ABM.GetAssetBundleCoroutine: AB already requested from disk. Id: {0}", abdm.id);
			priorityFromDiskQueue.AddCallbackToRequest(abdm.id, load, abLoadedCB);
			yield break;

		} else if (priorityDownloadQueue.Contains(abdm.id))  {
			LogDebug("ABM.GetAssetBundleCoroutine: AssetBundle in requestingABs. Id: {0}", id);
			priorityDownloadQueue.AddCallbackToRequest(abdm.id, load, cb);
			yield break;

		} else if (bgDownloadQueue.Contains(abdm.id)) {
			// A request already loading cannot move queues, so the callback is attached to it.
			if (bgDownloadQueue.isLoading(abdm.id)) {
				//we cannot load it from memory right now. Wait till its loaded and hope ot didnt change to load it again.
				bgDownloadQueue.AddCallbackToRequest(abdm.id, load, abLoadedCB);
			} else {
				//move it from bg to priority queue
				bgDownloadQueue.TransferRequest(abdm.id, priorityDownloadQueue, load, abLoadedCB);
			}
			yield break;
		} 

		// A bundle on disk that is not queued anywhere goes to the disk queue; otherwise it is
		// downloaded with priority.
		if (File.Exists(Path.Combine(abCachePath, abdm.CreateFileName()))) {
			if (load) {
				LogDebug("ABM.GetAssetBundleCoroutine: Requesting AB from disk. Id: {0}", abdm.id);
				priorityFromDiskQueue.Enqueue(abdm, true, abLoadedCB);
			} else {
				LogDebug("ABM.GetAssetBundleCoroutine: AB is on disk and will not be loaded. Id: {0}", abdm.id);
				cb(null, null, abdm);
			}
		} else {
			priorityDownloadQueue.Enqueue(abdm, load, abLoadedCB);
		}
	}


	public void ClearLoadedBundles() {
		// The values are copied to a list before iterating; Unload(false) frees each bundle but
		// keeps objects already loaded from it.
		var bundles = loadedABs.Values.ToList();

		foreach (var b in bundles) {
			if (null != b.ab) {
				b.ab.Unload(false);
			}
		}
		loadedABs.Clear();
	}

	public static void DeleteCachedAB(string fileName) {
		LogDebug("ABM.DeleteCachedAB: {0}", fileName);
		try {
			// Takes a bare file name under abCachePath. Failures are only logged, so the loops in
			// CleanCachedABs and the migration keep going.
			File.Delete(Path.Combine(abCachePath, fileName));
		} catch (Exception e) {
			Log.Warning("ABM.DeleteCachedAB: Filed to delete ab file: {0}, exception: {1}", fileName, e);
		}
	}

	public T GetAssetInResources<T>(string assetName, int bundleId) where T : UnityEngine.Object {
		// A bundle id means the asset must come from that bundle, so null is returned without
		// searching Resources.
		if (IsAssetInAssetBundle(bundleId)) {
			return null;
		}
		T asset = PrefabInflator.GetObjectFromResources<T>(assetName);
		if (asset == null) {
			Log.Error("Could not find asset in Resources: '{0}'. Check if there's more assets with the same name in the same folder.", assetName);
		}
		return asset;
	}

	public bool IsAssetInAssetBundle(int bundleId) {
		// Example: 0 means the asset is in bundle 0, while -1 or lower means it lives in
		// Resources.
		return bundleId > -1;
	}

	public static void LogDebug(string message, params object[] args) {
		if (AppConfig.logAssetBundles) {
			Log.Debug(message, args);
		}
	}

	public IEnumerator PreloadAssetBundles(List<AssetBundleInfo> assetsInfo) {
		LogDebug("ABM.PreloadAssetBundles: {0}", assetsInfo.Count);
		int count = 0;
		for (int i = 0; i < assetsInfo.Count; i++) {
			int bundleId = assetsInfo[i].bundleId;
			if (IsAssetInAssetBundle(bundleId)) {
				// The counter goes up before StartCoroutine because the callback can run at once
				// and decrement it. Each callback decrements it whether it succeeds or fails, and
				// duplicate ids start separate requests that are each counted.
				++count;
				StartCoroutine(GetAssetBundleCoroutine(bundleId, true, (error, ab, abdm) => {
					--count;
				}));
			}
		}
		while (count > 0) yield return null;
		LogDebug("ABM.PreloadAssetBundles: {0} Done", assetsInfo.Count);
	}
}
