/*
 * Loads a weapon skill's prefabs under an inactive container that sits at the caster's cannon tip.
 * LoadAssets creates the container. LoadBehaviourPrefab resolves an asset through the behaviour's
 * text parameters and the client's skill asset table, falling back to a given default, then loads
 * it and reparents it into the container. Callers receive an AsyncResult at once and poll it until
 * isDone.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using static Extensions;

public class WeaponBehaviourSkillComponent : DetectionZoneBehaviourSkillComponent
{
	public Transform cannonTipRef;

	#region Protected
	protected GameObject assetsContainer { get; private set; }

	public override IEnumerator LoadAssets()
	{
		yield return StartCoroutine(base.LoadAssets());

		// Named from the behaviour id, so an id X gives X_assets.
		assetsContainer = new GameObject(string.Format("{0}_assets", skill.datamodel.skillBehaviourId));

		// Init sets cannonTipRef from the caster's cannon tip, so this parenting follows whatever
		// value the field holds when LoadAssets runs.
		if (cannonTipRef != null)
		{
			assetsContainer.transform.SetParent(cannonTipRef, false);
			assetsContainer.layer = cannonTipRef.gameObject.layer;
		}
		else
		{
			assetsContainer.transform.SetParent(AssetFactory.instance.transform, false);
		}

		assetsContainer.SetActive(false);
	}

	public override void Init()
	{
		base.Init();

		cannonTipRef = skill.interacterEntity != null ? skill.interacterEntity.cannonTipTransform : null;
	}

	AssetDM GetAssetDMFromTextParams(string assetKeyId, AssetDM defaultValue)
	{
		var textParamList = new List<TextParamDM>();

		textParamList.AddRange(skill.datamodel.behaviourDM.textParams);

		// Two lookups, each falling back to defaultValue with an error log: first the text
		// parameter named assetKeyId, then its value used as a key into the client's skill asset
		// table.
		var param = skill.datamodel.behaviourDM.textParams.FirstOrDefault(x => x.textParamName == assetKeyId);

		if (param == null)
		{
			Log.Error("Error while trying to download skill asset with id: {0}. TextParam not found\nFetching default one: {1}", assetKeyId, defaultValue.assetName);

			return defaultValue;
		}

		var assetDM = ClientDataModel.current.skillAssetsDM.TryGetValue(param.textParamVal);

		if (assetDM == null)
		{
			Log.Error("Error while trying to download skill asset with id: {0}. key {1} doesn't exists in skill assets.\nFetching default one: {2}", assetKeyId, param.textParamVal, defaultValue.assetName);

			return defaultValue;
		}

		return assetDM;
	}

	protected AsyncResult<PrefabProxy> LoadBehaviourPrefab(string assetKey, AssetDM defaultAsset)
	{
		var asyncResult = new AsyncResult<PrefabProxy>();

		// The coroutine runs on AssetFactory, so it belongs to that object instead of to this
		// component.
		AssetFactory.instance.StartCoroutine(LoadBehaviourPrefab(assetKey, defaultAsset, asyncResult));

		return asyncResult;
	}

	IEnumerator LoadBehaviourPrefab(string assetKey, AssetDM defaultAsset, AsyncResult<PrefabProxy> toReturn)
	{
		var laserBeginDM = GetAssetDMFromTextParams(assetKey, defaultAsset);

		var assetParams = new AssetFactory.AssetFactoryParams
		{
			assetName = laserBeginDM.assetName,
			bundleId = laserBeginDM.bundleId,
			timeForSelfDestruct = -1,
			usePrefabTransform = true
		};

		var asyncResult = AssetFactory.instance.LoadAsset(assetParams);

		yield return AssetFactory.instance.StartCoroutine(asyncResult.WaitForCompletition());

		// worldPositionStays false keeps the prefab's local transform relative to the container.
		asyncResult.value.transform.SetParent(assetsContainer.transform, false);

		toReturn.value = asyncResult.value;

		// value is set before isDone, so a caller that sees isDone can already read the prefab.
		toReturn.isDone = true;
	}
	#endregion
}
