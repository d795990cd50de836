/*
 * Loads sound assets into pooled SoundProxy components and plays them through AudioManager.
 * PlaySfx looks up a sound's data by id or takes it directly, and returns an AsyncResult that ends
 * up holding the AudioManager sound index. Loading takes a free proxy or creates one, runs the
 * proxy's asset-change coroutine and completes the result when it finishes; once playback starts
 * the proxy goes back to the free list. PreloadSoundAssets loads without playing and leaves the
 * proxy busy until RecyclePreloadedElements frees all busy proxies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioFactory : Singleton<AudioFactory> {
	public class SoundAssetFactoryParams {
		public SoundAssetDM soundAssetDM;
		public SoundProxy soundProxyInstance;
		public Transform parent;

		public string soundName { get { return soundAssetDM.soundAssetName; } }
		public int bundleId { get { return soundAssetDM.soundAssetBundleId; } }

		public override string ToString ()
		{
			return string.Format ("[SoundAssetFactoryParams soundAssetDM {0}]", this.soundAssetDM);
		}
	}

	public const float timeForSelfDestructAssets = 3f;//assets on the world will be destroyed in n sec

	//For naming prefabs
	private Dictionary<string, ulong> assetCounter;
	string GetAssetName(string assetName) {
		if (assetCounter == null)
			assetCounter = new Dictionary<string, ulong>();
		if (assetCounter.ContainsKey(assetName)) {
			assetCounter[assetName]++;
		} else {
			assetCounter.Add(assetName, 0);
		}
		// Gives labels such as "[AUDIO] Hit (0)", then "[AUDIO] Hit (1)" on the next call with the
		// same name.
		return string.Format("[AUDIO] {0} ({1})", assetName, assetCounter[assetName]);
	}

	public void LoadAudioAsset(SoundAssetFactoryParams p, System.Action<SoundProxy> cb) {
		StartCoroutine(LoadAudioAssetCoroutine(p, cb));
	}

	/// <summary>
	/// The callback is invoked unconditionally, so cb must not be null; a failed load passes it
	/// null.
	/// </summary>
	IEnumerator LoadAudioAssetCoroutine(SoundAssetFactoryParams p, System.Action<SoundProxy> cb) {
		AsyncResult<SoundProxy> asyncResult = LoadAudioAsset(p);
		if (asyncResult != null) {
			yield return StartCoroutine(asyncResult.WaitForCompletition());
		} else {
			Log.Error("Unable to load audio ... LoadAudioAsset returned null async result ...");
			asyncResult = new AsyncResult<SoundProxy>();
			asyncResult.error = true;
			asyncResult.value = null;
			asyncResult.isDone = true;
		}
		cb(asyncResult.value);
	}

	AsyncResult<SoundProxy> LoadAudioAsset(SoundAssetFactoryParams p) {
		//validating parameters
		AsyncResult<SoundProxy> loadAssetResult = new AsyncResult<SoundProxy>();
		//Creating the Asset container
		SoundProxy soundProxy = p.soundProxyInstance;
		if(soundProxy == null) {
			soundProxy = TakeSoundProxy();
		}
		// The proxy can still be null here when TakeFromFreePool fails to remove its entry.
		if (soundProxy == null) {
			loadAssetResult.value = soundProxy;
			loadAssetResult.error = true;
			loadAssetResult.isDone = true;
			return loadAssetResult;
		}
		soundProxy.transform.parent = (p.parent != null) ? p.parent : this.transform;
		soundProxy.transform.localScale = Vector3.one;
		soundProxy.transform.localRotation = Quaternion.identity;
		soundProxy.transform.localPosition = Vector3.zero;
		//Creating asset and attaching it to the container
		if (string.IsNullOrEmpty(p.soundName) == false) {
			StartCoroutine(CallChangeAudioAssetCoroutine(soundProxy, p.soundName, p.bundleId, () => {
				loadAssetResult.value = soundProxy;
				loadAssetResult.isDone = true;
			}));
		} else {
			Log.Warning("WARNING: assetName or bundleId not set! ({0},{1})", p.soundName, p.bundleId);
			loadAssetResult.error = true;
			loadAssetResult.isDone = true;
		}
		return loadAssetResult;
	}

	IEnumerator CallChangeAudioAssetCoroutine(SoundProxy soundProxy, string assetName, int bundleId, System.Action callback) {
		yield return StartCoroutine(soundProxy.ChangeAssetCoroutine(assetName, bundleId, false));
		callback();
	}

	void PostInstantiate(SoundProxy soundProxy, SoundAssetFactoryParams p) {
		soundProxy.gameObject.name = GetAssetName(p.soundName);
		AutoDestroy pAutoDestroy = soundProxy.gameObject.AddComponent<AutoDestroy>();
		pAutoDestroy.timeForSelfDestructSeconds = (p.soundAssetDM.loopDuration > 0) ? p.soundAssetDM.loopDuration : timeForSelfDestructAssets;
	}

	public void PreloadSoundAssets(SoundAssetDM a_soundAssetDM) {
		if (a_soundAssetDM == null) {
			Log.Warning("WARNING: SoundAssetDM IS NULL");
			return;
		}
		SoundAssetFactoryParams sfParam = new SoundAssetFactoryParams { soundAssetDM = a_soundAssetDM };
		LoadAudioAsset(sfParam, (sp) => {
			
			if (sp == null) {
				Log.Warning("Unable to load sound asset: AssetName: {0}, BundleId: {1}", a_soundAssetDM.soundAssetName, a_soundAssetDM.soundAssetBundleId);
			}
		});
	}
		
	/// <summary>
	/// Loads the asset, then plays its clip. A loopDuration of 0 plays once and any other value
	/// loops; a positive value such as 5 starts a timer that stops the sound after 5 seconds, while
	/// -1 starts no timer.
	/// </summary>
	AsyncResult<ulong> LoadAndPlayAudio(SoundAssetDM a_soundAssetDM) {
		AsyncResult<ulong> asyncSoundIndex = new AsyncResult<ulong>();
		if (a_soundAssetDM == null) {
			Log.Warning("WARNING: SoundAssetDM IS NULL");
			asyncSoundIndex.error = true;
			asyncSoundIndex.isDone = true;
			return asyncSoundIndex;
		}
		SoundAssetFactoryParams sfParam = new SoundAssetFactoryParams { soundAssetDM = a_soundAssetDM };
		LoadAudioAsset(sfParam, (sp) => {
			if (sp != null) {
				bool isLoopable = (a_soundAssetDM.loopDuration != 0);
				ulong soundIndex = AudioManager.instance.PlaySfx(sp.audioClip, a_soundAssetDM.delaySeconds, -1, isLoopable);
				asyncSoundIndex.value = soundIndex;
				asyncSoundIndex.error = false;

				if (isLoopable && a_soundAssetDM.loopDuration != -1) {
					StartCoroutine(StopSoundAfterDuration(a_soundAssetDM.id, soundIndex, a_soundAssetDM.loopDuration));
				}

				// The clip has already been handed to AudioManager, so the proxy goes straight
				// back to the free list for the next load.
				Recycle(sp);
			} else {
				asyncSoundIndex.error = true;
				Log.Warning("Unable to load sound asset: AssetName: {0}, BundleId: {1}", a_soundAssetDM.soundAssetName, a_soundAssetDM.soundAssetBundleId);	
			}
			asyncSoundIndex.isDone = true;	
		});
		return asyncSoundIndex;
	}

	public IEnumerator StopSoundAfterDuration(string soundId, ulong soundIndex, float duration)
	{
		yield return new WaitForSeconds(duration);
		// Stops the sound only if that index is still playing after the wait.
		if(AudioManager.instance.IsSfxPlaying(soundIndex)) {
			AudioManager.instance.StopSfxBySoundIndex(soundIndex);	
		}
	}

	/// <summary>
	/// Each failure returns an already finished result with error set: SFX preference off, empty
	/// id, data model not loaded, or id missing from soundAssetsDM.
	/// </summary>
	public AsyncResult<ulong> PlaySfx( string soundAssetId) {

		AsyncResult<ulong> nullResult = new AsyncResult<ulong>();
		nullResult.error = true;
		nullResult.isDone = true;

		if (!AudioManager.instance.IsSFXPreferenceOn()) {
			return nullResult;
		}

		if (!string.IsNullOrEmpty (soundAssetId)) {
			if(ClientDataModel.current == null || ClientDataModel.current.soundAssetsDM == null) {
                Log.Warning("Trying to play SFX " + soundAssetId + " while soundAssetsDM is not loaded yet!");
				return nullResult;
			}
			SoundAssetDM soundAssetDM = new SoundAssetDM();
            if (ClientDataModel.current.soundAssetsDM.TryGetValue(soundAssetId, out soundAssetDM)) {
                return AudioFactory.instance.LoadAndPlayAudio(soundAssetDM);
			} else {
                Log.Error("Target SFX " + soundAssetId + " cannot be found in soundAssetsDM!");
			}
		}

		return nullResult;
	}

	/// <summary>
	/// With the preference off this returns a finished result with error left false and value 0,
	/// unlike the string overload; otherwise the SoundAssetDM goes to LoadAndPlayAudio, which
	/// handles null.
	/// </summary>
	public AsyncResult<ulong> PlaySfx(SoundAssetDM soundAsset) {
		if (!AudioManager.instance.IsSFXPreferenceOn()) {
			return new AsyncResult<ulong>() {isDone = true};
		}

		return AudioFactory.instance.LoadAndPlayAudio(soundAsset);
	}

	/// <summary>
	/// Same path as PlaySfx with a SoundAssetDM, with the result discarded.
	/// </summary>
	public void PlaySfxBypass(SoundAssetDM soundAsset) {
		if (!AudioManager.instance.IsSFXPreferenceOn()) {
			return;
		}
		
		AudioFactory.instance.LoadAndPlayAudio(soundAsset);
	}
		
	#region Proxy pooling
	/// <summary>
	/// Created on first access; it carries every SoundProxy component made by CreateNewSoundProxy.
	/// </summary>
	private GameObject _gameObjectPool ;
	private GameObject gameObjectPool {
		get {
			if(_gameObjectPool == null) {
				_gameObjectPool = new GameObject("SoundProxy Pool");
			}
			return _gameObjectPool;
		}
	}
		
	/// <summary>
	/// A proxy stays in the busy list from the moment it is taken until Recycle or
	/// RecyclePreloadedElements moves it to the free list.
	/// </summary>
	List<SoundProxy> soundProxyFreeList = new List<SoundProxy>();
	List<SoundProxy> soundProxyBusyList = new List<SoundProxy>();

	SoundProxy TakeSoundProxy() {
		return (soundProxyFreeList.Count > 0) ? TakeFromFreePool() : CreateNewSoundProxy();
	}

	SoundProxy CreateNewSoundProxy() {
		SoundProxy soundProxy = gameObjectPool.AddComponent<SoundProxy>();
		soundProxyBusyList.Add(soundProxy);
		return soundProxy;
	}

	/// <summary>
	/// Takes the first free proxy and moves it to the busy list; returns null if the removal fails.
	/// </summary>
	SoundProxy TakeFromFreePool() {
		SoundProxy soundProxy = soundProxyFreeList[0];
		if (soundProxyFreeList.Remove(soundProxy)) {
			soundProxyBusyList.Add(soundProxy);
			return soundProxy;
		} else {
			Log.Error("ERROR: TakeFromFreePool: could not remove from free list");
			return null;
		}
	}
		
	/// <summary>
	/// Only proxies found in the busy list are moved; any other proxy is logged and ignored, which
	/// also keeps a proxy from entering the free list twice.
	/// </summary>
	void Recycle(SoundProxy sp) {
		if (!soundProxyBusyList.Contains(sp)) {
			Log.Error("ERROR: could not recycle item {0}", sp);
		} else {
			if (soundProxyBusyList.Remove(sp)) {
				soundProxyFreeList.Add(sp);
			} else {
				Log.Error("ERROR: Recycle: could not remove from busy list");
			}
		}
	}

	/// <summary>
	/// Moves all busy proxies, including those held by preloads, to the free list at once.
	/// </summary>
	public void RecyclePreloadedElements() {
		soundProxyFreeList.AddRange(soundProxyBusyList.ToArray());
		soundProxyBusyList.Clear();
	}
	#endregion
}
