/*
 * Fires projectiles at targets found in the detection zone. The zone is opened once; after the
 * skill animation, each quantity step launches a projectile. The target is the entity nearest the
 * center point, or the enemy tower's spawn point when nothing is in range. Each launch runs as its
 * own coroutine, so projectiles fly concurrently while the loop waits delayPerImpact between
 * launches. The impact prefab, quantity and delay come from the random-impacts base, while Init
 * reads speed, move type and arc settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProjectileBehaviourSkillComponent : RandomImpactsBehaviourSkillComponent
{
    private float speed;
    private BaseProjectile.MoveType moveType;
    private bool allowRotation;
    /// <summary>
    /// The casting entity's cannon tip, or the team tower's spawn point when no entity casts.
    /// </summary>
    protected Transform spawnPointTransform
    {
        get
        {
            if(skill.interacterEntity != null)
            {
                return skill.interacterEntity.cannonTipTransform;
            }
            else
            {
                return LevelManager.instance.GetPlayer(skill.casterTeam).tower.SpPointTransform;
            }           
        }
    }

    private ParabolicProjectileMovement.MovementParams movementParams;

    public override void Init()
    {
        base.Init();
        speed = skill.datamodel.behaviourDM.GetParam("speed", 100f, true).paramVal;
        allowRotation = skill.datamodel.behaviourDM.GetParam("allowRotation", "false", true).boolValue;
        string moveTypeString = skill.datamodel.behaviourDM.GetParam("moveType", "none", true).textParamVal;
        // On a failed parse moveType keeps its current value and only an error is logged.
        if (!ParseUtility.TryParseEnum<BaseProjectile.MoveType>(moveTypeString, ref moveType))
            Log.Error("Unable to find valid MoveType for ProjectileBehaviour. Using \"none\"");

        // Arc settings are built only for parabolic movement; otherwise movementParams is passed
        // on unassigned.
        if(moveType == BaseProjectile.MoveType.parabolic)
        {
            movementParams = new ParabolicProjectileMovement.MovementParams() {
                maxDistanceForMaxElevation = skill.datamodel.behaviourDM.GetParam("maxDistanceForMaxElevation", 400f, true).paramVal,
                elevationMaxHeight = skill.datamodel.behaviourDM.GetParam("elevationMaxHeight", 70f, true).paramVal,
                elevationMinHeight = skill.datamodel.behaviourDM.GetParam("elevationMinHeight", 30f, true).paramVal
            };
        }
    }

    public override IEnumerator TriggerBehaviour()
    {
        if (currentState != State.IDLE) yield break;

        currentState = State.ACTIVE;

        RunInitEffectList();
        TriggerGlobalVfx(startVfx);

        // The zone stays open at range size; this method never shrinks or parks it.
        detector.ConfigureSize(range, height);
        MoveDetectorToTargetPosition(range * 0.5f * detector.transform.lossyScale.x);

        //This wait makes the OnEntityEnter trigger after the detector's position change
        yield return new UnityEngine.WaitForFixedUpdate();

        CastSelfPrefabs();

        yield return StartCoroutine(TriggerSkillAnim());

        // Targets are re-read before every launch, and there is no early exit when the zone is
        // empty.
        for (int i = 0; i < quantity; i++)
        {
            List<Entity> entities = EntitiesInRange().Where(w => IsValidEntity(w)).ToList();
            if (entities == null || entities.Count == 0)
            {
                StartCoroutine(FireProjectile(null, LevelManager.instance.GetEnemyPlayer(skill.casterTeam).tower.SpPointTransform.position));
            }
            else
            {
                // GetClosestEntity measures transform.position, but the aim point is the target's
                // lastPosition.
                Entity target = GetClosestEntity(entities);
                StartCoroutine(FireProjectile(target, target.lastPosition));
            }

            // The delay also runs after the final launch.
            yield return StartCoroutine(MiniGameRealTime.instance.Wait(delayPerImpact));
        }

        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
        {
            yield return null;
        }

        RestoreCasterNormalState();

        TriggerGlobalVfx(endVfx);
        currentState = State.IDLE;
    }

    /// <summary>
    /// The body never yields except to stop, so all of it runs on StartCoroutine's first step. A
    /// null impactAsset fires nothing.
    /// </summary>
    private IEnumerator FireProjectile(Entity target, Vector3 targetPosition)
    {
        if(impactAsset == null)
        {
            yield break;
        }

        // A fresh holder object per shot; the impact prefab reaches the projectile through
        // Configure.
        GameObject objectToMove = new GameObject(string.Format("projectile_{0}", skill.name));
        impactParent.MakeChild(objectToMove.transform, impactParent.gameObject.layer);
        objectToMove.transform.position = spawnPointTransform.position;
        objectToMove.SetActive(true);

        BaseSkillProjectile projectile = objectToMove.AddComponent<BaseSkillProjectile>();
        // this is for the hit calculation
        projectile.isValidEntityHandler = (w) => IsValidEntity(w);
        projectile.SetSkillInfo(skill, movementParams);
        projectile.Configure(skill.casterTeam, impactAsset, target, moveType, speed, allowRotation);
        projectile.Fire(range, target, targetPosition);
    }

    /// <summary>
    /// Position-taking overload: casts location prefabs at the point, applies effects at factor 1,
    /// then hits the entities around the same point and plays the hit VFX.
    /// </summary>
    public void RunEffectsOnTarget(Entity target, Vector3 targetPosition)
    {
        CastLocationPrefabs(targetPosition);
        base.RunEffectsOnTarget(target, 1f);

        RunEffectsOnNearbyEntities(target, targetPosition);

        //Vfx On Hit
        TriggerGlobalVfx(hitVfx);
    }

    /// <summary>
    /// Linear scan of squared distance to GetCenterPosition. On ties the earlier entity is kept,
    /// and an empty list gives null.
    /// </summary>
    private Entity GetClosestEntity(List<Entity> entities)
    {
        Vector3 casterPos = GetCenterPosition();
        float minDist = float.MaxValue;
        float dist;
        Entity retVal = null;

        for (int i = 0, n = entities.Count; i < n; i++)
        {
            var target = entities[i];
            dist = (target.transform.position - casterPos).sqrMagnitude;
            if (dist < minDist)
            {
                minDist = dist;
                retVal = target;
            }
        }

        return retVal;
    }
}
