/*
 * Replaces the caster's normal attack with this skill by installing TriggerSkillHandler as its
 * alternate attack handler; without a caster, Init only does the base setup.
 */
using UnityEngine;
using static Extensions;

public class OnAttackTriggerSkillComponent : BaseTriggerSkillComponent
{
    #region Interface
    public override void Init()
    {
        base.Init();

        if (skill.interacterEntity == null)
        {
            return;
        }

        skill.interacterEntity.alternateAttackHandler = TriggerSkillHandler;
    }

    bool TriggerSkillHandler()
    {
        if (!canTrigger)
        {
            return false;
        }

        // The character's attack cooldown is reset before the success roll, so it resets even when
        // ExecuteSkill then returns false.
        if (skill.interacterEntity as CharacterEntity != null)
        {
            (skill.interacterEntity as CharacterEntity).ResetCooldownTimer();
        }

        return ExecuteSkill();
    }
    #endregion
}
