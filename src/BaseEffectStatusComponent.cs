/*
 * Shared base for status effects: it resolves the status target as a character, picks a base stat
 * to scale amounts from, and manages up to three visual assets. Execute first finds the statuses
 * on the target that share this datamodel id. Self and target visuals are de-duplicated across
 * those statuses by destroying the existing one before a new one is loaded through the asset
 * factory, whose callback stores and positions it. A location visual is placed at the target's
 * world position. OnDestroy tears down self and target visuals once no status of the same id
 * remains on the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseEffectStatusComponent : StatusComponent
{
	/// <summary>
	/// Visual instances held by this effect; a later status with the same id may destroy the self
	/// and target ones.
	/// </summary>
	protected GameObject locationEffectStatusObject, targetEffectStatusObject, selfEffectStatusObject;

	/// <summary>
	/// Cache for the cast target, filled only on a successful cast, so a non-character target logs
	/// its error again on every access.
	/// </summary>
	CharacterEntity _characterEntity;
	protected CharacterEntity characterEntity
	{
		get
		{
			if (_characterEntity != null)
			{
				return _characterEntity;
			}

			// Returns null when the target is not a CharacterEntity, so callers that may face
			// other entity types must check for null.
			if (!(status.targetEntity is CharacterEntity))
			{
				Log.Error("Error: entity {0} is not a CharacterEntity, Executioner: {1}",
				status.targetEntity.gameObject.PathName(),
				(status.applier != null ? status.applier.gameObject.PathName() : "NULL"));
				return null;
			}

			_characterEntity = status.targetEntity as CharacterEntity;
			return _characterEntity;
		}
	}

	/// <summary>
	/// Stat that effect amounts scale from: a character applier contributes its attack and a tower
	/// applier its power. With no applier, or one of another type, the status's stored basePower is
	/// used.
	/// </summary>
	protected virtual float baseStatModifier
	{
		get
		{
			if (status.applier != null)
			{
				if (status.applier.type == Entity.Type.Character)
				{
					return status.applier.attack;
				}
				else if (status.applier.type == Entity.Type.Tower)
				{
					return status.applier.power;
				}
			}
			return status.basePower;
		}
	}

	public virtual void Execute()
	{
		// A status without a datamodel has no assets to show, so nothing is created.
		if (status == null || status.datamodel == null)
		{
			return;
		}

		// Looked up once and shared by the self and target steps so that both see the same set of
		// sibling statuses.
		var statusesOfSameType = GetStatusesOfSameType(status.datamodel.id);
		CreateSelfAsset(statusesOfSameType);
		CreateTargetAsset(statusesOfSameType);
		CreateLocationAsset();
	}

	void CreateSelfAsset(List<BaseEffectStatusComponent> statusesOfSameType)
	{
		if (status.datamodel.selfAssetDM == null || string.IsNullOrEmpty(status.datamodel.selfAssetDM.assetName))
		{
			return;
		}

		// Takes the first sibling's self visual and destroys it, keeping one self visual per
		// entity for this effect id; the field is overwritten when the new asset arrives.
		selfEffectStatusObject = statusesOfSameType.Where(w => w.selfEffectStatusObject != null).Select(s => s.selfEffectStatusObject).FirstOrDefault();
		if (selfEffectStatusObject != null)
		{
			//an entity can only have one self effect...
			Destroy(selfEffectStatusObject);
		}

		// Self visuals are parented to the applier's asset container, so without an applier or
		// container nothing is loaded.
		if (status.applier != null && status.applier.assetsContainer != null)
		{
			Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
			{
				assetName = status.datamodel.selfAssetDM.assetName,
				bundleId = status.datamodel.selfAssetDM.bundleId,
				parent = status.applier.assetsContainer,
				timeForSelfDestruct = -1,
				usePrefabTransform = true,
			}, prefabProxy =>
			{
				selfEffectStatusObject = prefabProxy.gameObject;

				// Offsets from the container's local origin by entity height: BOTTOM keeps it,
				// CENTER adds half the height and TOP the full height. For an entity 2 units tall,
				// CENTER lifts it by 1.
				switch (status.datamodel.selfAssetPosition)
				{
					case SkillEffectDM.SkillEffectAssetPosition.BOTTOM:
						break;
					case SkillEffectDM.SkillEffectAssetPosition.CENTER:
						prefabProxy.transform.localPosition += status.applier.entitySize.y * 0.5f * Vector3.up;
						break;
					case SkillEffectDM.SkillEffectAssetPosition.TOP:
						prefabProxy.transform.localPosition += status.applier.entitySize.y * Vector3.up;
						break;
					default:
						Log.Warning("Unknown Position");
						break;
				}

				if (prefabProxy.Prefab != null)
				{
					// Puts the whole prefab hierarchy on the same layer that skill effects use.
					prefabProxy.Prefab.SetLayerOnAllRecursive(BaseEffectSkillComponent.GetPrefabLayer());
				}
			});
		}
	}

	void CreateTargetAsset(List<BaseEffectStatusComponent> statusesOfSameType)
	{
		if (status.datamodel.targetAssetDM == null || string.IsNullOrEmpty(status.datamodel.targetAssetDM.assetName))
		{
			return;
		}

		// Same replacement as for the self visual, applied to the visual attached to the target.
		targetEffectStatusObject = statusesOfSameType.Where(w => w.targetEffectStatusObject != null).Select(s => s.targetEffectStatusObject).FirstOrDefault();
		if (targetEffectStatusObject != null)
		{
			//an entity can only have one target effect...
			Destroy(targetEffectStatusObject);
		}

		// Target visuals are parented to the target's container and offset by the target's height,
		// not the applier's.
		if (status.targetEntity != null && status.targetEntity.assetsContainer != null)
		{
			Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
			{
				assetName = status.datamodel.targetAssetDM.assetName,
				bundleId = status.datamodel.targetAssetDM.bundleId,
				parent = status.targetEntity.assetsContainer,
				timeForSelfDestruct = -1,
				usePrefabTransform = true,
			}, prefabProxy =>
			{
				targetEffectStatusObject = prefabProxy.gameObject;

				switch (status.datamodel.targetAssetPosition)
				{
					case SkillEffectDM.SkillEffectAssetPosition.BOTTOM:
						break;
					case SkillEffectDM.SkillEffectAssetPosition.CENTER:
						prefabProxy.transform.localPosition += status.targetEntity.entitySize.y * 0.5f * Vector3.up;
						break;
					case SkillEffectDM.SkillEffectAssetPosition.TOP:
						prefabProxy.transform.localPosition += status.targetEntity.entitySize.y * Vector3.up;
						break;
					default:
						Log.Warning("Unknown Position");
						break;
				}

				if (prefabProxy.Prefab != null)
				{
					prefabProxy.Prefab.SetLayerOnAllRecursive(BaseEffectSkillComponent.GetPrefabLayer());
				}
			});
		}
	}

	void CreateLocationAsset()
	{
		// Location visuals are not de-duplicated, so each status spawns its own.
		if (status.datamodel.locationAssetDM == null || string.IsNullOrEmpty(status.datamodel.locationAssetDM.assetName))
		{
			return;
		}

		// The lifetime comes from the duration parameter, which defaults to -1.
		Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
		{
			assetName = status.datamodel.locationAssetDM.assetName,
			bundleId = status.datamodel.locationAssetDM.bundleId,
			usePrefabTransform = true,
			timeForSelfDestruct = status.datamodel.GetParam("duration", -1).paramVal,
		}, prefabProxy =>
		{
			locationEffectStatusObject = prefabProxy.gameObject;
			// Position is copied once, in the callback, from the target's world position.
			locationEffectStatusObject.transform.position = status.targetEntity.transform.position;

			if (prefabProxy.Prefab != null)
			{
				prefabProxy.Prefab.SetLayerOnAllRecursive(BaseEffectSkillComponent.GetPrefabLayer());
			}
		});
	}

	/// <summary>
	/// Returns the effect components of every status on the target whose datamodel id equals
	/// effectId, or an empty list when the target has none. Whether this status is included depends
	/// on whether it is still in the target's statusList.
	/// </summary>
	protected List<BaseEffectStatusComponent> GetStatusesOfSameType(string effectId)
	{
		var statuses = new List<BaseEffectStatusComponent>();

		if (!(status.targetEntity.statusList != null && !(status.targetEntity.statusList.Count == 0)))
		{
			return statuses;
		}

		statuses = status.targetEntity.statusList.Where(w => w.datamodel.id.Equals(effectId)).Select(s => s.effect).ToList();
		return statuses;
	}

	protected virtual void OnDestroy()
	{
		// Visuals are shared across statuses of the same id, so they are only torn down when the
		// target's statusList holds none of that id.
		if (GetStatusesOfSameType(status.datamodel.id).Count == 0)
		{
			//last one?
			OnNoStatusEffect();
		}
	}

	/// <summary>
	/// Subclasses override this to undo target-wide changes, such as the color tint, and then call
	/// the base to destroy the visuals.
	/// </summary>
	protected virtual void OnNoStatusEffect()
	{
		if (targetEffectStatusObject != null)
		{
			Destroy(targetEffectStatusObject);
		}

		if (selfEffectStatusObject != null)
		{
			Destroy(selfEffectStatusObject);
		}
	}
}
