/*
 * Fires the skill after its caster is knocked back, waiting until the caster is back to IDLE or
 * RUNWALKING. Like the on-hit trigger, it ignores attack ability and behaviour state when deciding
 * whether it may fire.
 */
using System.Collections;
using UnityEngine;

public class OnKnockedBackTriggerSkillComponent : BaseTriggerSkillComponent
{

    #region Interface

    public override void Init()
    {
        base.Init();

        if (skill.interacterEntity == null)
        {
            Log.Error("Unable to use this kind of trigger in a non interacter entity");
            return;
        }

        skill.interacterEntity.OnKnockbackEvent += OnKnockedBackHandler;
    }

    #region trigger condition

    /// <summary>
    /// Example: with cooldown 3, at least 3 seconds counted and maxTimes -1, this can fire even
    /// while the caster is unable to attack.
    /// </summary>
    public override bool canTrigger
    {
        get
        {
            return initialized &&
                   (skill.interacterEntity == null || skill.interacterEntity.currentHp > 0) &&
                   cooldownTimer >= cooldown &&
                   (maxTimes < 0 || timesTriggered < maxTimes);
        }
    }

    #endregion

    #endregion

    #region Event Handlers

    void OnKnockedBackHandler()
    {
        if (canTrigger)
        {
            StopCoroutine(WaitAndExecute());
            StartCoroutine(WaitAndExecute());
        }
    }

    #endregion

    #region Private

    IEnumerator WaitAndExecute()
    {
        // Stops waiting if the caster disappears; the check below then ends the coroutine without
        // firing.
        while (skill.interacterEntity != null && !isInValidState)
        {
            yield return null;
        }

        if (skill.interacterEntity == null || !isInValidState)
        {
            yield break;
        }

        ExecuteSkill();
    }


    #endregion
}
