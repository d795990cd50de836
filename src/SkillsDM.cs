/*
 * Declares the skill enums: behaviour type, effect type, what triggers a skill, scope direction,
 * which targets it affects and which team it affects. Several effects come in both a plain form
 * and an _OT form, such as HEAL and HEAL_OT.
 */
#region optionals
public enum SkillBehaviourType
{
    BLAST,
    LASER,
    INSTANT,
    STATUS_ZONE,
    RANDOM_TARGETS,
    MISSILE
}

public enum SkillEffectType
{
    HIT,
    DAMAGE_OT,
    MOVE_SPEED_OT,
    ATTACK_SPEED_OT,
    ATTACK_DAMAGE_OT,
    HP_CHANGE_OT,
    RESIZE_OT,
    HEAL,
    HEAL_OT,
    DAMAGE_RECEIVED_MOD_OT,
    COLOR_TINT_OT,
    MOVE_OT,
    DEPLOY_COOLDOWNREDUCTION_OT,
    ENERGY_PRODUCTION_INCREASE_OT,
    KNOCK_BACK,
    EMPTY,
    UNABLE_TO_ATTACK_OT,
    FREEZE_OT
}

/// <summary>
/// NONE is zero, so it is the default trigger.
/// </summary>
public enum SkillTriggerType
{
    NONE,
    MANUAL,
    ON_ATTACK,
    ON_HIT,
    ON_BEING_HIT,
    ON_KNOCKED_BACK,
    ON_TIME_SPAN,
    ON_STAT_CHANGE,
    ON_LINE_POSITION_CHANGE
}

public enum SkillScopeDirection
{
    GLOBAL,
    BACK,
    CENTER,
    FRONT,
    CASTERS_TARGET,
}

public enum SkillScopeTargetType
{
    CHARACTER,
    TOWER,
    ALL
}

/// <summary>
/// DEFAULT is zero, so an unset team scope reads as DEFAULT.
/// </summary>
public enum SkillEffectScopeTeam
{
    DEFAULT,
    SELF_TEAM,
    OPPOSITE_TEAM,
    ALL
}
#endregion
