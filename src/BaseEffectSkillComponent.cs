/*
 * Shared base for skill effects that decides which team an effect may hit and spawns the effect's
 * visual prefabs. CanApplyEffectToTarget resolves a DEFAULT scope to a per-effect default and
 * compares caster and target teams, and its float overload picks that default from whether an
 * amount is a gain or a loss. baseStatModifier supplies the stat that subclass numbers scale from.
 * PreExecute spawns the init prefab at the caster and ExecuteOnTarget spawns the target prefab.
 * Every spawned prefab is moved to the layer named Minigame.
 */
using static Extensions;
using System;
using UnityEngine;

public class BaseEffectSkillComponent : SkillComponent
{
    #region Const
    /// <summary>
    /// Uniform scale given to target VFX attached to towers, in place of their prefab scale.
    /// </summary>
    private const float TOWER_VFX_SCALE = 3.5f;
    #endregion

    #region Public
    /// <summary>
    /// Data for this effect: team scope, parameters, and the init, self, location and target
    /// assets.
    /// </summary>
    public SkillEffectDM effectDatamodel;

    /// <summary>
    /// DEFAULT takes defaultScopeTeam, while an explicit scope overrides it. OPPOSITE_TEAM holds
    /// only for HERO against ENEMY in either order, SELF_TEAM holds when both teams match, and ALL
    /// always holds. Any other scope returns false. Example: scope DEFAULT with default
    /// OPPOSITE_TEAM, caster HERO and target HERO gives false.
    /// </summary>
    public static bool CanApplyEffectToTarget(SkillEffectScopeTeam targetScopeTeam, Team applierTeam, Team targetTeam, SkillEffectScopeTeam defaultScopeTeam)
    {
        bool canApplyEffect = false;

        if ((targetScopeTeam == SkillEffectScopeTeam.DEFAULT && defaultScopeTeam == SkillEffectScopeTeam.OPPOSITE_TEAM) ||
            targetScopeTeam == SkillEffectScopeTeam.OPPOSITE_TEAM)
        {
            canApplyEffect = (applierTeam == Team.HERO && targetTeam == Team.ENEMY)
                || (applierTeam == Team.ENEMY && targetTeam == Team.HERO);
        }
        else if ((targetScopeTeam == SkillEffectScopeTeam.DEFAULT && defaultScopeTeam == SkillEffectScopeTeam.SELF_TEAM)
            || targetScopeTeam == SkillEffectScopeTeam.SELF_TEAM)
        {
            canApplyEffect = applierTeam == targetTeam;
        }
        else if ((targetScopeTeam == SkillEffectScopeTeam.DEFAULT && defaultScopeTeam == SkillEffectScopeTeam.ALL) ||
            targetScopeTeam == SkillEffectScopeTeam.ALL)
        {
            canApplyEffect = true;
        }

        return canApplyEffect;
    }

    /// <summary>
    /// Picks the default scope from the amount relative to 1. With higherIsBetter true, 1.5
    /// defaults to SELF_TEAM and 0.5 to OPPOSITE_TEAM; with false the two swap. An amount of
    /// exactly 1 returns false even when an explicit scope is given.
    /// </summary>
    public static bool CanApplyEffectToTarget(SkillEffectScopeTeam scopeTeam, Team applierTeam, Team targetTeam, float amount, bool higherIsBetter = true)
    {
        var betterAmountScopeTeam = higherIsBetter ? SkillEffectScopeTeam.SELF_TEAM : SkillEffectScopeTeam.OPPOSITE_TEAM;
        var worstAmountScopeTeam = higherIsBetter ? SkillEffectScopeTeam.OPPOSITE_TEAM : SkillEffectScopeTeam.SELF_TEAM;

        if (amount > 1f)
        {
            return CanApplyEffectToTarget(scopeTeam, applierTeam, targetTeam, betterAmountScopeTeam);
        }

        if (amount < 1f)
        {
            return CanApplyEffectToTarget(scopeTeam, applierTeam, targetTeam, worstAmountScopeTeam);
        }

        return false;
    }
    #endregion

    #region Protected
    /// <summary>
    /// The stat an effect scales from: a character caster's attack, a tower caster's power, and
    /// otherwise, including when there is no caster, the skill's own power.
    /// </summary>
    protected virtual float baseStatModifier
    {
        get
        {
            if (skill.interacterEntity != null)
            {
                if (skill.interacterEntity.type == Entity.Type.Character)
                {
                    return skill.interacterEntity.attack;
                }
                else if (skill.interacterEntity.type == Entity.Type.Tower)
                {
                    return skill.interacterEntity.power;
                }
            }

            return skill.power;
        }
    }
    /// <summary>
    /// Cached layer index, where -1 means it has not been looked up yet.
    /// </summary>
    static int minigameLayer = -1;
    #endregion

    #region Private
    private void CreateInitPrefab()
    {
        // Returns without spawning when no init asset is set or there is no caster, since the
        // prefab is placed at the caster's position.
        if (effectDatamodel == null || effectDatamodel.initAssetDM == null || string.IsNullOrEmpty(effectDatamodel.initAssetDM.assetName) || skill.interacterEntity == null)
        {
            return;
        }

        AssetFactory.instance.LoadAsset(new AssetFactory.AssetFactoryParams
        {
            assetName = effectDatamodel.initAssetDM.assetName,
            bundleId = effectDatamodel.initAssetDM.bundleId,
            usePrefabTransform = true
        },
        (PrefabProxy prefabProxy) =>
        {
            if (prefabProxy != null)
            {
                // The position is taken when the load callback runs, not when the load was
                // requested.
                prefabProxy.transform.position = skill.interacterEntity.transform.position;

				if (prefabProxy.Prefab != null)
				{
                    prefabProxy.Prefab.SetLayerOnAllRecursive(GetPrefabLayer());
				}
            }
        });
    }
    #endregion

    #region Protected
    public void CreateSelfPrefab()
    {
        // Needs a caster with an assets container, because the prefab is parented to that
        // container.
        if (effectDatamodel == null || effectDatamodel.selfAssetDM == null || string.IsNullOrEmpty(effectDatamodel.selfAssetDM.assetName) || skill.interacterEntity == null || skill.interacterEntity.assetsContainer == null)
        {
            return;
        }

        AssetFactory.instance.LoadAsset(new AssetFactory.AssetFactoryParams
        {
            assetName = effectDatamodel.selfAssetDM.assetName,
            bundleId = effectDatamodel.selfAssetDM.bundleId,
            parent = skill.interacterEntity.assetsContainer,
            usePrefabTransform = true,
        },
        (PrefabProxy prefabProxy) =>
        {
            if (prefabProxy != null)
            {
                // Offsets the prefab along local up by the caster's height. With entitySize.y of
                // 2, CENTER raises it by 1 and TOP by 2, while BOTTOM keeps the prefab position.
                switch (effectDatamodel.selfAssetPosition)
                {
                    case SkillEffectDM.SkillEffectAssetPosition.BOTTOM:
                        break;
                    case SkillEffectDM.SkillEffectAssetPosition.CENTER:
                        {
                            prefabProxy.transform.localPosition += skill.interacterEntity.entitySize.y * 0.5f * Vector3.up;
                            break;
                        }
                    case SkillEffectDM.SkillEffectAssetPosition.TOP:
                        {
                            prefabProxy.transform.localPosition += skill.interacterEntity.entitySize.y * Vector3.up;
                            break;
                        }
                    default:
                        Log.Warning("Unknown Position");
                        break;
                }

				if (prefabProxy.Prefab != null)
				{
                    prefabProxy.Prefab.SetLayerOnAllRecursive(GetPrefabLayer());
				}
            }
        });
    }

    /// <summary>
    /// Spawns the location asset at a world position given by the caller, so no caster is needed.
    /// </summary>
    public void CreateLocationPrefab(Vector3 position)
    {
        if (effectDatamodel == null || effectDatamodel.locationAssetDM == null || string.IsNullOrEmpty(effectDatamodel.locationAssetDM.assetName))
        {
            return;
        }

        AssetFactory.instance.LoadAsset(new AssetFactory.AssetFactoryParams
        {
            assetName = effectDatamodel.locationAssetDM.assetName,
            bundleId = effectDatamodel.locationAssetDM.bundleId,
            usePrefabTransform = true
        },
        (PrefabProxy prefabProxy) =>
        {
            if (prefabProxy != null && prefabProxy.Prefab != null)
            {
                prefabProxy.Prefab.transform.position = position;
                prefabProxy.Prefab.SetLayerOnAllRecursive(GetPrefabLayer());
            }
        });
    }

    private void CreateTargetPrefab(Entity target)
    {        
        // target is dereferenced here, so callers must pass a non-null target.
        if (effectDatamodel == null || effectDatamodel.targetAssetDM == null || string.IsNullOrEmpty(effectDatamodel.targetAssetDM.assetName) || target.assetsContainer == null)
        {
            return;
        }

        // Towers get a fixed scale of 3.5 instead of the prefab's own scale.
        bool shouldResize = target as TowerEntity != null;

        AssetFactory.instance.LoadAsset(new AssetFactory.AssetFactoryParams
        {
            assetName = effectDatamodel.targetAssetDM.assetName,
            bundleId = effectDatamodel.targetAssetDM.bundleId,
            parent = target.assetsContainer,
            usePrefabTransform = true
        },
        (PrefabProxy proxy) =>
        {
            if (proxy != null)
            {
                if (shouldResize)
                {
                    proxy.transform.localScale = Vector3.one * TOWER_VFX_SCALE;
                }

                // Uses the same height offsets as the self prefab, measured on the target.
                switch (effectDatamodel.targetAssetPosition)
                {
                    case SkillEffectDM.SkillEffectAssetPosition.BOTTOM:
                    break;
                    case SkillEffectDM.SkillEffectAssetPosition.CENTER:
                    {
                        proxy.transform.localPosition += target.entitySize.y * 0.5f * Vector3.up;
                        break;
                    }
                    case SkillEffectDM.SkillEffectAssetPosition.TOP:
                    {
                        proxy.transform.localPosition += target.entitySize.y * Vector3.up;
                        break;
                    }
                    default:
                        Log.Warning("Unknown Position");
                        break;
                }

				if (proxy.Prefab != null)
				{
					proxy.Prefab.SetLayerOnAllRecursive(GetPrefabLayer());
				}
            }
        });
    }

    /// <summary>
    /// Looks up the Minigame layer once and caches it. If Unity reports no such layer (-1), nothing
    /// is cached and the lookup repeats on every call.
    /// </summary>
    public static int GetPrefabLayer()
    {
        if (minigameLayer < 0)
        {
            minigameLayer = LayerMask.NameToLayer("Minigame");
        }
        return minigameLayer;
    }
    #endregion

    #region Interface
    public virtual void PreExecute()
    {
        CreateInitPrefab();
    }
    /// <summary>
    /// The damage, heal, knockback and empty effects call this only after their team check passes,
    /// so target VFX appears only on targets they affect.
    /// </summary>
    public virtual void ExecuteOnTarget(Entity target, float effectiveness)
    {
        CreateTargetPrefab(target);
    }
    #endregion
}
