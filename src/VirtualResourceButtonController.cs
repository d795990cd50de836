/*
 * Tracks the opponent's energy meter without drawing anything. It reuses the base class's refill,
 * cap and loot logic but skips the UI, sounds, tutorial and analytics. Start loads the enemy
 * tower's initial cap and reports it as the opponent's energy. Upgrades check this meter's own
 * energy, and the wait coroutines take about as long as the player's animations. The upgrading and
 * setted flags keep the same roles as in the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VirtualResourceButtonController : ResourceButtonController {
	public override ResourceCapDM resourceCapDM{
		get { 
			return _resourceCapDM;
		}
		set {
			// Only stores the value. The cost text, the reported energy and the analytics are not
			// touched.
			_resourceCapDM = value;
		}
	}

	public override float currentResourceAmount {
		get { 
			return _currentResourceAmount; 
		}

		set {
			if (value >= resourceCapDM.cap) 
			{
				// Energy is clamped at the cap without any effects.
				_currentResourceAmount = resourceCapDM.cap;
			} 
			else 
			{
				if (_currentResourceAmount > value) //Resourse spent
				{
					float segmentsSpent = (float)System.Math.Floor (_currentResourceAmount - value);
					currentResourcesUnits -= segmentsSpent;
					_currentResourceAmount = value;
					// The spent units are still tracked, but the flash is just a 0.35 s wait.
					StartCoroutine ( FlashSpentEnergy(segmentsSpent, value) );
				} 
				else 
				{
					if (_currentResourceAmount - currentResourcesUnits > 1) //Resource gained, only update back end variable when resource is fully charged, but reverse animation
					{
						currentResourcesUnits = (float)System.Math.Floor(_currentResourceAmount);
					}

					_currentResourceAmount = value;
				}
			}
		}
	}

	public override void InitResourceAmount() {
		_currentResourceAmount = 0;
		currentResourcesUnits = 0;
	}

	public override IEnumerator FlashSpentEnergy(float segmentsSpent, float value)
	{
		yield return new WaitForSeconds(.35f);
	}

	public override IEnumerator Start() 
	{
		while (DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.DONE) 
		{
			yield return null;
		}

		// No divider sprites are looked up, so this cap is not tied to the 2–10 keys of the base
		// class maps.
		resourceCapDM = DisposableSingleton<LevelManager>.instance.enemyTower.towerDefinition.initialResourceCap;
		DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countOppEnergy = resourceCapDM.cap;
		InitResourceAmount ();

		upgrading = false;

		currentEnergyProductionIncrease = 0f;
		setted = true;
	}

	public override void UpgradeResourceCap() {
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED){
			return;
		}

		// The cost is read from the current cap before the delayed switch in FlashDividerOverlay.
		int cost = resourceCapDM.costForNextLevel;
		string nextResourceCapId = resourceCapDM.next_resourceCapId;

		// The affordability check runs against this meter's own energy.
		if (currentResourceAmount < cost) {
			return;
		}

		if (nextResourceCapId != null) {
			upgrading = true;
			InitResourceAmount ();
			StartCoroutine(FlashDividerOverlay ());
			// Runs before FlashDividerOverlay swaps caps 0.4 s later, so it records the cap in
			// place at the moment of the call.
			DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countOppEnergy = resourceCapDM.cap;
		}
	}

	public override IEnumerator FlashDividerOverlay ()
	{
		// 0.4 s matches the base class's four 0.1 s blinks before the cap switch.
		yield return new WaitForSeconds (0.4f);
		resourceCapDM = ClientDataModel.current.resourceCapDM[resourceCapDM.next_resourceCapId];

		// cap steps of 0.5 / cap seconds each, about 0.5 s in total, which matches the base
		// class's segment sweep.
		for (int i = 0; i < resourceCapDM.cap; ++i) {
			yield return new WaitForSeconds(.5f / resourceCapDM.cap);
		}
		// Clearing upgrading lets Update resume the refill.
		upgrading = false;
	}

	public override void Update() {
		if (!setted || DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED ) {
			return;
		}

		if (!upgrading) {
			// Uses the same refill formula as the base class but skips its icon, fill and text
			// redraws.
			currentResourceAmount += Singleton<MiniGameRealTime>.instance.deltaTime / (resourceCapDM.resourceRefillRatio * (1f - currentEnergyProductionIncrease));
		}

	}

	public override Transform PrepareNextEnergyLootDestination() {
		StartCoroutine (NewEnergyLootEarned ());
		return transform;
	}

	/// <summary>
	/// Adds the looted unit after 0.4 s, through the setter so the cap clamp applies, without
	/// showing particles.
	/// </summary>
	protected override IEnumerator NewEnergyLootEarned() {
		yield return StartCoroutine (Singleton<MiniGameRealTime>.instance.Wait (0.4f));
		currentResourceAmount ++;
	}
}
