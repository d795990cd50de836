/*
 * Pushes back opposing targets, using a speed factor read once in Init that defaults to 1.
 */
using static Extensions;
using UnityEngine;

public class KnockBackEffectSkillComponent : BaseEffectSkillComponent
{
	float knockBackSpeedFactor;
	public override void Init()
	{
		base.Init();

		knockBackSpeedFactor = effectDatamodel.GetParam("knockBackSpeedFactor" , 1f).paramVal;

    }
	public override void ExecuteOnTarget (Entity target, float effectiveness)
	{
        if (!CanApplyEffectToTarget(effectDatamodel.skillEffectScopeTeam, skill.casterTeam, target.team, SkillEffectScopeTeam.OPPOSITE_TEAM))
        {
            return;
        }

        var character = target as CharacterEntity;

        // Only characters are knocked back, but every target that passes the team check still gets
        // the target VFX.
        if (character != null)
        {
            character.KnockBack(knockBackSpeedFactor);
        }
		
		base.ExecuteOnTarget (target, effectiveness);
	}
}
