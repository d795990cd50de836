/*
 * Represents one applied status on a game object. Init stores the datamodel and adds the effect
 * component that matches its effect type. It hands that component this status and the base
 * effectiveness, then runs its Init and Execute. Start schedules the object's destruction after
 * the duration parameter in mini-game time, and destruction removes the status from the target's
 * status list.
 */
using System.Collections;
using UnityEngine;
using System;

public class Status : MonoBehaviour
{
	/// <summary>
	/// Must be set before Init, since effect components read the target and applier in their Init
	/// and Execute.
	/// </summary>
	[NonSerialized]
	public Entity targetEntity;
	[NonSerialized]
	public Entity applier;
	public Team casterTeam;
	public float baseEffectiveness;
	public float basePower;
	private float duration;

	public SkillEffectDM datamodel { get; private set; }
	public BaseEffectStatusComponent effect { get; private set; }

	public void Init(SkillEffectDM statusDM)
	{
		datamodel = statusDM;
		this.effect = AttachStatusEffectComponent();
		// An unhandled effect type leaves effect null, and the status then only times out.
		if (this.effect == null)
		{
			return;
		}
		this.effect.status = this;
		// Effectiveness must be copied before the effect's Init, which scales its amounts by it.
		this.effect.effectiveness = baseEffectiveness;
		this.effect.Init();
		this.effect.Execute();
	}

	void Start()
	{
		// A negative duration, including the -1 default, keeps the status until something else
		// destroys it.
		duration = datamodel.GetParam("duration", -1).paramVal;
		if (duration >= 0)
			StartCoroutine(SelfDestroyCoroutine(duration));
	}

	BaseEffectStatusComponent AttachStatusEffectComponent()
	{
		BaseEffectStatusComponent effectComponent = null;
		// Each effect type maps to exactly one component type, so a new type needs a case here.
		switch (datamodel.skillEffectType)
		{
			case SkillEffectType.DAMAGE_OT:
				effectComponent = gameObject.AddComponent<DotEffectStatusComponent>();
				break;
			case SkillEffectType.HEAL_OT:
				effectComponent = gameObject.AddComponent<HotEffectStatusComponent>();
				break;
			case SkillEffectType.ATTACK_DAMAGE_OT:
				effectComponent = gameObject.AddComponent<AttackDamageEffectStatusComponent>();
				break;
			case SkillEffectType.DAMAGE_RECEIVED_MOD_OT:
				effectComponent = gameObject.AddComponent<DamageReceivedEffectStatusComponent>();
				break;
			case SkillEffectType.ATTACK_SPEED_OT:
				effectComponent = gameObject.AddComponent<AttackSpeedEffectStatusComponent>();
				break;
			case SkillEffectType.MOVE_SPEED_OT:
				effectComponent = gameObject.AddComponent<MovementSpeedEffectStatusComponent>();
				break;
			case SkillEffectType.RESIZE_OT:
				effectComponent = gameObject.AddComponent<ResizeEffectStatusComponent>();
				break;
			case SkillEffectType.COLOR_TINT_OT:
				effectComponent = gameObject.AddComponent<ColorTintEffectStatusComponent>();
				break;
			case SkillEffectType.MOVE_OT:
				effectComponent = gameObject.AddComponent<BaseWindEffectStatusComponent>();
				break;
			case SkillEffectType.DEPLOY_COOLDOWNREDUCTION_OT:
				effectComponent = gameObject.AddComponent<UnitDeployCooldownRatioChangeEffectStatusComponent>();
				break;
			case SkillEffectType.ENERGY_PRODUCTION_INCREASE_OT:
				effectComponent = gameObject.AddComponent<EnergyProductionRatioChangeEffectStatusComponent>();
				break;
			case SkillEffectType.HP_CHANGE_OT:
				effectComponent = gameObject.AddComponent<HpChangeEffectStatusComponent>();
				break;
			case SkillEffectType.UNABLE_TO_ATTACK_OT:
				effectComponent = gameObject.AddComponent<UnableToAttackEffectStatusComponent>();
				break;
			default:
				Log.Error("Unable to attach status component for type: {0}. effect type not handled", datamodel.skillEffectType);
				break;
		}
		return effectComponent;
	}

	IEnumerator SelfDestroyCoroutine(float duration)
	{
		yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(duration));
		// Destroying the object also destroys its effect component, whose OnDestroy undoes its
		// changes.
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		// Keeps the target's statusList in step so that GetStatusesOfSameType stops counting this
		// status.
		targetEntity.statusList.Remove(this);
	}
}
