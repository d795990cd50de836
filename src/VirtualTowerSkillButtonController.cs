/*
 * Drives a tower skill button from the enemy tower's skill rather than from the local player's.
 * Start waits for the minigame to reach LEVEL_READY before taking that skill, Update mirrors its
 * trigger fill while the level is STARTED, and a tap executes it once the fill is full.
 */
using UnityEngine;
using System.Collections;

public class VirtualTowerSkillButtonController : TowerSkillButtonController
{
	public override float fillAmount
	{
		get
		{
			return _fillAmount;
		}
		set
		{
			// Clamped to the range 0 to 1, so a fill of 1.3 is stored as 1.
			_fillAmount = Mathf.Clamp01(value);
		}
	}

	protected override IEnumerator Start() {
		// Waits until the minigame boot reaches LEVEL_READY, because the enemy player and
		// its tower are read right after.
		while(DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.LEVEL_READY) {
			yield return null;
		}

		this.towerSkill = DisposableSingleton<LevelManager>.instance.enemyPlayer.tower.towerSkill;
	}

	protected override void Update () {
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED) {
			return;
		}

		this.fillAmount = this.towerSkill.trigger.fillAmount;
	}

	public override void TriggerEnemyTowerSkill() {
		DisposableSingleton<LevelManager>.instance.enemyTower.towerSkill.Execute();
	}

	public override void TriggerTowerSkill() {
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED) {
			return;
		}

		// Taps made with more than one finger on the screen are ignored.
		if(Input.touchCount > 1) {
			return;
		}

		if(this.fillAmount >= 1f) {
			DisposableSingleton<MinigameManager>.instance.minigameReportGatherer.countOppFire++;
			this.towerSkill.Execute();
		}
	}
}
