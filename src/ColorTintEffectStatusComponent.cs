/*
 * Tints a character's assets while any status of this id is on it. The tint comes from the hex
 * colorValue parameter. The first status registers it with the character's asset controller and
 * keeps the returned index, later statuses copy that index, and the last removal releases it.
 */
using System.Linq;
using UnityEngine;

public class ColorTintEffectStatusComponent : BaseEffectStatusComponent
{
	NumericParamDM tintDelay;
	TextParamDM colorValue;
	Color colorTint;
	ulong colorIndex;
	EntityAssetController assetsController;

	public override void Init()
	{
		colorValue = status.datamodel.GetParam("colorValue", "#0000ff");
		colorTint = colorValue.textParamVal.GetColorFromHexValue();
		assetsController = characterEntity.assetsContainer.GetComponent<EntityAssetController>();
	}

	public override void Execute()
	{
		if (assetsController == null)
		{
			return;
		}

		var effectsOfSameType = GetStatusesOfSameType(status.datamodel.id);
		if (effectsOfSameType.Count == 0)
		{
			SetNewColor();
		}
		else
		{
			// Reuses the first sibling's index so that all statuses of this id share one
			// registered color.
			colorIndex = effectsOfSameType.Where(w => (w as ColorTintEffectStatusComponent) is ColorTintEffectStatusComponent).Select(s => (s as ColorTintEffectStatusComponent).colorIndex).FirstOrDefault();
		}

		base.Execute();
	}

	void SetNewColor()
	{
		colorIndex = assetsController.SetNewColor(colorTint);
	}

	protected override void OnNoStatusEffect()
	{
		if (characterEntity == null)
		{
			return;
		}

		assetsController.RemoveColor(colorIndex);
		base.OnNoStatusEffect();
	}
}
