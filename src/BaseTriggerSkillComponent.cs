/*
 * Base for skill triggers. It counts a cooldown up each frame through MiniGameRealTime and tracks
 * how many times the skill has fired. ExecuteSkill checks canTrigger, rolls the skill's success
 * rate and starts the behaviour's TriggerBehaviour coroutine, and subclasses hook ExecuteSkill to
 * entity events. Init must run before anything counts or fires.
 */
using UnityEngine;
using static Extensions;

public class BaseTriggerSkillComponent : SkillComponent
{
    #region Protected
    protected bool initialized
    {
        get;
        private set;
    }

    protected float cooldown
    {
        get
        {
            return skill.datamodel.cooldown;
        }
    }

    protected float cooldownTimer
    {
        get;
        private set;
    }

    protected int timesTriggered
    {
        get;
        private set;
    }

    protected int maxTimes
    {
        get;
        private set;
    }
    #endregion

    #region Public
    public SkillTriggerDM datamodel;

    /// <summary>
    /// Cooldown progress from 0 to 1: cooldown 4 with a timer of 1 gives 0.25. A cooldown of 0 or
    /// less reads as full.
    /// </summary>
    public float fillAmount
    {
        get
        {
            if (cooldown <= 0f)
            {
                return 1f;
            }
            return Mathf.Clamp01(cooldownTimer / cooldown);
        }
    }

    /// <summary>
    /// The timer stops while uninitialised, while a level exists but is not STARTED, and once the
    /// use limit is reached. With no LevelManager it keeps running.
    /// </summary>
    public bool canUpdate
    {
        get
        {
            if (!initialized)
            {
                return false;
            }

            if (DisposableSingleton<LevelManager>.instance != null && DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED)
            {
                return false;
            }

            if (maxTimes >= 0 && timesTriggered >= maxTimes)
            {
                return false;
            }

            return true;
        }
    }


    /// <summary>
    /// Requires an idle behaviour, an elapsed cooldown, uses remaining, and a living caster able to
    /// attack. With no caster, the caster checks pass.
    /// </summary>
    public virtual bool canTrigger
    {
        get
        {
            return initialized && (skill.interacterEntity == null || skill.interacterEntity.isAbleToAttack) 
                && (skill.interacterEntity == null || skill.interacterEntity.currentHp > 0) && cooldownTimer >= cooldown 
                && (maxTimes < 0 || timesTriggered < maxTimes) 
                && skill.behaviour.currentState == BaseBehaviourSkillComponent.State.IDLE;
        }
    }
    #endregion

    #region Interface
    public override void Init()
    {
        // The default limit is 1 use. The parameter is rounded up, so 2.3 gives 3, and a negative
        // value means unlimited.
        maxTimes = datamodel.GetParam("maxTimes", 1f).paramVal.CeilToInt();

        initialized = true;
    }

    public virtual bool ExecuteSkill()
    {
        if (!canTrigger)
        {
            return false;
        }

        // A failed roll still restarts the cooldown but is not counted as a use.
        if (!skill.datamodel.successRate.GetRandomChance())
        {
            cooldownTimer = 0;
            return false;
        }

        StartCoroutine(skill.behaviour.TriggerBehaviour());

        cooldownTimer = 0;
        timesTriggered++;

        return true;
    }
    #endregion

    #region Monobehaviour callbacks
    protected virtual void Update()
    {
        if (!canUpdate)
        {
            return;
        }

        cooldownTimer += MiniGameRealTime.instance.deltaTime;
    }
    #endregion

    #region Private
    /// <summary>
    /// True when there is no caster, and otherwise only while the caster is IDLE or RUNWALKING.
    /// </summary>
    protected bool isInValidState
    {
        get
        {
            if (skill.interacterEntity == null)
            {
                return true;
            }

            switch (skill.interacterEntity.status)
            {
                case Entity.EntityStatus.IDLE:
                case Entity.EntityStatus.RUNWALKING:
                    return true;
                default:
                    return false;
            }
        }
    }
    #endregion
}
