/*
 * Gives skill behaviours a trigger-box zone for picking targets. Init builds a separate detector
 * object with a kinematic body and a tiny box, then parks it far away and inactive. Subclasses
 * resize it, place it with MoveDetectorToTargetPosition, wait a physics step and read the sorted,
 * capped target list from EntitiesInRange. Afterwards they shrink and park it again. Placement and
 * sorting share GetCenterPosition, which follows the last hit target for on-hit skills and the
 * caster otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DetectionZoneBehaviourSkillComponent : BaseBehaviourSkillComponent
{
    protected float range;
    /// <summary>
    /// Height that subclasses pair with range when they size the zone; only range comes from the
    /// skill data.
    /// </summary>
    protected float height = 1000;
    protected RangeDetector detector;
    private Rigidbody2D rigidBody2D;

    #region Init and load

    public override void Init()
    {
        base.Init();
        range = skill.datamodel.scopeDM.range;

        GameObject detectorGO = new GameObject(skill.datamodel.skillId + "_RangeDetector");
        // The detector is parented to the foreground container rather than to this object, so
        // OnDestroy has to destroy it explicitly.
        LevelManager.instance.transformReferences.ForegroundElementsTransform.MakeChild(detectorGO.transform, gameObject.layer);
        detector = detectorGO.AddComponent<RangeDetector>();
        rigidBody2D = detectorGO.GetComponent<Rigidbody2D>();
        // Reuses a Rigidbody2D if the object already has one; kinematic so physics never pushes
        // it, while still letting Unity report 2D trigger contacts.
        if (rigidBody2D == null) rigidBody2D = detectorGO.AddComponent<Rigidbody2D>();
        rigidBody2D.isKinematic = true;
        detector.GetComponent<BoxCollider2D>().isTrigger = true;
        // Kept at 0.1 by 0.1 while idle; it only grows to range by height while a cast resolves.
        detector.ConfigureSize(0.1f, 0.1f);
        detector.SetLayer(skill.casterTeam);
        MoveDetectorToInitialPosition();

        detector.onEntityEnter += Detector_onEntityEnter;
        detector.onEntityExit += Detector_onEntityExit;
    }

    #endregion

    #region Detector

    protected void MoveDetectorToInitialPosition()
    {
        // Parked far from play and inactive so it reports no contacts between casts.
        detector.gameObject.transform.position = Vector3.one * 9999f;
        detector.gameObject.SetActive(false);
    }

    protected void MoveDetectorToCasterPosition()
    {
        detector.gameObject.transform.position = GetCasterPosition();
        detector.gameObject.SetActive(true);
    }

    /// <summary>
    /// offset is usually half the detector's world width (range * 0.5 * lossyScale.x), so FRONT and
    /// BACK put the zone's near edge at the center point. direction runs from the caster tower
    /// toward the enemy tower, and ON_HIT flips it and measures the last hit target instead.
    /// Example: FRONT, range 200, scale 1, body width 50 at scale 1, center x 0, facing right gives
    /// 0 + 100 + 20 = x 120.
    /// </summary>
    protected void MoveDetectorToTargetPosition(float offset)
    {
        Vector3 targetPosition = Vector3.zero;

        Vector3 casterPosition = LevelManager.instance.GetPlayer(skill.casterTeam).tower.SpPointTransform.position;
        Vector3 enemyPosition = LevelManager.instance.GetEnemyPlayer(skill.casterTeam).tower.SpPointTransform.position;
        // With no interacter entity the body-width term uses unit size and scale.
        Vector2 entitySize = (skill.interacterEntity != null) ? skill.interacterEntity.entitySize : Vector2.one;
        Vector3 entityScale = (skill.interacterEntity != null) ? skill.interacterEntity.transform.lossyScale : Vector3.one;

        Vector3 direction = GetDirection(casterPosition, enemyPosition);
        if (skill.datamodel.triggerDM.skillTriggerType == SkillTriggerType.ON_HIT)
        {
            direction.x *= -1;
            Entity lastTarget = (skill.trigger as OnHitTriggerSkillComponent).lastTarget;
            entitySize = lastTarget.entitySize;
            entityScale = lastTarget.transform.lossyScale;
        }

        switch (skill.datamodel.scopeDM.skillScopeDirection)
        {
            case SkillScopeDirection.GLOBAL:
                targetPosition = (enemyPosition + casterPosition) / 2f;
                break;
            case SkillScopeDirection.CENTER:
                targetPosition = GetCenterPosition();
                break;
            case SkillScopeDirection.FRONT:
                // GetCenterPosition returns a Vector2, so z is 0 for these scopes.
                targetPosition = GetCenterPosition();
                targetPosition += direction * offset;
                targetPosition += direction * (entitySize.x * Mathf.Abs(entityScale.x) * 0.4f);
                break;
            case SkillScopeDirection.BACK:
                targetPosition = GetCenterPosition();
                targetPosition -= direction * offset;
                targetPosition -= direction * (entitySize.x * Mathf.Abs(entityScale.x) * 0.4f);
                break;
            case SkillScopeDirection.CASTERS_TARGET:
                targetPosition = GetCastersTargetPosition();
                // Moves back along direction by offset from the closest enemy seen by the caster's
                // own detector.
                targetPosition -= direction * offset;
                break;
        }

        detector.gameObject.transform.position = targetPosition;
        detector.gameObject.SetActive(true);
    }

    private Vector3 GetDirection(Vector3 initialPosition, Vector3 finalPosition)
    {
        if (finalPosition.x > initialPosition.x)
            return Vector3.right;
        else
            return Vector3.left;
    }

    protected Vector3 GetCasterPosition()
    {
        if (skill.interacterEntity == null)
            return LevelManager.instance.GetPlayer(skill.casterTeam).tower.SpPointTransform.position;

        Vector3 casterPosition = skill.interacterEntity.transform.position;
        // Raised by half the scaled entity height above the transform position.
        casterPosition += Vector3.up * (skill.interacterEntity.entitySize.y * skill.interacterEntity.transform.lossyScale.y * 0.5f);
        return casterPosition;
    }

    protected Vector2 GetCenterPosition()
    {
        if (skill.datamodel.triggerDM.skillTriggerType == SkillTriggerType.ON_HIT)
        {
            var onHitTrigger = skill.trigger as OnHitTriggerSkillComponent;
            // A lastTargetPosition of exactly zero counts as no recorded hit and falls back to the
            // caster.
            if(onHitTrigger != null && onHitTrigger.lastTargetPosition != Vector3.zero)
            {
                return onHitTrigger.lastTargetPosition;
            }
        }

        return GetCasterPosition();
    }

    protected Vector2 GetCastersTargetPosition()
    {
        CharacterEntity entity = skill.interacterEntity as CharacterEntity;
        // Falls back to the center position when the caster is not a CharacterEntity, has no range
        // detector or sees nothing.
        if (entity == null || entity.rangeDetector == null || entity.rangeDetector.entitiesInRange.Count == 0)
            return GetCenterPosition();

        Entity target = entity.rangeDetector.GetClosestEnemy();
        if (target == null) return GetCenterPosition();

        Vector3 centerPosition = target.transform.position;
        centerPosition += Vector3.up * (target.entitySize.y * target.transform.lossyScale.y * 0.5f);

        return centerPosition;
    }

    protected List<Entity> EntitiesInRange()
    {
        // Candidates are the detector's current contacts, which is why callers wait a fixed update
        // after moving it.
        List<Entity> entitiesInRange = detector.entitiesInRange.Where(w => IsValidEntity(w)).ToList();

        SkillTriggerType triggerType = skill.datamodel.triggerDM.skillTriggerType;

        Entity priorityEntity = null;
        Vector3 centerPosition = GetCenterPosition();
        // Nearest first by squared distance from the center point to lastPosition. The difference
        // is rounded to an int, so squared distances closer than 0.5 compare equal, e.g. 10.3 vs
        // 10.0.
        entitiesInRange.Sort((a, b) =>
        {
            float distA = (centerPosition - a.lastPosition).sqrMagnitude;
            float distB = (centerPosition - b.lastPosition).sqrMagnitude;

            if (distA.NearlyEquals(distB, 0.0001f))
                return 0;

            return Mathf.RoundToInt(distA - distB);
        });

        // move hit target to the first place
        if (triggerType == SkillTriggerType.ON_HIT) priorityEntity = (skill.trigger as OnHitTriggerSkillComponent).lastTarget;
        // move caster to the first place
        else if (triggerType == SkillTriggerType.ON_KNOCKED_BACK || triggerType == SkillTriggerType.ON_BEING_HIT) priorityEntity = skill.interacterEntity;

        if (priorityEntity != null)
        {
            // Remove does nothing when the entity is absent, so the priority entity is put first
            // even if the detector never reported it.
            entitiesInRange.Remove(priorityEntity);
            entitiesInRange.Insert(0, priorityEntity);
        }

        int count = entitiesInRange.Count;
        int intendedMaxTargets = skill.datamodel.scopeDM.maxTargets;
        // maxTargets -1 means no cap. Example: 5 entities with maxTargets 3 give the first 3, and
        // with 8 give all 5.
        int allowedMaxTargets = (intendedMaxTargets == -1) ? count : Mathf.Min(count, intendedMaxTargets);

        return entitiesInRange.GetRange(0, allowedMaxTargets);
    }

    #endregion

    #region RangeDetector callbacks

    /// <summary>
    /// Empty hooks for subclasses, subscribed in Init and unsubscribed in OnDestroy.
    /// </summary>
    protected virtual void Detector_onEntityEnter(Entity entity)
    {
    }

    protected virtual void Detector_onEntityExit(Entity entity)
    {
    }

    #endregion

    #region Unity

    private void OnDestroy()
    {
        //Detach the events
        detector.onEntityEnter -= Detector_onEntityEnter;
        detector.onEntityExit -= Detector_onEntityExit;

        //Destroy the detector
        Destroy(detector.gameObject);
    }
    #endregion
}
