/// <summary>
/// Heals over time with the damage-over-time timing, reading healFactor and healing on each tick.
/// </summary>
public class HotEffectStatusComponent : DotEffectStatusComponent
{
	protected override NumericParamDM baseAmountFactor
	{
		get
		{
			return status.datamodel.GetParam("healFactor", 1f);
		}
	}

	protected override void DoEffectOnTarget(float value, Entity target)
	{
		target.ReceiveHeal(value.CeilToInt());
	}
}
