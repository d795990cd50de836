/*
 * Fires the skill when its caster performs an attack, recording the attacked entity and its last
 * position for use while the skill runs. Its canTrigger leaves out the base checks for attack
 * ability and an idle behaviour.
 */
using UnityEngine;
public class OnHitTriggerSkillComponent : BaseTriggerSkillComponent
{

    public Entity lastTarget;

    private Vector3 _lastTargetPosition;

    public Vector3 lastTargetPosition
    {
        get
        {
            return _lastTargetPosition;
        }
        private set
        {
            _lastTargetPosition = value;
        }
    }

    /// <summary>
    /// Only needs initialisation, a living caster, an elapsed cooldown and uses remaining.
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

    #region Interface
    public override void Init()
    {
        base.Init();

        if (skill.interacterEntity == null)
        {
            Log.Error("Unable to use this kind of trigger in a non interacter entity");
            return;
        }

        skill.interacterEntity.OnExecuteAttackEvent += HandleAttackEvent;
    }
    #endregion

    #region Event Handlers
    void HandleAttackEvent(Entity target)
    {
        if (canTrigger)
        {
            // These are set before ExecuteSkill, so they already hold this target when the
            // behaviour coroutine starts.
            lastTarget = target;
            // Reads target.lastPosition, so the attack event must pass a non-null target.
            lastTargetPosition = lastTarget.lastPosition;
            ExecuteSkill();
        }
    }
    #endregion
}
