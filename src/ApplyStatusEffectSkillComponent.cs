/*
 * Applies a configured list of statuses to skill targets and records each one it creates so it can
 * remove it later. ExecuteOnTarget checks each SkillEffectDM with CanApplyStatus and rolls its
 * success rate. It then starts a coroutine that waits the effect's delay before asking
 * StatusFactory to add the status. Every status returned is recorded per target in
 * appliedStatuses, and RemoveAllStatusesForEntity and RemoveAllAppliedStatuses walk that record to
 * take the statuses off. ExecuteOnTarget here does not call the base method, so this effect spawns
 * no target VFX.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using static Extensions;

public class ApplyStatusEffectSkillComponent : BaseEffectSkillComponent
{
    #region Public
    /// <summary>
    /// Status definitions are handled in list order, and each is checked and rolled on its own, so
    /// one target can receive any subset of them.
    /// </summary>
    public List<SkillEffectDM> statuses = new List<SkillEffectDM>();
    #endregion

    #region Protected
    /// <summary>
    /// Holds the statuses this component created, keyed by target. An entry is added only once a
    /// delay has finished and StatusFactory has returned a non-null status.
    /// </summary>
    Dictionary<Entity, List<Status>> appliedStatuses = new Dictionary<Entity, List<Status>>();
    #endregion

    #region Interface
    public override void ExecuteOnTarget(Entity target, float effectiveness)
    {
        for (int index = 0, total = statuses.Count; index < total; index++)
        {
            var currentStatus = statuses[index];

            // A status that fails the target checks is skipped before its success roll is made.
            if (!CanApplyStatus(currentStatus, skill.casterTeam, target))
            {
                continue;
            }

            if (!currentStatus.successRate.GetRandomChance())
            {
                continue;
            }

            // The caster and team are read now and passed into the coroutine, while skill.power is
            // only read once the delay ends.
            StartCoroutine(AddStatusWithDelay(target, currentStatus, skill.interacterEntity, skill.casterTeam, effectiveness));
        }
    }

    private IEnumerator AddStatusWithDelay(Entity target, SkillEffectDM effectDM, Entity caster, Team casterTeam, float effectiveness)
    {
        yield return StartCoroutine(MiniGameRealTime.instance.Wait(effectDM.delay));

        //if the target was destroyed during the delay we shouldn't try to add that status
        if (target != null)
        {
            // A null result is not recorded.
            var newStatus = StatusFactory.instance.AddStatus(target, effectDM.id, caster, casterTeam, effectiveness, skill.power);

            if (newStatus != null)
            {
                if (!appliedStatuses.ContainsKey(target))
                {
                    appliedStatuses[target] = new List<Status>();
                }

                appliedStatuses[target].Add(newStatus);
            }
        }
    }

    public void RemoveAllAppliedStatuses()
    {
        foreach (var targetStatusPair in appliedStatuses)
        {
            RemoveAllStatusesForEntity(targetStatusPair.Key);
        }

        appliedStatuses.Clear();
    }

    public void RemoveAllStatusesForEntity(Entity entity)
    {
        // Dying or dead entities are skipped, and their recorded list stays in the dictionary
        // until RemoveAllAppliedStatuses clears it.
        if (entity == null || entity.status == Entity.EntityStatus.DYING || entity.status == Entity.EntityStatus.DEAD)
        {
            return;
        }

        if (!appliedStatuses.ContainsKey(entity))
        {
            return;
        }

        var appliedList = appliedStatuses[entity];

        for (int index = 0, total = appliedList.Count; index < total; index++)
        {
            StatusFactory.instance.RemoveStatus(entity, appliedList[index]);
        }

        // The key stays in place with an empty list, so a later application for the same entity
        // reuses that list.
        appliedStatuses[entity].Clear();
    }
    #endregion

    #region Private
    /// <summary>
    /// Rejects null targets, Area entities and dead targets first, then character-only effects on
    /// anything that is not a CharacterEntity, then checks team scope for each effect type. Any
    /// effect type not listed in the switch logs an error and returns false.
    /// </summary>
    private bool CanApplyStatus(SkillEffectDM effectDM, Team casterTeam, Entity target)
    {
        if (target == null || target.type == Entity.Type.Area || target.status == Entity.EntityStatus.DEAD)
        {
            return false;
        }

        var characterOnly = effectDM.skillEffectType == SkillEffectType.MOVE_SPEED_OT || effectDM.skillEffectType == SkillEffectType.COLOR_TINT_OT || effectDM.skillEffectType == SkillEffectType.MOVE_OT || effectDM.skillEffectType == SkillEffectType.MOVE_SPEED_OT || effectDM.skillEffectType == SkillEffectType.RESIZE_OT;

        if (target as CharacterEntity == null && characterOnly)
        {
            Log.Debug("The skill's effect is character only...not applying to this target");

            return false;
        }

        switch (effectDM.skillEffectType)
        {
            case SkillEffectType.DAMAGE_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.OPPOSITE_TEAM);
            case SkillEffectType.HEAL_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.SELF_TEAM);
            case SkillEffectType.ATTACK_DAMAGE_OT:
                // These effects pass their parameter value as an amount. Above 1 defaults to the
                // caster's team, below 1 defaults to the opposite team, and exactly 1 is never
                // applied.
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    AttackDamageEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal);
            case SkillEffectType.ATTACK_SPEED_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    AttackSpeedEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal);
            case SkillEffectType.DAMAGE_RECEIVED_MOD_OT:
                // higherIsBetter is false here, so an amount of 1.2 (more damage taken) defaults
                // to the opposite team and 0.8 defaults to the caster's team.
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    DamageReceivedEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal, false);
            case SkillEffectType.HP_CHANGE_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    HpChangeEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal);
            case SkillEffectType.MOVE_SPEED_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    MovementSpeedEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal);
            case SkillEffectType.RESIZE_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team,
                    ResizeEffectStatusComponent.GetBaseAmountFactor(effectDM).paramVal);
            case SkillEffectType.COLOR_TINT_OT:
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.ALL);
            // Movement effects never apply to towers, whatever their scope.
            case SkillEffectType.MOVE_OT:
            {
                if (target.type == Entity.Type.Tower)
                {
                    return false;
                }

                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.ALL);
            }
            // These two effects never apply to characters.
            case SkillEffectType.DEPLOY_COOLDOWNREDUCTION_OT:
            case SkillEffectType.ENERGY_PRODUCTION_INCREASE_OT:
            {
                if (target.type == Entity.Type.Character)
                {
                    return false;
                }
                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.ALL);
            }
            // Never applies to towers, and defaults to the opposite team.
            case SkillEffectType.UNABLE_TO_ATTACK_OT:
            {
                if (target.type == Entity.Type.Tower)
                {
                    return false;
                }

                return CanApplyEffectToTarget(effectDM.skillEffectScopeTeam, casterTeam, target.team, SkillEffectScopeTeam.OPPOSITE_TEAM);
            }
        }

        Log.Error("Not handled skill effect type: {0}. unable to apply status [{1}]", effectDM.skillEffectType, effectDM.id);

        return false;
    }
    #endregion
}
