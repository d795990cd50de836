/*
 * Drops a series of impacts on randomly chosen entities inside the detection zone. LoadAssets
 * turns impactAssetId into an inactive impact object kept as a spawn template. TriggerBehaviour
 * opens the zone and marks the caster as doing a skill. Then, on each of quantity steps, it waits
 * delayPerImpact, re-reads the zone and hits one random entity with effects, location prefabs and
 * a short-lived visual copy. Subclasses reuse quantity, delayPerImpact, impactAsset and
 * impactParent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomImpactsBehaviourSkillComponent : DetectionZoneBehaviourSkillComponent
{
    protected int quantity { get; private set; }
    protected float delayPerImpact { get; private set; }
    protected string impactAssetId { get; private set; }
    protected GameObject impactAsset { get; private set; }
    protected Transform impactParent { get { return LevelManager.instance.transformReferences.ForegroundElementsTransform; } }

    public override void Init()
    {
        base.Init();
        // Rounded up, so a quantity of 2.3 gives 3 impacts.
        quantity = (int)(Mathf.Ceil(skill.datamodel.behaviourDM.GetParam("quantity", 5f, true).paramVal));
        delayPerImpact = skill.datamodel.behaviourDM.GetParam("delayPerImpact", 0.4f, true).paramVal;
        impactAssetId = skill.datamodel.behaviourDM.GetParam("impactAssetId", "defaultLighting", true).textParamVal;
    }

    public override IEnumerator LoadAssets()
    {
        currentState = State.LOADING;
        // Load the assets required for the effect
        yield return StartCoroutine(base.LoadAssets());

        SkillAssetDM proyectileAssetDM = ClientDataModel.current.skillAssetsDM.TryGetValue(impactAssetId);
        // The state still returns to IDLE; impactAsset stays null, so later impacts apply effects
        // with no visual.
        if (proyectileAssetDM == null)
        {
            Log.Error("Unable to load asset for impactAssetId. skillAssetId: {0}", impactAssetId);
            currentState = State.IDLE;
            yield break;
        }

        AsyncResult<PrefabProxy> asyncResult = Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
        {
            activeState = AssetFactory.AssetFactoryParams.ActiveState.Innactive,
            assetName = proyectileAssetDM.assetName,
            bundleId = proyectileAssetDM.bundleId,
            parent = gameObject.transform,
            usePrefabTransform = true,
            timeForSelfDestruct = -1f
        });

        yield return StartCoroutine(asyncResult.WaitForCompletition());
        // The loaded instance stays inactive under this object and is only cloned.
        impactAsset = asyncResult.value.Prefab;
        impactAsset.SetActive(false);
        currentState = State.IDLE;
    }

    public override IEnumerator TriggerBehaviour()
    {
        if (currentState != State.IDLE) yield break;

        currentState = State.ACTIVE;

        detector.ConfigureSize(range, height);
        MoveDetectorToTargetPosition(range * 0.5f * detector.transform.lossyScale.x);

        //This wait makes the OnEntityEnter trigger after the detector's position change
        yield return new UnityEngine.WaitForFixedUpdate();

        var entities = EntitiesInRange();
        SkillTriggerType triggerType = skill.datamodel.triggerDM.skillTriggerType;
        Entity.EntityStatus previousStatus = Entity.EntityStatus.IDLE;
        // On-hit skills leave the caster's status alone; other triggers save it and switch to
        // DOING_SKILL.
        if (skill.interacterEntity != null && triggerType != SkillTriggerType.ON_HIT)
        {
            previousStatus = skill.interacterEntity.status;
            skill.interacterEntity.status = Entity.EntityStatus.DOING_SKILL;
        }

        // Automatic triggers abort on an empty zone, restoring the saved status if the caster is
        // alive; MANUAL casts continue with no targets.
        if (triggerType != SkillTriggerType.MANUAL)
        {
            if (entities == null || entities.Count == 0)
            {
                if (skill.interacterEntity != null && !skill.interacterEntity.isDead && triggerType != SkillTriggerType.ON_HIT)
                {
                    skill.interacterEntity.status = previousStatus;
                }
                currentState = State.IDLE;
                yield break;
            }
        }

        RunInitEffectList();
        CastSelfPrefabs();

        TriggerGlobalVfx(startVfx);

        yield return StartCoroutine(TriggerSkillAnim());

        for (int i = 0; i < quantity; i++)
        {
            // The wait precedes each impact, so the first one lands delayPerImpact after the
            // animation.
            yield return StartCoroutine(MiniGameRealTime.instance.Wait(delayPerImpact));

            entities = EntitiesInRange();

            // An empty zone skips this impact but still uses up one of the quantity steps.
            if (entities == null || entities.Count == 0)
            {
                continue;
            }

            // Each step draws independently, so one entity can be hit several times.
            var target = entities.GetRandomElement();

            if (impactAsset != null)
            {
                GameObject objectToSpawn = UnityEngine.Object.Instantiate(impactAsset);
                // Each visual copy removes itself after 1 second.
                objectToSpawn.AddComponent<AutoDestroy>().timeForSelfDestructSeconds = 1f;
                impactParent.MakeChild(objectToSpawn.transform, impactParent.gameObject.layer);
                objectToSpawn.transform.position = target.transform.position;
                objectToSpawn.SetActive(true);
            }

            Vector3 targetPosition = target.transform.position;
            CastLocationPrefabs(targetPosition);
            RunEffectsOnTarget(target, 1f);
            RunEffectsOnNearbyEntities(target, targetPosition);

            //Vfx On Hit
            TriggerGlobalVfx(hitVfx);
        }

        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
        {
            yield return null;
        }

        RestoreCasterNormalState();

        TriggerGlobalVfx(endVfx);
        currentState = State.IDLE;
    }
}
