/*
 * Applies a deploy-cooldown reduction, defaulting to 0.1, to the caster's team on Execute. It
 * keeps the ids MinigameManager returns so that destroy deactivates exactly those reductions.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDeployCooldownRatioChangeEffectStatusComponent : BaseEffectStatusComponent
{
    NumericParamDM cooldownRatio;

    List<ulong> cooldownIndexes;

    public override void Init()
    {
        cooldownRatio = status.datamodel.GetParam("cooldownRatio", 0.1f, true);
    }

    public override void Execute()
    {
        base.Execute();
        cooldownIndexes = MinigameManager.instance.ApplyCooldownReduction(status.casterTeam, cooldownRatio.paramVal);
    }

    protected override void OnDestroy()
    {
        MinigameManager.instance.DeactivateCooldownReduction(status.casterTeam, cooldownIndexes);
        base.OnDestroy();
    }
}
