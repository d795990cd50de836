/*
 * Applies a total amount spread over ticks for the status duration. Init computes the total from
 * the base stat, a factor parameter and effectiveness. Execute starts the coroutine, which splits
 * the total into equal ticks timed with mini-game time. Subclasses swap the factor and the
 * per-tick action.
 */
using System.Collections;
using UnityEngine;

public class DotEffectStatusComponent : BaseEffectStatusComponent
{
	NumericParamDM ticks;
	NumericParamDM duration;
	float effectAmount;

	protected virtual NumericParamDM baseAmountFactor
	{
		get
		{
			return status.datamodel.GetParam("damageFactor", 1f);
		}
	}

	protected virtual void DoEffectOnTarget(float value, Entity target)
	{
		// Each tick's value is rounded up, so 4.2 deals 5.
		target.ReceiveDamage(value.CeilToInt());
	}

	public override void Init()
	{
		ticks = status.datamodel.GetParam("ticks", 10);
		duration = status.datamodel.GetParam("duration", 1);
		effectAmount = baseStatModifier * baseAmountFactor.paramVal * effectiveness;
	}

	public override void Execute()
	{
		StartCoroutine(ApplyEffectOverTime(effectAmount, status.targetEntity));
		base.Execute();
	}

	IEnumerator ApplyEffectOverTime(float value, Entity target)
	{
		if (this == null || status == null || status.datamodel == null)
		{
			Log.Warning("ApplyDamageOverTime null reference (1)");
			yield break;
		}

		var endEffectTime = duration.paramVal + Singleton<MiniGameRealTime>.instance.time;
		// With ticks 10 and duration 1, a total of 50 becomes 5 every 0.1 time units.
		var tickDuration = duration.paramVal / ticks.paramVal;
		var valuePerTick = value / ticks.paramVal;

		yield return new WaitForEndOfFrame();
		while (duration.paramVal < 0 || Singleton<MiniGameRealTime>.instance.time <= endEffectTime)
		{
			if (this == null || status == null)
			{
				Log.Warning("ApplyDamageOverTime null reference (2)");
				yield break;
			}

			DoEffectOnTarget(valuePerTick, target);
			yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(tickDuration));
		}
	}
}
