/*
 * Fires the CPU tower skill whenever it is fully charged and the IA mood is STRUGGLER or DEFENDER.
 * Init waits for the level to start and stores the player, and Update does nothing until then.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Entity_Logic;



public class IATower : DisposableSingleton<IATower>
{

	Player cpuPlayer;
	bool initialized = false;

	public IEnumerator Init(Player player)
	{
		while (DisposableSingleton<LevelManager>.instance.status < LevelManager.LevelStatus.STARTED)
		{ yield return null; }

		cpuPlayer = player;

		initialized = true;
	}

    void Update()
    {
        if (!initialized) { return; }

        if (DisposableSingleton<IA>.instance.currentMood == IAMood.STRUGGLER || DisposableSingleton<IA>.instance.currentMood == IAMood.DEFENDER)
        {
            if (cpuPlayer.towerSkillController.fillAmount >= 1)
            {
                cpuPlayer.towerSkillController.TriggerTowerSkill();
            }
        }
    }

}
