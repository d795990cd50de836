/*
 * Heals targets on the caster's team by default, scaled by baseStatModifier, the healFactor
 * parameter and effectiveness.
 */
using UnityEngine;

using static Extensions;

public class HealEffectSkillComponent : BaseEffectSkillComponent
{
	float healFactor;
    public override void Init()
    {
       healFactor = effectDatamodel.GetParam("healFactor", 0f).paramVal;
    }
	public override void ExecuteOnTarget (Entity target, float effectiveness)
	{
        if (!CanApplyEffectToTarget(effectDatamodel.skillEffectScopeTeam, skill.casterTeam, target.team, SkillEffectScopeTeam.SELF_TEAM))
        {
            return;
        }

		// Rounds up: power 20, factor 0.25 and effectiveness 0.5 give 2.5, which is healed as 3.
		target.ReceiveHeal ((baseStatModifier * healFactor * effectiveness).CeilToInt());
		base.ExecuteOnTarget (target, effectiveness);
	}
}
