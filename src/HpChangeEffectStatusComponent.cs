/*
 * Scales a character's current health by a factor while this status is applied. Execute registers
 * the status in the entity's applied statuses, then asks the entity to recalculate its max-health
 * factor and rescales current health. Destroy removes the status, recalculates again and reverses
 * the rescale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HpChangeEffectStatusComponent : BaseEffectStatusComponent
{
    public float maxHpFactor;

    public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
    {
        return datamodel.GetParam("maxHpFactor", 1f, true);
    }

    public override void Init()
    {
        // The parameter defaults to 1; for example, 0.8 at effectiveness 0.5 gives 0.4.
        maxHpFactor = GetBaseAmountFactor(status.datamodel).paramVal * effectiveness;
    }

    public override void Execute()
    {
        characterEntity.appliedStatuses.Add(this);
        characterEntity.RecalculateMaxHpFactor();
        // Dead characters stay at zero, while living ones are scaled and kept at least 1; for
        // example, 200 with factor 0.5 becomes 100.
        if (characterEntity.currentHp > 0)
            characterEntity.currentHp = Mathf.Clamp((int)(characterEntity.currentHp * maxHpFactor), 1, characterEntity.maxHp);
        base.Execute();
    }

    protected override void OnDestroy()
    {
        if(characterEntity != null)
        {
            int lastHp = this.characterEntity.currentHp;

            if (characterEntity.appliedStatuses.Contains(this)) characterEntity.appliedStatuses.Remove(this);
            else Log.Warning("could not remove status...");

            characterEntity.RecalculateMaxHpFactor();

            if (lastHp > 0)
            {
                // Dividing by the factor undoes the earlier scaling: 100 / 0.5 restores 200,
                // capped by the recalculated maximum. A zero factor leaves 1.
                if(this.maxHpFactor != 0)
                    this.characterEntity.currentHp = Mathf.Clamp((int)(lastHp / this.maxHpFactor), 1, this.characterEntity.maxHp);
                else
                    this.characterEntity.currentHp = 1;
            }
        }
        base.OnDestroy();
    }
}
