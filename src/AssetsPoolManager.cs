/*
 * Loads, for each entity in the level's list, the character prefab and up to eight effect prefabs,
 * and keeps a stack of inactive copies of each prefab under one container object, keyed by asset
 * name. Init must finish before any getter runs, because it fills both the pool dictionary and the
 * per-entity effect list. Each entity's effect list holds eight names in a fixed slot order:
 * run-walk, attack, knockback, dead, three projectiles and splash. An absent effect gets an empty
 * string, and the getters read those slots by index. Callers take instances as AssetPoolReference
 * entries and later pass the same entries to ReleaseCharacterAssets, which returns each object to
 * the pool named in it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Class connecting each entityId to its reference prefab's object instance.
/// Will help to find the right object in case of deletion
/// </summary>
public class AssetPoolReference
{
	public GameObject objectReference;
	public string poolName = string.Empty;
	public Vector3 objectLocalPosition = Vector3.zero;

	public AssetPoolReference (string name, GameObject obj, Vector3 localPos )
	{
		poolName = name;
		objectReference = obj;
		objectLocalPosition = localPos;
	}
}

public class AssetsPoolManager : DisposableSingleton<AssetsPoolManager> {
	/// <summary>
	/// One prefab's pool: the loaded prefab, its original scale, and a stack of inactive copies
	/// parented under the shared container.
	/// </summary>
	public class AssetPool
	{
		public string assetPathKey;
		public int assetBundleId;
		private Stack<GameObject> assetObjectStack;
		private GameObject _mainObj;
		public GameObject mainObj
		{
			get { return _mainObj;}
			// Setting the prefab also records its scale, which released instances get back. A
			// prefab that failed to load is null and has no scale.
			set { 
				_mainObj = value;
				if (_mainObj != null) initialLocalScale = _mainObj.transform.localScale;
			}
		}
		private GameObject parentObject;
		private Vector3 initialLocalScale;

		/// <summary>
		/// Only prepares an empty stack. The prefab and the first copies arrive later through
		/// SetPool, so the pool stays empty until then.
		/// </summary>
		public void Init(string assetPath, int poolAssetBundleId, int poolInitialCount, GameObject poolParentObject)
		{
			assetPathKey = assetPath;
			assetBundleId = poolAssetBundleId;
			
			assetObjectStack = new Stack<GameObject>();
			
			parentObject = poolParentObject;
		}
		

		/// <summary>
		/// Requires mainObj to be set. The copy is renamed to the prefab's name, dropping the
		/// suffix Unity's Instantiate adds, and is stacked inactive.
		/// </summary>
		public void CreateNewPoolInstance()
		{
			
			GameObject newObject = Object.Instantiate(_mainObj);
			
			newObject.transform.parent = parentObject.transform;
			
			newObject.gameObject.SetActive(false);
			
			newObject.name = _mainObj.name;
			
			assetObjectStack.Push(newObject);
		}

		public GameObject GetInstance()
		{
			GameObject resultObject = null;

			// An exhausted pool grows by one copy instead of failing. Pools reach the manager's
			// dictionary only after their prefab has loaded, so the refill has a prefab to copy.
			if(assetObjectStack.Count == 0)
			{
				Log.Warning(assetPathKey + " pool ran out of instances! Creating extra copy");
				if(_mainObj != null) CreateNewPoolInstance();
			}
			
			resultObject = assetObjectStack.Pop();

			//We destroy the parent (not the instance) so this really doesn't happen
			if(resultObject == null) {
				Log.Warning("Object in pool stack is null!!");
				return null;
			}

			resultObject.transform.position = Vector3.zero;
			resultObject.transform.rotation = Quaternion.identity;
			resultObject.SetActive(true);

			return resultObject;
		}

		public void ReleaseInstance(GameObject instance)
		{
			if(instance == null) {
				Log.Warning("AssetsPoolManager.ReleaseInstance. instance is null");
				return;
			}

			if(parentObject == null) {
				Log.Warning("AssetsPoolManager.ReleaseInstance. parentObject is null");
				return;
			}

			if(assetObjectStack == null) {
				Log.Warning("AssetsPoolManager.ReleaseInstance. assetsObjectStack is null");
				return;
			}
			
			// Returns the instance to the pooled state: inactive, back under the container and at
			// the prefab's recorded scale, which undoes any scaling applied while it was in use.
			instance.SetActive(false);
			
			instance.transform.localPosition = Vector3.one * 1.0f;
			instance.transform.parent = parentObject.transform;
			instance.transform.localScale = initialLocalScale;
			
			assetObjectStack.Push(instance);
		}

		/// <summary>
		/// True once SetPool has pushed at least one copy, which needs both a loaded prefab and
		/// initialCount above zero.
		/// </summary>
		public bool IsValid()
		{
			return assetObjectStack.Count > 0;
		}
	}
	
	private Dictionary<string, AssetPool> _assetPoolCollection;
	public Dictionary<string, AssetPool> assetPoolCollection { get { return _assetPoolCollection;} }

	private Dictionary<string, List<string>> entityIdVfxsList;
	private GameObject parentObject;
	private GameType _type = GameType.PLAYER_VS_WAVE;

	public GameType type { get { return _type; } }

	public int initialCount = 10;

	/// <summary>
	/// Coroutine: creates the AssetsPool container under this manager and empty dictionaries, then
	/// yields until SetEntitiesByLevel has built every pool, so the getters are usable only after
	/// it completes.
	/// </summary>
	public IEnumerator Init(GameType gameType)
	{
		_type = gameType;

		parentObject = new GameObject();
		parentObject.name = "AssetsPool";
		parentObject.transform.parent = this.transform;
		
		_assetPoolCollection = new Dictionary<string, AssetPool>();
		
		entityIdVfxsList = new Dictionary<string, List<string>>();
	
		yield return StartCoroutine(SetEntitiesByLevel());
		yield break;
	}

	IEnumerator SetEntitiesByLevel()
	{
		CharacterDM characterDM = new CharacterDM();
		VfxDM vfxDM = new VfxDM();
		
		List<CharacterDefinition> defs = new List<CharacterDefinition>();
		defs.AddRange(Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.Values);

		for(int i = 0 ; i < DisposableSingleton<LevelManager>.instance.entitiesId.Count ; i++ )
		{
			string entityId = DisposableSingleton<LevelManager>.instance.entitiesId[i];
			
			// On a miss, TryGetValue writes null into characterDM, overwriting the initial object,
			// so the null checks below work. Heroes are searched first, then monsters.
			ClientDataModel.current.heroesDM.TryGetValue(entityId, out characterDM);

			if(characterDM == null)
			{
				// AssetsPoolManager runs before GlobalDataManager is initialized (which is where we load the monsters)
				ClientDataModel.current.monstersDM.TryGetValue(entityId, out characterDM); 
			}

			if(characterDM == null)
			{
				Log.Error("Wrong entity Id! Cannot find the right Character DM!");
				continue;
			} 

			yield return StartCoroutine(CreateAndAddPool(characterDM.assetName, characterDM.asset2dAssetBundleId));

			entityIdVfxsList.Add (entityId, new List<string>());
			
			// Run-Walk
			ClientDataModel.current.vfxDM.TryGetValue(characterDM.runWalk_vfxId, out vfxDM);
			// The eight calls must stay in this order, because slots 0 to 7 are read by index in
			// GetEntityPrefabReferences, GetProjectileForEntity and GetSplashForEntity. A missing
			// vfx id makes TryGetValue store null, which still records an empty slot.
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));
			
			// Attack
			ClientDataModel.current.vfxDM.TryGetValue(characterDM.attack_vfxId, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));
			
			// Knockback
			ClientDataModel.current.vfxDM.TryGetValue(characterDM.knockback_vfxId, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));
			
			// Dead
			ClientDataModel.current.vfxDM.TryGetValue(characterDM.dead_vfxId, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));


			// Projectile 1
			string projectileVfxId = characterDM.projectile_vfxId;
			ClientDataModel.current.vfxDM.TryGetValue(projectileVfxId, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));

			// Projectile 2
			string projectileVfxId2 = characterDM.projectile2_vfxId;
			ClientDataModel.current.vfxDM.TryGetValue(projectileVfxId2, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));


			// Projectile 3
			string projectileVfxId3 = characterDM.projectile3_vfxId;
			ClientDataModel.current.vfxDM.TryGetValue(projectileVfxId3, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));


			// Splash
			ClientDataModel.current.vfxDM.TryGetValue(characterDM.splash_vfxId, out vfxDM);
			yield return StartCoroutine( CreateVfxEntryForPool(entityId, vfxDM));	
		}

		yield break;
	}

	IEnumerator CreateAndAddPool(string name, int bundleId) 
	{
		AssetPool newPool = new AssetPool();
		newPool.Init( name, bundleId, initialCount, parentObject );
		
		yield return StartCoroutine(SetPool(newPool));
		
		// Validate that the asset was properly loaded (this could fail because the asset doesn't exist or its reference not found)
		if(newPool.IsValid() && !_assetPoolCollection.ContainsKey(newPool.assetPathKey))
		{
			// A second entity using the same asset name keeps the first pool; the newly built one
			// is not stored.
			_assetPoolCollection.Add(newPool.assetPathKey, newPool);
		}

		yield break;
	}

	/// <summary>
	/// Always appends exactly one entry to the entity's list, which keeps the slot indexes aligned.
	/// A vfx id that does not parse to a positive integer, such as "0" or text, records an empty
	/// name without loading anything. Otherwise the asset name is recorded even if its load fails,
	/// and later lookups find no pool for it.
	/// </summary>
	IEnumerator CreateVfxEntryForPool(string entityId, VfxDM vfxDM)
	{
		if(vfxDM != null)
		{
			string vfxAssetName = string.Empty;

			int id = 0;
			int.TryParse(vfxDM.vfxId, out id);
			
			if(id > 0)
			{
				yield return StartCoroutine( CreateAndAddPool(vfxDM.assetName, vfxDM.bundleId));
				vfxAssetName = vfxDM.assetName;
			}

			entityIdVfxsList[entityId].Add(vfxAssetName);
		}
		else
		{
			entityIdVfxsList[entityId].Add(string.Empty);
		}
	}

	IEnumerator SetPool ( AssetPool pool )
	{
		bool assetReady = false ;

		// The load reports through a callback, which stores the prefab (possibly null) and raises
		// assetReady. The loop below yields one frame at a time until the callback has run.
		Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams {
			assetName = pool.assetPathKey,
			bundleId = pool.assetBundleId,
			usePrefabTransform = true,
			parent = parentObject.transform,
			activeState = AssetFactory.AssetFactoryParams.ActiveState.Innactive,
			timeForSelfDestruct = -1f },
			(_prefabProxy) =>
			{
			pool.mainObj = _prefabProxy.Prefab;
			assetReady = true ;

			return;
			}
		);

		while(!assetReady)
		{
			yield return null;
		}

		if(pool.mainObj != null)
		{
			for(int i = 0; i < initialCount; i++)
			{
				pool.CreateNewPoolInstance();
			}
		}
		else
		{
			string assetBundleOrResources = pool.assetBundleId < 0 ? "Resources " : "Asset bundle ";
			Log.Error("Prefab " + pool.assetPathKey + " at " + assetBundleOrResources + "doesn't exist!!");
		}

		yield break;
	}
	
	// Gets an instance from each prefab used by each entity
	private void GetEntityPrefabReferences(string entityId, List<AssetPoolReference> assetsReferences)
	{		
		CharacterDM characterDM = new CharacterDM();
		AssetPool pool = new AssetPool();
		
		ClientDataModel.current.heroesDM.TryGetValue(entityId, out characterDM);

		// May be a monster, check there
		if(characterDM == null) {
			ClientDataModel.current.monstersDM.TryGetValue (entityId, out characterDM);
		}
		
		if(characterDM == null)
		{ 
			return;
		}
		
		_assetPoolCollection.TryGetValue(characterDM.assetName, out pool);
		
		// Prefab Reference Storage
		if(pool == null)
		{
			return;
		}

		assetsReferences.Add(new AssetPoolReference(characterDM.assetName, pool.GetInstance(), Vector3.zero));
		
		List<string> entityVfxs = entityIdVfxsList[entityId];

		if(entityVfxs == null) 
		{
			return;
		}
		
		for(int i = 0 ; i < entityVfxs.Count; i++)
		{
			_assetPoolCollection.TryGetValue(entityVfxs[i], out pool);

			if(pool == null)
			{
				assetsReferences.Add( new AssetPoolReference(string.Empty, null, Vector3.zero));
				continue;
			}

			GameObject poolRef = pool.GetInstance();

			Vector3 localPos = Vector3.zero;
			switch(i)
			{
			case 0:
				localPos.x = characterDM.rwPx;
				localPos.y = characterDM.rwPy;
				localPos.z = characterDM.rwPz;
				break;
			case 1:
				localPos.x = characterDM.aPx;
				localPos.y = characterDM.aPy;
				localPos.z = characterDM.aPz;
				break;
			case 2:
				localPos.x = characterDM.kbPx;
				localPos.y = characterDM.kbPy;
				localPos.z = characterDM.kbPz;
				break;
			case 3:
				localPos.x = characterDM.dPx;
				localPos.y = characterDM.dPy;
				localPos.z = characterDM.dPz;
				break;
			}

			assetsReferences.Add(new AssetPoolReference(entityVfxs[i], poolRef, localPos));
		}
	}
	
	public void GetCharacterAsset(string entityId, List<AssetPoolReference> assetsReferences)
	{
		GetEntityPrefabReferences(entityId, assetsReferences);
	}

	/// <summary>
	/// Chooses a projectile slot by rarity and falls through when a slot has no pool. Below 2 it
	/// tries slot 4, then 5, then 6; at 2 or 3 it tries 5, then 6; at 4 and above it tries only 6.
	/// For example, rarity 1 with no slot 4 pool returns the slot 5 projectile. Returns null when
	/// none is pooled.
	/// </summary>
	public AssetPoolReference GetProjectileForEntity(string entityId, int rarity)
	{
		AssetPool pool = new AssetPool();

		List<string> entityVfxs = entityIdVfxsList[entityId];
		if(rarity < 2 && _assetPoolCollection.TryGetValue(entityVfxs[4], out pool)) {
			return new AssetPoolReference(entityVfxs[4], pool.GetInstance(), Vector3.zero);
		}
		else if(rarity < 4 && _assetPoolCollection.TryGetValue(entityVfxs[5], out pool)) {
			return new AssetPoolReference(entityVfxs[5], pool.GetInstance(), Vector3.zero);
		}

		if(_assetPoolCollection.TryGetValue(entityVfxs[6], out pool)) {
			return new AssetPoolReference(entityVfxs[6], pool.GetInstance(), Vector3.zero);
		}

		return null;
	}

	public AssetPoolReference GetSplashForEntity(string entityId)
	{
		AssetPool pool = new AssetPool();
		
		List<string> entityVfxs = entityIdVfxsList[entityId];
		if(_assetPoolCollection.TryGetValue(entityVfxs[7], out pool)) {
			return new AssetPoolReference(entityVfxs[7], pool.GetInstance(), Vector3.zero);
		}

		return null;
	}

	/// <summary>
	/// Finds each entry's pool by its stored name and pushes the object back, skipping entries
	/// whose lookup yields no pool. A pooled entry with a null object stops the whole loop, so
	/// later entries are not returned.
	/// </summary>
	public void ReleaseCharacterAssets(List<AssetPoolReference> assetsReferences)
	{
		for(int i = 0 ; i < assetsReferences.Count; i++)
		{
			AssetPool pool = _assetPoolCollection.TryGetValue (assetsReferences[i].poolName);

			if(pool != null ) 
			{
				// This happens when it's asked to release assets for an entity that has not been added to the asset pool.
				if( assetsReferences[i].objectReference == null ) {
					Log.Warning("AssetPullManager.ReleaseCharacterAssets. null object reference for instance id: {0}. Pool: {1}", i, assetsReferences[i].poolName );
					return;
				}

				pool.ReleaseInstance (assetsReferences[i].objectReference);
			}
		}
	}
}
