/*
 * Changes a character's movement speed while applied. Init reads the movement and walk-animation
 * factors. Execute registers the status with the entity and triggers its speed recalculation, and
 * destroy undoes both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MovementSpeedEffectStatusComponent : BaseEffectStatusComponent
{
    public float moveSpeedFactor;
    public float walkAnimSpeedFactor;

    public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
    {
        return datamodel.GetParam("moveSpeedFactor", 0.75f, true);
    }

    public override void Init()
    {
        // Both parameters default to 0.75 and are scaled by effectiveness; for example, 0.75 at
        // 0.8 gives 0.6.
        moveSpeedFactor = GetBaseAmountFactor(status.datamodel).paramVal * effectiveness;
        walkAnimSpeedFactor = status.datamodel.GetParam("walkAnimSpeedFactor", 0.75f, true).paramVal * effectiveness;
    }

    public override void Execute()
    {
        characterEntity.appliedStatuses.Add(this);
        characterEntity.RecalculateMovementSpeedFactor();
        base.Execute();
    }

    protected override void OnDestroy()
    {
        if(characterEntity != null)
        {
            if (characterEntity.appliedStatuses.Contains(this)) characterEntity.appliedStatuses.Remove(this);
            else Log.Warning("could not remove status...");

            characterEntity.RecalculateMovementSpeedFactor();
        }
        base.OnDestroy();
    }
}
