/*
 * Contributes attack-delay and attack-animation-speed factors to a character for the life of the
 * status. Execute adds this component to the target's appliedStatuses before the character
 * recomputes its attack speed, and OnDestroy removes it and recomputes.
 */
using UnityEngine;

public class AttackSpeedEffectStatusComponent : BaseEffectStatusComponent
{
	public float attackDelayFactor;
	public float attackAnimSpeedFactor;

	public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
	{
		return datamodel.GetParam("attackDelayFactor", 1.5f);
	}

	public override void Init()
	{
		// Both factors scale with effectiveness: at 0.5, the default 1.5 becomes 0.75 and the
		// default 0.6 becomes 0.3.
		attackDelayFactor = GetBaseAmountFactor(status.datamodel).paramVal * effectiveness;
		attackAnimSpeedFactor = status.datamodel.GetParam("attackAnimSpeedFactor", 0.6f).paramVal * effectiveness;
	}

	public override void Execute()
	{
		characterEntity.appliedStatuses.Add(this);
		characterEntity.RecalculateAtkSpeedFactor();
		base.Execute();
	}

	protected override void OnDestroy()
	{
		if (characterEntity != null)
		{
			if (characterEntity.appliedStatuses.Contains(this))
			{
				characterEntity.appliedStatuses.Remove(this);
			}
			else
			{
				Log.Warning("could not remove status...");
			}

			characterEntity.RecalculateAtkSpeedFactor();
		}
		base.OnDestroy();
	}
}
