/*
 * Fires the owning skill once a stat of its interacter entity falls to a fraction of the value it
 * had at Init. Init parses which stat to watch, records its starting value and subscribes to that
 * stat's change events; every event re-checks the threshold. Dropping below the threshold arms a
 * lock and starts a coroutine that waits until the trigger may fire. Rising back above it releases
 * the lock. OnDestroy removes the same subscriptions.
 */
using System.Collections;

public class OnStatChangeTriggerSkillComponent : BaseTriggerSkillComponent
{
	public enum StatType
	{
		none = 0,
		hp,
		atk,
		pow,
		atkspeed,
		movespeed,
	}

	private float thresholdPercent;
	private float thresholdValue;
	private float initialStatValue;
	private bool triggerLock = false;
	private StatType statType;

	/// <summary>
	/// Reads the watched stat live from the interacter, or 0 when there is no interacter.
	/// </summary>
	private float currentStatValue
	{
		get
		{
			Entity interacter = skill.interacterEntity;
			if (interacter == null)
			{
				return 0;
			}

			switch (statType)
			{
				case StatType.atk:
					return interacter.attack;
				case StatType.pow:
					return interacter.power;
				case StatType.hp:
					return interacter.currentHp;
				case StatType.atkspeed:
					// For atkspeed this is the cooldown time, so the threshold is met when the
					// cooldown shrinks.
					return interacter.attackCooldownTime;
				case StatType.movespeed:
					return interacter.movementSpeed;
				default:
					return 0;
			}
		}
	}

	public override void Init()
	{
		base.Init();

		if (skill.interacterEntity == null)
		{
			Log.Error("Unable to use this kind of trigger in a non interacter entity");
			return;
		}

		var statTypeDM = datamodel.GetParam("statType", "none");
		// The enum must parse and must not be none; otherwise no events are hooked.
		if (!ParseUtility.TryParseEnum(statTypeDM.textParamVal, ref statType) || statType == StatType.none)
		{
			Log.Error("Missing or invalid statType for OnStatChange Trigger. Found: {0}", statTypeDM.textParamVal);
			return;
		}

		// The baseline is taken once, so later thresholds are relative to the stat at Init.
		initialStatValue = currentStatValue;
		thresholdPercent = datamodel.GetParam("threshold", 0.5f).paramVal;

		switch (statType)
		{
			case StatType.atk:
				skill.interacterEntity.OnAtkFactorChange += CheckIfValidThreshold;
				break;
			case StatType.pow:
				skill.interacterEntity.OnPowerFactorChange += CheckIfValidThreshold;
				break;
			case StatType.atkspeed:
				skill.interacterEntity.OnCoolDownTimeFactorChange += CheckIfValidThreshold;
				break;
			case StatType.movespeed:
				skill.interacterEntity.OnMovementSpeedFactorChange += CheckIfValidThreshold;
				break;
			case StatType.hp:
				// HP has no factor-change event here, so both hits and heals feed the check.
				skill.interacterEntity.OnBeingHitEvent += OnHpChangeHandler;
				skill.interacterEntity.OnBeingHealedEvent += OnHpChangeHandler;
				break;
		}
	}

	private bool isValidThreshold
	{
		get
		{
			// With initial HP 200 and threshold 0.5, the condition holds once HP is 100 or less.
			this.thresholdValue = this.thresholdPercent * this.initialStatValue;
			return this.currentStatValue <= this.thresholdValue;
		}
	}

	private void OnHpChangeHandler(int amount)
	{
		CheckIfValidThreshold();
	}

	private void CheckIfValidThreshold()
	{
		// The lock blocks repeat triggers while the stat stays below the threshold. It clears only
		// when the stat rises back above, at which point a status-zone behaviour is switched off.
		if (triggerLock == false && isValidThreshold)
		{
			triggerLock = true;
			StopCoroutine(WaitAndTrigger());
			StartCoroutine(WaitAndTrigger());
		}
		else if (!isValidThreshold && triggerLock == true)
		{
			triggerLock = false;
			if (this.skill.behaviour is StatusZoneBehaviourSkillComponent)
			{
				(this.skill.behaviour as StatusZoneBehaviourSkillComponent).DisableBehaviour();
			}
		}
	}

	IEnumerator WaitAndTrigger()
	{
		// Waits until the base class allows triggering, then re-checks, because the stat may have
		// recovered in the meantime.
		while (!canTrigger || !isInValidState)
		{
			yield return null;
		}

		if (!isValidThreshold)
		{
			triggerLock = false;
			yield break;
		}

		// A failed execution releases the lock so the next stat change can try again.
		if (!ExecuteSkill())
		{
			triggerLock = false;
		}
	}

	void OnDestroy()
	{
		// Must mirror the subscriptions made in Init for the same statType.
		if (skill != null && skill.interacterEntity != null)
		{
			switch (statType)
			{
				case StatType.atk:
					skill.interacterEntity.OnAtkFactorChange -= CheckIfValidThreshold;
					break;
				case StatType.pow:
					skill.interacterEntity.OnPowerFactorChange -= CheckIfValidThreshold;
					break;
				case StatType.atkspeed:
					skill.interacterEntity.OnCoolDownTimeFactorChange -= CheckIfValidThreshold;
					break;
				case StatType.movespeed:
					skill.interacterEntity.OnMovementSpeedFactorChange -= CheckIfValidThreshold;
					break;
				case StatType.hp:
					skill.interacterEntity.OnBeingHitEvent -= OnHpChangeHandler;
					skill.interacterEntity.OnBeingHealedEvent -= OnHpChangeHandler;
					break;
			}
		}
	}
}
