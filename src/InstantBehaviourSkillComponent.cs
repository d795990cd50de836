/*
 * Resolves a weapon skill as one instant hit. After the skill animation it optionally spawns a
 * shoot effect at the cannon tip and opens the detection zone for one physics step. It then
 * applies effects once to each selected entity and collapses the zone. A trigger is ignored unless
 * the state is IDLE.
 */
using System.Collections;

public class InstantBehaviourSkillComponent : WeaponBehaviourSkillComponent
{
    private string shootAssetId;
    public override void Init()
    {
        base.Init();
        if(skill.interacterEntity != null)
        {
            // Read only when an entity casts the skill; otherwise shootAssetId stays null and no
            // shoot effect appears.
            shootAssetId = skill.datamodel.behaviourDM.GetParam("shootAsset", string.Empty, false).textParamVal;
        }
    }

    public override IEnumerator LoadAssets()
    {
        currentState = State.LOADING;
        yield return StartCoroutine(base.LoadAssets());
        currentState = State.IDLE;
    }

    public override IEnumerator TriggerBehaviour()
    {
        if(currentState != State.IDLE)
        {
            yield break;
        }

        currentState = State.ACTIVE;
        TriggerGlobalVfx(startVfx);
        RunInitEffectList();
        CastSelfPrefabs();
        yield return StartCoroutine(TriggerSkillAnim());

        if (cannonTipRef != null && !string.IsNullOrEmpty(shootAssetId))
        {
            //activate shoot fx
            SkillAssetDM shootAssetDM = ClientDataModel.current.skillAssetsDM.TryGetValue(shootAssetId);
            if (shootAssetDM != null)
            {
                Singleton<AssetFactory>.instance.LoadAsset(new AssetFactory.AssetFactoryParams()
                {
                    assetName = shootAssetDM.assetName,
                    bundleId = shootAssetDM.bundleId,
                    parent = cannonTipRef,
                    usePrefabTransform = true
                });
            }
        }

        detector.ConfigureSize(range, height);
        // Half the detector's world width, so FRONT and BACK zones start at the center point.
        MoveDetectorToTargetPosition(range * 0.5f * detector.transform.lossyScale.x);

        //This wait makes the OnEntityEnter trigger after the detector's position change
        yield return new UnityEngine.WaitForFixedUpdate();

        TriggerGlobalVfx(hitVfx);

        var damagedEntities = EntitiesInRange();
        foreach (var target in damagedEntities)
        {
            UnityEngine.Vector3 targetPosition = target.transform.position;
            // Each selected entity is hit once at factor 1, then the entities around its position.
            RunEffectsOnTarget(target, 1f);
            RunEffectsOnNearbyEntities(target, targetPosition);
        }

        TriggerGlobalVfx(endVfx);
        detector.ConfigureSize(0.1f, 0.1f);
        MoveDetectorToInitialPosition();
        yield return new UnityEngine.WaitForFixedUpdate();

        //skill is triggered only for the caster so preserve its sprite if they are doing so
        if (skill.trigger.datamodel.skillTriggerType == SkillTriggerType.ON_HIT)
        {
            currentState = State.IDLE;
            yield break;
        }

        // Holds IDLE back until the caster's skill animation ends; a missing caster ends the wait
        // at once.
        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
        {
            yield return null;
        }

        RestoreCasterNormalState();
        currentState = State.IDLE;
    }
}
