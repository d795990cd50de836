/*
 * Has no effect on the target beyond the base target VFX, which it spawns only when the effect's
 * team scope (default ALL) allows the target.
 */
using static Extensions;

public class EmptyEffectSkillComponent : BaseEffectSkillComponent
{
    #region Interface
    public override void ExecuteOnTarget(Entity target, float effectiveness)
    {
        if (CanApplyEffectToTarget(effectDatamodel.skillEffectScopeTeam, skill.casterTeam, target.team, SkillEffectScopeTeam.ALL))
        {
            base.ExecuteOnTarget(target, effectiveness);
        }
    }
    #endregion
}
