/*
 * Blocks the target's attacks through a counter: Execute increments it and destroy decrements it,
 * so overlapping statuses stack.
 */
using UnityEngine;

public class UnableToAttackEffectStatusComponent : BaseEffectStatusComponent
{
    public override void Execute()
    {
        base.Execute();
        if (status.targetEntity != null)
            status.targetEntity.unableToAttackCounter++;
    }

    protected override void OnDestroy()
    {
        if (status.targetEntity != null)
            status.targetEntity.unableToAttackCounter--;
        base.OnDestroy();
    }
}
