/*
 * Applies an energy production change to the caster's team for the status lifetime. Execute passes
 * the energyProductionIncrease parameter (default 0.5) and keeps the returned index, which
 * OnDestroy hands back to deactivate exactly that change.
 */
using UnityEngine;

public class EnergyProductionRatioChangeEffectStatusComponent : BaseEffectStatusComponent
{
	NumericParamDM energyProductionIncrease;
	private ulong index;

	public override void Init()
	{
		energyProductionIncrease = status.datamodel.GetParam("energyProductionIncrease", 0.5f);
	}

	public override void Execute()
	{
		base.Execute();

		index = DisposableSingleton<MinigameManager>.instance.ApplyEnergyProductionIncrease(status.casterTeam, energyProductionIncrease.paramVal);
	}

	protected override void OnDestroy()
	{
		DisposableSingleton<MinigameManager>.instance.DeactivateEnergyProductionIncrease(status.casterTeam, index);

		base.OnDestroy();
	}
}
