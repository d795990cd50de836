/*
 * Runs a status zone. When triggered, it moves and resizes the detector around the target
 * position, applies the skill's effects to entities that enter, and removes statuses from entities
 * that leave. After the configured duration, it waits for any skill animation to finish. It then
 * shrinks and returns the detector, removing every status its ApplyStatusEffectSkillComponent
 * applied.
 */
using System.Collections;
using UnityEngine;

public class StatusZoneBehaviourSkillComponent : DetectionZoneBehaviourSkillComponent
{
    float duration;
    ApplyStatusEffectSkillComponent applyStatusComponent;

    public override void Init()
    {
        base.Init();

        // Defaults to 5 seconds; -1 keeps the zone active until DisableBehaviour is called.
        duration = skill.datamodel.behaviourDM.GetParam("duration", 5).paramVal;

        currentState = State.IDLE;
    }

    protected override void Detector_onEntityEnter(Entity entity)
    {
        if (IsValidEntity(entity))
        {
            var pos = entity.transform.position;

            // Applies full effectiveness to the entering entity, then to entities near where it
            // entered.
            RunEffectsOnTarget(entity, 1f);
            RunEffectsOnNearbyEntities(entity, pos);
            TriggerGlobalVfx(hitVfx);
        }
    }

    protected override void Detector_onEntityExit(Entity entity)
    {
        if (applyStatusComponent != null)
        {
            applyStatusComponent.RemoveAllStatusesForEntity(entity);
        }
    }

    #region Interface
    public override IEnumerator TriggerBehaviour()
    {
        // Looked up on every trigger, before the state check. It is null when the skill has no
        // status effect, and then exits and shutdown remove nothing.
        applyStatusComponent = skill.effectList.Find(w => w as ApplyStatusEffectSkillComponent) as ApplyStatusEffectSkillComponent;

        if (currentState != State.IDLE)
            yield break;

        currentState = State.ACTIVE;

        RunInitEffectList();

        CastSelfPrefabs();

        TriggerGlobalVfx(startVfx);

        yield return StartCoroutine(TriggerSkillAnim());

        // The offset is half the range in world units: range 4 with a detector scale of 1.5 gives
        // 3.
        MoveDetectorToTargetPosition(range * 0.5f * detector.transform.lossyScale.x);

        detector.ConfigureSize(range, height);

        // Lets one physics step pass after resizing before the duration timer starts.
        yield return new WaitForFixedUpdate();

        if (duration == -1)
        {
            yield break;
        }

        yield return StartCoroutine(MiniGameRealTime.instance.Wait(duration));

        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
        {
            yield return null;
        }

        DisableBehaviour();
    }

    public void DisableBehaviour()
    {
        if (applyStatusComponent != null)
        {
            applyStatusComponent.RemoveAllAppliedStatuses();
        }

        // Shrinks the detector to 0.1 instead of disabling it.
        detector.ConfigureSize(0.1f, 0.1f);
        MoveDetectorToInitialPosition();

        TriggerGlobalVfx(endVfx);
        currentState = State.IDLE;
    }
    #endregion
}
