/*
 * Runs one activation of a skill on the field. Init reads the start delay and loop duration from
 * the behaviour data, and LoadAssets builds the optional start, hit and end global VFX.
 * TriggerBehaviour plays the caster's skill animation and applies every effect to each valid enemy
 * and hero element and to its splash neighbours. It then waits for the caster's animation to
 * finish and restores the caster. currentState gates activation: TriggerBehaviour only proceeds
 * from IDLE, holds ACTIVE while running, and returns to IDLE at the end. Each effect on each
 * target runs in its own coroutine, which waits out that effect's delay and rolls its success
 * rate.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BaseBehaviourSkillComponent : SkillComponent
{
    /// <summary>
    /// LOADING is the first member, so it is the default value, and a new component stays in
    /// LOADING until something sets IDLE.
    /// </summary>
    public enum State
    {
        LOADING,
        IDLE,
        ACTIVE
    }


    protected float startDelay { get; private set; }
    protected float loopDuration { get; private set; }
    /// <summary>
    /// A negative loopDuration means no loop, while zero still counts as looping: -1 gives false
    /// and 0 gives true.
    /// </summary>
    protected bool doesLoop { get { return loopDuration >= 0; } }

    public State currentState { get; protected set; }

    public GlobalVfx startVfx, hitVfx, endVfx;

    public override void Init()
    {
        startDelay = skill.datamodel.behaviourDM.startDelay;
        loopDuration = skill.datamodel.behaviourDM.loopDuration;
    }

    /// <summary>
    /// A VFX whose parameter is empty or whose id is unknown stays null, and TriggerGlobalVfx
    /// silently skips it later.
    /// </summary>
    public virtual IEnumerator LoadAssets()
    {
        startVfx = LoadGlobalVfx("startGlobalVfxId");
        hitVfx = LoadGlobalVfx("hitGlobalVfxId");
        endVfx = LoadGlobalVfx("endGlobalVfxId");

        yield break;
    }

    private GlobalVfx LoadGlobalVfx(string globalVfxKey)
    {
        TextParamDM globalVfxParam = skill.datamodel.behaviourDM.GetParam(globalVfxKey, null, false);
        // An empty id means no VFX is configured for this slot, so it returns null without
        // logging.
        if (string.IsNullOrEmpty(globalVfxParam.textParamVal)) return null;

        var globalVfxDM = ClientDataModel.current.globalVfxsDM.TryGetValue(globalVfxParam.textParamVal);

        if (globalVfxDM == null)
        {
            Log.Error(this, "GlobalVfxDM not found for globalVfxId: {0}", globalVfxParam.textParamVal);
            return null;
        }

        // The VFX lives on a new child of this component's object, on the same layer, and carries
        // the caster's team.
        var startVfxGo = new GameObject("startGlobalVfx");
        gameObject.transform.MakeChild(startVfxGo.transform, gameObject.layer);

        var globalVfx = startVfxGo.AddComponent<GlobalVfx>();
        globalVfx.Init(globalVfxDM);
        globalVfx.casterTeam = skill.casterTeam;

        return globalVfx;
    }

    protected void TriggerGlobalVfx(GlobalVfx globalVfx)
    {
        if (globalVfx != null)
        {
            globalVfx.Execute();
        }
    }

    protected IEnumerator TriggerSkillAnim()
    {
		// Skills triggered ON_HIT skip the animation, the cooldown reset and the start delay
		// entirely.
		if (skill.datamodel.triggerDM.skillTriggerType == SkillTriggerType.ON_HIT) yield break;
		
        if (skill.interacterEntity != null)
        {
            // A looping skill passes loopDuration as the animation length; otherwise -1 is passed.
            // Either way this waits for the entity's animation coroutine to finish.
            if (doesLoop) yield return StartCoroutine(skill.interacterEntity.TriggerSkillAnim(skill.datamodel.animationName, doesLoop, loopDuration));
            else yield return StartCoroutine(skill.interacterEntity.TriggerSkillAnim(skill.datamodel.animationName, doesLoop, -1f));
        }

        CharacterEntity castCharacter = skill.interacterEntity as CharacterEntity;
        if (castCharacter != null && skill.datamodel.behaviourDM.shouldResetAttackCooldown)
            castCharacter.ResetCooldownTimer();

        // The start delay is counted only after the animation coroutine returns, using
        // MiniGameRealTime rather than Unity's scaled time.
        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(startDelay));
    }

    /// <summary>
    /// Resets the attack cooldown again if configured, mirroring the reset done in
    /// TriggerSkillAnim, so a resetting skill clears the cooldown both at start and at end.
    /// </summary>
    protected virtual void RestoreCasterNormalState()
    {
        if (skill.interacterEntity != null)
            skill.interacterEntity.CancelSkillState();

        CharacterEntity castCharacter = skill.interacterEntity as CharacterEntity;
        if (castCharacter != null && skill.datamodel.behaviourDM.shouldResetAttackCooldown)
            castCharacter.ResetCooldownTimer();
    }

    public virtual IEnumerator TriggerBehaviour()
    {
        // A second call while LOADING or ACTIVE exits immediately, so overlapping activations
        // cannot run.
        if (currentState != State.IDLE) yield break;
        currentState = State.ACTIVE;

        CastSelfPrefabs();
        RunInitEffectList();

        yield return StartCoroutine(TriggerSkillAnim());

        // Candidates are all enemy elements followed by all hero elements; IsValidEntity later
        // filters them by status, type and team.
        List<Entity> skillTargets = DisposableSingleton<SpawnManager>.instance.GetEnemyElements;
        skillTargets.AddRange(DisposableSingleton<SpawnManager>.instance.GetHeroElements);

        for (int i = 0, max = skillTargets.Count; i < max; i++)
        {
            Entity targetEntity = skillTargets[i];
            if (IsValidEntity(targetEntity))
            {
                // For each valid target: location prefabs at its position, then splash effects on
                // neighbours, then the full-strength effects on the target itself.
                CastLocationPrefabs(targetEntity.transform.position);
                RunEffectsOnNearbyEntities(targetEntity, targetEntity.transform.position);
                RunEffectsOnTarget(targetEntity);
            }
        }

        // Waits one frame before polling isDoingSkillAnimation.
        yield return null;

        //wait for the skill animation to end
        while (skill.interacterEntity != null && skill.interacterEntity.isDoingSkillAnimation)
            yield return null;
		
        RestoreCasterNormalState();

        currentState = State.IDLE;
    }

    /// <summary>
    /// A splashRange of zero or less disables splash. Otherwise nearby entities and towers in
    /// range, minus the primary target, receive effects scaled by splashEffectivity; for example,
    /// range 3 and effectivity 0.5 apply half strength within 3 units. Each neighbour is still
    /// checked by IsValidEntity inside RunEffectsOnTarget.
    /// </summary>
    protected void RunEffectsOnNearbyEntities(Entity entity, Vector3 position)
    {
        if (skill.datamodel.scopeDM.splashRange > 0)
        {
            List<Entity> nearbyEntities = DisposableSingleton<SpawnManager>.instance.GetNearbyEntities(position, skill.datamodel.scopeDM.splashRange);
            nearbyEntities.AddRange(DisposableSingleton<SpawnManager>.instance.GetNearbyTowers(position, skill.datamodel.scopeDM.splashRange));

            for (int i = 0, max = nearbyEntities.Count; i < max; i++)
            {
                Entity nearbyEntity = nearbyEntities[i];
                if (entity == nearbyEntity) continue;
                
                RunEffectsOnTarget(nearbyEntity, skill.datamodel.scopeDM.splashEffectivity);
            }
        }
    }

    protected void CastSelfPrefabs()
    {
        foreach (var effect in skill.effectList)
        {
            effect.CreateSelfPrefab();
        }
    }

    protected void CastLocationPrefabs(Vector3 position)
    {
        foreach (var effect in skill.effectList)
        {
            effect.CreateLocationPrefab(position);
        }
    }

    protected void RunInitEffectList()
    {
        foreach (var effect in skill.effectList)
        {
            effect.PreExecute();
        }
    }

    /// <summary>
    /// Starts one delayed coroutine per effect, so effects on one target do not wait for each
    /// other.
    /// </summary>
    protected void RunEffectsOnTarget(Entity target, float effectiveness = 1)
    {
        if (!IsValidEntity(target)) return;

        foreach (var effect in skill.effectList)
        {
            StartCoroutine(RunEffectWithDelay(effect, target,effectiveness));
        }
    }

    public float GetEffectsMaxDelay
    {
        get
        {
            // Returns 0 when there are no effects or when none has a positive delay; delays of 0.2
            // and 0.5 give 0.5.
            var maxDelay = 0f;
            for (int i = 0, max = skill.effectList.Count; i < max; i++)
            {
                // The status component (ApplyStatusEffectSkillComponent) has no data model of its own.
                if (skill.effectList[i].effectDatamodel != null && skill.effectList[i].effectDatamodel.delay > maxDelay)
                {
                    maxDelay = skill.effectList[i].effectDatamodel.delay;
                }
            }

            return maxDelay;
        }
    }

    /// <summary>
    /// Dead, dying and team-less entities are never valid. CHARACTER scope means characters only and
    /// TOWER means towers only; other scopes allow any type.
    /// </summary>
    protected bool IsValidEntity(Entity target)
    {
        if (target == null || target.status == Entity.EntityStatus.DEAD ||
            target.status == Entity.EntityStatus.DYING) return false;

        var sDM = skill.datamodel.scopeDM;
        if (sDM.skillScopeTargetType == SkillScopeTargetType.CHARACTER && target.type != Entity.Type.Character)
            return false;

        if (sDM.skillScopeTargetType == SkillScopeTargetType.TOWER && target.type != Entity.Type.Tower) return false;

        if (target.team == Team.NONE) return false;

        // SELF_TEAM requires the caster's team and OPPOSITE_TEAM requires a different one; any
        // other scope team accepts both.
        if (sDM.skillEffectScopeTeam == SkillEffectScopeTeam.SELF_TEAM && skill.casterTeam != target.team)
            return false;
        if (sDM.skillEffectScopeTeam == SkillEffectScopeTeam.OPPOSITE_TEAM && skill.casterTeam == target.team)
            return false;

        return true;
    }

    IEnumerator RunEffectWithDelay(BaseEffectSkillComponent effect, Entity target, float effectiveness)
    {
        // This delay uses WaitForSeconds, which is scaled game time, unlike the MiniGameRealTime
        // waits elsewhere.
        if (effect.effectDatamodel != null && effect.effectDatamodel.delay > 0)
        {
            yield return new WaitForSeconds(effect.effectDatamodel.delay);
        }

        // The target is rechecked for null after the wait, but its DEAD or DYING status is not
        // rechecked.
        if (target == null) yield break;
		
        // Effects without a data model, such as the status component, skip the success roll and
        // always run.
        if (effect.effectDatamodel != null && !effect.effectDatamodel.successRate.GetRandomChance()) yield break;
		
        RunEffectPreProcess(effect);
        effect.ExecuteOnTarget(target, effectiveness);
    }

    /// <summary>
    /// Hook called right before each ExecuteOnTarget; empty by default.
    /// </summary>
    protected virtual void RunEffectPreProcess(BaseEffectSkillComponent effect) { }
}
