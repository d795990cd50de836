/// <summary>
/// Feeds an attack-damage factor into a character for as long as the status lives. Init scales the
/// atkFactor parameter (default 0.8) by effectiveness. Execute registers this component in the
/// target's appliedStatuses before the character recomputes, and OnDestroy unregisters it and
/// recomputes again.
/// </summary>
public class AttackDamageEffectStatusComponent : BaseEffectStatusComponent
{
	private NumericParamDM attackFactor;
	public float effectAmount;

	public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
	{
		return datamodel.GetParam("atkFactor", 0.8f);
	}

	public override void Init()
	{
		attackFactor = GetBaseAmountFactor(status.datamodel);
		effectAmount = attackFactor.paramVal * effectiveness;
	}

	public override void Execute()
	{
		characterEntity.appliedStatuses.Add(this);
		characterEntity.RecalculateAtkDamageFactor();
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

			characterEntity.RecalculateAtkDamageFactor();
		}
		base.OnDestroy();
	}
}
