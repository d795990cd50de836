/*
 * Shows the rewards of a claimed task in a popup and runs the model's close action when it closes.
 * Reward slots beyond the task's rewards, and rewards whose loot id has no data, are hidden.
 */
using System.Collections;
using UnityEngine;


public class PlayerTaskResultsPopupController : PopupController
{
	public TreasureObjectResultController[] rewards;

	private PlayerTaskResultsModel model;



	private void Awake()
	{
		Init(true);
	}


	private IEnumerator Start()
	{
		Initialize();
		yield break;
	}


	private void Initialize()
	{
		// popUpModel must already hold a PlayerTaskResultsModel when Start runs.
		model = popUpModel as PlayerTaskResultsModel;

		var taskRewards = model.taskDM.taskRewards;
		int rewardCount = Mathf.Min(rewards.Length, taskRewards.Length);
		int i = 0;
		for (; i < rewardCount; ++i)
		{
			LootDM loot = LootUtility.GetLootDMData(taskRewards[i].lootId);
			if (loot == null)
			{
				rewards[i].gameObject.SetActive(false);
				continue;
			}

			LootItemData lootData = new LootItemData(loot, taskRewards[i].lootAmount, LootRarity.NORMAL);
			rewards[i].DisplayElement(lootData);
		}

		while (i < rewards.Length)
		{
			rewards[i++].gameObject.SetActive(false);
		}
	}

	
	public override void Close(bool fromBackButton = false)
	{
		// The model's close action runs before the base close.
		if (model.onCloseAction != null)
		{
			model.onCloseAction();
		}

		base.Close(fromBackButton);
	}
}
