/// <summary>
/// Feeds a damage-received factor into a character for the life of the status. The factor is the
/// damageReceivedFactor parameter (default 0.8) times effectiveness. It is registered in
/// appliedStatuses on Execute and removed on OnDestroy, with the character recomputing after each
/// change.
/// </summary>
public class DamageReceivedEffectStatusComponent : BaseEffectStatusComponent
{
	public float damageReceivedFactor;

	public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
	{
		return datamodel.GetParam("damageReceivedFactor", 0.8f);
	}

	public override void Init()
	{
		damageReceivedFactor = GetBaseAmountFactor(status.datamodel).paramVal * effectiveness;
	}

	public override void Execute()
	{
		characterEntity.appliedStatuses.Add(this);
		characterEntity.RecalculateDamageReceivedFactor();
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

			characterEntity.RecalculateDamageReceivedFactor();
		}
		base.OnDestroy();
	}
}
