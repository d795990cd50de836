/*
 * Root of a skill instance. Init stores the data model, then attaches effect, trigger and
 * behaviour components to the same GameObject in that order; each gets a back-reference to this
 * Skill and is initialised. Execute hands control to the trigger component. Behaviours read
 * effectList, casterTeam and interacterEntity from here during activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    /// <summary>
    /// Behaviours use this for target team filtering, blast direction and VFX team.
    /// </summary>
    public Team casterTeam;

    public List<BaseEffectSkillComponent> effectList { get; private set; }
    public BaseBehaviourSkillComponent behaviour { get; private set; }
    public BaseTriggerSkillComponent trigger { get; private set; }
    public SkillDM datamodel { get; private set; }

    /// <summary>
    /// The caster whose skill animation is played; behaviours check it for null before using it.
    /// </summary>
    public Entity interacterEntity;

    public float power = 1;

    public void Init(SkillDM skillDM)
    {
        datamodel = skillDM;
        effectList = AttachEffectComponents();
        trigger = AttachTriggerComponent();
        behaviour = AttachBehaviourComponent();
    }


    #region executions

    public void Execute()
    {
        // The trigger component decides when and how the skill runs.
        trigger.ExecuteSkill();
    }

    #endregion

    #region Components attachments

    /// <summary>
    /// A behaviour type with no matching case leaves the result null and skips Init.
    /// </summary>
    private BaseBehaviourSkillComponent AttachBehaviourComponent()
    {
        BaseBehaviourSkillComponent skillBehaviour = null;

        switch (datamodel.behaviourDM.skillBehaviourType)
        {
            case SkillBehaviourType.BLAST:
                skillBehaviour = gameObject.AddComponent<BlastBehaviourSkillComponent>();
                break;
            case SkillBehaviourType.LASER:
                skillBehaviour = gameObject.AddComponent<LaserBehaviourSkillComponent>();
                break;
            case SkillBehaviourType.INSTANT:
                skillBehaviour = gameObject.AddComponent<InstantBehaviourSkillComponent>();
                break;
            case SkillBehaviourType.STATUS_ZONE:
                skillBehaviour = gameObject.AddComponent<StatusZoneBehaviourSkillComponent>();
                break;
            case SkillBehaviourType.RANDOM_TARGETS:
                skillBehaviour = gameObject.AddComponent<RandomImpactsBehaviourSkillComponent>();
                break;
            case SkillBehaviourType.MISSILE:
                skillBehaviour = gameObject.AddComponent<ProjectileBehaviourSkillComponent>();
                break;
        }
        
        if (skillBehaviour != null)
        {
            skillBehaviour.skill = this;
            skillBehaviour.Init();
        }

        return skillBehaviour;
    }

    /// <summary>
    /// Unknown ids are skipped. EMPTY, HIT, HEAL and KNOCK_BACK each get their own component, and
    /// duplicate ids give duplicate components. Every over-time type is merged into a single
    /// ApplyStatusEffectSkillComponent, created on first need and appended last. For example, ids
    /// HIT, DAMAGE_OT, HEAL, MOVE_SPEED_OT give Attack, Heal, then one status component with two
    /// statuses.
    /// </summary>
    private List<BaseEffectSkillComponent> AttachEffectComponents()
    {
        List<BaseEffectSkillComponent> skillEffects = new List<BaseEffectSkillComponent>();
        ApplyStatusEffectSkillComponent applyStatusEffectSkillComponent = null;
        foreach (string skillEffectKey in datamodel.skillEffectIds)
        {
            var skillEffectDM = ClientDataModel.current.skillEffectsDM.TryGetValue(skillEffectKey);
            if (skillEffectDM == null) continue;

	        BaseEffectSkillComponent skillEffect = null;
            switch (skillEffectDM.skillEffectType)
            {
                case SkillEffectType.EMPTY:
                    skillEffect = gameObject.AddComponent<EmptyEffectSkillComponent>();
                    break;
                case SkillEffectType.HIT:
                    skillEffect = gameObject.AddComponent<AttackEffectSkillComponent>();
                    break;
                case SkillEffectType.HEAL:
                    skillEffect = gameObject.AddComponent<HealEffectSkillComponent>();
                    break;
                case SkillEffectType.KNOCK_BACK:
                    skillEffect = gameObject.AddComponent<KnockBackEffectSkillComponent>();
                    break;
                case SkillEffectType.DEPLOY_COOLDOWNREDUCTION_OT:
                case SkillEffectType.ENERGY_PRODUCTION_INCREASE_OT:
                case SkillEffectType.UNABLE_TO_ATTACK_OT:
                case SkillEffectType.DAMAGE_OT:
                case SkillEffectType.MOVE_SPEED_OT:
                case SkillEffectType.ATTACK_SPEED_OT:
                case SkillEffectType.ATTACK_DAMAGE_OT:
                case SkillEffectType.HP_CHANGE_OT:
                case SkillEffectType.RESIZE_OT:
                case SkillEffectType.HEAL_OT:
                case SkillEffectType.DAMAGE_RECEIVED_MOD_OT:
                case SkillEffectType.COLOR_TINT_OT:
                case SkillEffectType.MOVE_OT:
                    if(applyStatusEffectSkillComponent == null)
                    {
                        applyStatusEffectSkillComponent = gameObject.AddComponent<ApplyStatusEffectSkillComponent>();
                        // The status component gets only the skill reference here; its Init runs
                        // after all ids are read so it sees every status.
                        applyStatusEffectSkillComponent.skill = this;
                    }
                    applyStatusEffectSkillComponent.statuses.Add(skillEffectDM);
                    break;
            }

            // Over-time types and unmatched types leave skillEffect null and are not added here.
            if (skillEffect == null) continue;

            skillEffect.skill = this;
            // effectDatamodel is set before Init so the component can read it during
            // initialisation.
            skillEffect.effectDatamodel = skillEffectDM;
            skillEffect.Init();

            skillEffects.Add(skillEffect);
        }

        if (applyStatusEffectSkillComponent != null)
        {
            applyStatusEffectSkillComponent.Init();
            skillEffects.Add(applyStatusEffectSkillComponent);
        }

        return skillEffects;
    }

	
	/// <summary>
	/// MANUAL uses the base trigger class itself; any unmatched type returns null without Init.
	/// </summary>
	private BaseTriggerSkillComponent AttachTriggerComponent()
    {
        BaseTriggerSkillComponent skillTrigger = null;

        switch (datamodel.triggerDM.skillTriggerType)
        {
            case SkillTriggerType.MANUAL:
                skillTrigger = gameObject.AddComponent<BaseTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_TIME_SPAN:
                skillTrigger = gameObject.AddComponent<OnTimeSpanTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_STAT_CHANGE:
                skillTrigger = gameObject.AddComponent<OnStatChangeTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_ATTACK:
                skillTrigger = gameObject.AddComponent<OnAttackTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_HIT:
                skillTrigger = gameObject.AddComponent<OnHitTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_BEING_HIT:
                skillTrigger = gameObject.AddComponent<OnBeingHitTriggerSkillComponent>();
                break;
            case SkillTriggerType.ON_KNOCKED_BACK:
                skillTrigger = gameObject.AddComponent<OnKnockedBackTriggerSkillComponent>();
                break;
        }

        if (skillTrigger != null)
        {
            skillTrigger.skill = this;
            // The trigger's data model is assigned before its Init runs.
            skillTrigger.datamodel = datamodel.triggerDM;
            skillTrigger.Init();
        }
        
        return skillTrigger;
    }

    #endregion
}
