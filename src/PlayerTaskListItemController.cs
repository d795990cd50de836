/*
 * Fills one list row for a task: localised title and description, reward icons padded to a fixed
 * number of slots, a clamped progress label and bar, and the action button that fits the task's
 * state. The stored task, category and callbacks are used later by the claim and go button
 * handlers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class PlayerTaskListItemController : MonoBehaviour
{
	public Text titleLabel;
	public Text descriptionLabel;
	public Text[] amountLabels;
	public Slider progressBar;
	public Color progressBarColor;
	public Color completeBarColor;
	public GameObject claimButton;
	public GameObject goButton;
	public GameObject defaultButton;
	public GameObject offContainer;
	public GameObject rewardsContainer;
	public int rewardSlots;

	[Range(0f, 1f)]
	public float offAlpha = 0.2f;

	private PlayerTaskDM taskDM;
	private PlayerTaskCategory category;

	private Action<PlayerTaskDM> claimCb;
	private Action<PlayerTaskDM> redirectCb;


	public void Init(PlayerTaskDM _taskDM, PlayerTaskCategory _category, PlayerTasks taskInfo, Action<PlayerTaskDM> _claimCb, Action<PlayerTaskDM> _redirectCb)
	{
		taskDM = _taskDM;
		category = _category;
		claimCb = _claimCb;
		redirectCb = _redirectCb;

		titleLabel.text = Singleton<AppLocalization>.instance.Get(taskDM.taskTitle);
		descriptionLabel.text = string.Format(Singleton<AppLocalization>.instance.Get(taskDM.taskDescription), taskDM.eventAmount);
		bool claimed = taskDM.IsClaimed(taskInfo);
		bool complete = taskDM.IsComplete(taskInfo);

		// Rewards fill the first slots and empty prefabs pad the rest, e.g. 2 rewards and 4 slots
		// give 2 icons and 2 blanks; rewards beyond rewardSlots are not shown. Each coroutine
		// creates its item before its first yield, so reward icons come before the blanks in the
		// container.
		int rewardCount = Mathf.Min(taskDM.taskRewards.Length, rewardSlots);
		int i = 0;
		for (; i < rewardCount; ++i)
		{
			StartCoroutine(InitReward(taskDM.taskRewards[i], claimed));
		}
		for (; i < rewardSlots; ++i)
		{
			Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefabEmpty(rewardsContainer);
		}

		// Clamped so overshoot reads as done, e.g. a progress of 7 against 5 shows "5/5" and a
		// full bar.
		int progressAmount = Mathf.Min(taskDM.GetProgressAmount(taskInfo), taskDM.eventAmount);
		foreach (var l in amountLabels)
		{
			l.text = string.Format("{0}/{1}", progressAmount, taskDM.eventAmount);
		}

		// A claimed task shows no button; otherwise claim shows when complete, and an incomplete
		// task shows go, or the default button for tasks that count other claimed tasks.
		offContainer.SetActive(claimed);
		claimButton.SetActive(!claimed && complete);
		goButton.SetActive(!claimed && !complete && taskDM.playerTaskEvent != PlayerTaskEvent.PLAYER_TASKS);
		defaultButton.SetActive(!claimed && !complete && taskDM.playerTaskEvent == PlayerTaskEvent.PLAYER_TASKS);

		progressBar.gameObject.SetActive(!claimed);
		progressBar.maxValue = taskDM.eventAmount;
		progressBar.value = progressAmount;
		var fill = progressBar.fillRect.GetComponent<Image>();
		fill.color = complete ? completeBarColor : progressBarColor;
	}


	private IEnumerator InitReward(TaskRewardDM reward, bool off)
	{
		var item = Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab(rewardsContainer);
		yield return StartCoroutine(item.Init(reward.lootId, reward.lootAmount.ToString(), true));
		item.tooltipSfx = "SND2302";

		if (off)
		{
			item.SetCaptured(true, offAlpha);
		}
	}


	public void OnClaimButton()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2304");
		Reporting.PlayerTaskClaim(taskDM, category);
		// The claim callback runs only once the session call answers, not when the button is
		// pressed.
		Singleton<SessionManager>.instance.ClaimPlayerTask(taskDM.taskId, resp =>
		{
			if (claimCb != null)
				claimCb(taskDM);
		});
	}


	public void OnGoButton()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2303");

		if (redirectCb != null)
			redirectCb(taskDM);
	}
}
