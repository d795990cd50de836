/*
 * Deals damage to opposing targets, scaled by the caster's stat, by a damageFactor parameter read
 * once in Init, and by the effectiveness passed in, and then spawns the target VFX through the
 * base class.
 */
using static Extensions;

public class AttackEffectSkillComponent : BaseEffectSkillComponent
{
    #region Private
    NumericParamDM attackDamageFactor;
    #endregion

    public override void Init()
    {
        attackDamageFactor = effectDatamodel.GetParam("damageFactor", 0f);
    }
    public override void ExecuteOnTarget(Entity target, float effectiveness)
    {
        if (!CanApplyEffectToTarget(effectDatamodel.skillEffectScopeTeam, skill.casterTeam, target.team, SkillEffectScopeTeam.OPPOSITE_TEAM))
        {
            return;
        }

        // Rounds up: attack 10, factor 1.5 and effectiveness 0.5 give 7.5, which is dealt as 8. A
        // missing damageFactor defaults to 0.
        int damageAmount = (baseStatModifier * attackDamageFactor.paramVal * effectiveness).CeilToInt();

        target.ReceiveDamage(damageAmount);

        base.ExecuteOnTarget(target, effectiveness);
    }
}
