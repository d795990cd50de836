/*
 * Pushes a character sideways each frame for the status duration. Init derives a speed from the
 * moveSpeed parameter. Execute starts a coroutine that moves the target's local x against its
 * movement direction using mini-game time. The coroutine ends at the duration, runs without end
 * when the duration is negative, and stops early if the target disappears.
 */
using System.Collections;
using UnityEngine;

public class BaseWindEffectStatusComponent : BaseEffectStatusComponent
{
	float moveSpeed;
	float duration;

	public static NumericParamDM GetBaseAmountFactor(SkillEffectDM datamodel)
	{
		return datamodel.GetParam("moveSpeed", 100);
	}

	public override void Init()
	{
		duration = status.datamodel.GetParam("duration", -1).paramVal;
		moveSpeed = GetBaseAmountFactor(status.datamodel).paramVal * baseStatModifier * effectiveness;
	}

	/// <summary>
	/// With an applier the speed is left unscaled; only a status without an applier scales it by
	/// basePower.
	/// </summary>
	protected override float baseStatModifier
	{
		get
		{
			if (status.applier != null) { return 1; }
			else { return status.basePower; }
		}
	}

	public override void Execute()
	{
		base.Execute();

		StartCoroutine(MoveCoroutine());
	}

	IEnumerator MoveCoroutine()
	{
	var character = status.targetEntity as CharacterEntity;
	if (character == null)
	{
		yield break;
	}

	var targetTransform = character.transform;
	float currentTime = 0;

	// The push runs opposite the target's movement, and x is clamped so it stops at 0. A target
	// moving left at x -5, with speed 100 and deltaTime 0.02, goes to -3 and never past 0.
	float directionFactor = character.movementDirection.x < 0 ? 1 : -1;
	float minX = character.movementDirection.x < 0 ? float.MinValue : 0;
	float maxX = character.movementDirection.x < 0 ? 0 : float.MaxValue;
	while (duration < 0 || currentTime < duration)
	{
		if (targetTransform == null)
		{
			yield break;
		}

		var pos = targetTransform.localPosition;
		pos.x = Mathf.Clamp(pos.x + moveSpeed * directionFactor * Singleton<MiniGameRealTime>.instance.deltaTime, minX, maxX);
		targetTransform.localPosition = pos;

			currentTime += Singleton<MiniGameRealTime>.instance.deltaTime;
			yield return null;
		}
	}
}
