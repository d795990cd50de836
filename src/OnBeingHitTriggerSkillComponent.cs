/*
 * Fires the skill when its caster is hit, holding execution until the caster is IDLE or
 * RUNWALKING; the damage amount is not used.
 */
using System.Collections;

public class OnBeingHitTriggerSkillComponent : BaseTriggerSkillComponent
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

        skill.interacterEntity.OnBeingHitEvent += OnBeingHitHandler;
    }
    #endregion

    #region Event Handlers
    void OnBeingHitHandler(int amount)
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
        // Polls once per frame. ExecuteSkill checks canTrigger again, so if the trigger stops
        // being allowed while waiting, nothing fires.
        while (!isInValidState)
        {
            yield return null;
        }

        // isInValidState is true when there is no caster, so the loop above ends and this check
        // stops the coroutine instead.
        if (skill.interacterEntity == null || !isInValidState)
        {
            yield break;
        }

        ExecuteSkill();
    }
    #endregion
}
