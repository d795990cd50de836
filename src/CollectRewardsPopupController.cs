/*
 * Lists the player's reward notifications as collectable rows and claims the collected ones when
 * the popup closes. Start runs Populate, which builds one CollectRewardSlotController per
 * notification, waits on each SetData, sizes the scroll content and then plays the show animation.
 * Rows report collections through AddCollectedRewardIndex. CloseRoutine plays the hide animation,
 * sends those indices in one claim and restores the world map UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Multiverse.AssetInstantiatorHelper;
using Multiverse.CoreData;
using Multiverse.Profile;
using Multiverse.Parser;
using Multiverse.Network;
using Multiverse.Popup;
using Multiverse.Arena;
using Multiverse.Utility;
using Multiverse.Audio;

public class CollectRewardsPopupController : PopupController {

	[SerializeField] Animator containerAnimator;
	[SerializeField] AnimationClip showClip;
	[SerializeField] AnimationClip hideClip;
	public GameObject collectRewardSlot;
	public GameObject spinnerGameObject;
	public Transform rewardsNode;
	public Canvas rewardCanvas;
	public RectTransform contentRectTransform;

	List<int> collectedIds = new List<int>();
	List<CollectRewardSlotController> controllersItems = new List<CollectRewardSlotController>();
	
	/// <summary>
	/// Height of one row, read from the slot prefab's RectTransform and used for both row spacing
	/// and content size.
	/// </summary>
	private float areaPrefabHeight {
		get {
			return ((RectTransform) collectRewardSlot.transform).rect.height;
		}
	}

	void Awake() {
		Init(true);
		spinnerGameObject.SetActive(true);

		// Stays false until Populate's show animation has finished.
		this.entryAnimationDone = false;

	}

	IEnumerator Start() {
		yield return StartCoroutine(Populate());
	}

	public void Close() {
		Close(false);
	}

	public override void Close(bool fromBackButton = false) {
		
		AudioFactory.instance.PlaySfx("SND2128");
		StartCoroutine(CloseRoutine());
	}
	
	IEnumerator CloseRoutine() {
		// start hide animation
		containerAnimator.SetTrigger("Hide");
		// Waits for the hide clip so the popup is removed only after the animation has played out.
		yield return new WaitForSeconds (hideClip.length);
		
		
		// Sent even when nothing was collected, in which case the array is empty.
		SendCollectedIds();
		TopBarController.instance.HideBackButton(true);
		TopBarController.instance.ShowUserRankButton(false);
		WorldMapUIManager.instance.ShowBottomUIElements(true);
		MailboxManager.instance.mbController.CheckForTutorialNotifications();
		
		PopupManager.ClosePopup(this.popUpModel);
		yield break;
	}
	
	public IEnumerator Populate() {
		
		TopBarController.instance.HideUserRankButton();
		
		// With no notifications object, no rows are built but the popup still shows.
		if (UserProfileManager.instance.userProfile.notifications != null) {
			yield return StartCoroutine(PopulateSlots(UserProfileManager.instance.userProfile.notifications.rewardNotification));
		}
		
		
		spinnerGameObject.SetActive(false);
		
		containerAnimator.SetTrigger("Show");
		yield return new WaitForSeconds (showClip.length);
		this.entryAnimationDone = true;
	}

	//Popula as Slots de reward
	IEnumerator PopulateSlots(NotificationReward[] ars) {
		for (int i = 0; i < ars.Length; i++) {
			
			GameObject go = Instantiate(collectRewardSlot);
			go.transform.SetParent(rewardsNode.transform);
			go.name = "Slot_" + i;
			// Rows stack downward: with a 120-unit prefab, Slot_2 sits at y = -240.
			Vector3 lPos = new Vector3(0, (-i * areaPrefabHeight) - (areaPrefabHeight / 2f * 0), 0);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = lPos;
			
			CollectRewardSlotController slotController = go.GetComponent<CollectRewardSlotController>();
			
			yield return StartCoroutine(slotController.SetData(ars[i], this, i));
			
			controllersItems.Add(slotController);
		}
		// Content height matches the row count, e.g. 5 rows of 120 give 600.
		SetAreaContainerHeight(controllersItems.Count);
		
		yield return null;
	}
	
	
	//Adiciona não o codigo da reward mas o index dela
	public void AddCollectedRewardIndex(int rIndex) {
		// Indices are appended in collection order and are only sent by SendCollectedIds.
		collectedIds.Add(rIndex);
	}
	
	void SendCollectedIds() {
		Log.Debug("SendCollectedIds in progress");		
		
		SessionManager.instance.ClaimRewards (NotificationType.REWARD, collectedIds.ToArray(), HandleClaimRewards);
		
	}
	
	/// <summary>
	/// Static callback for the claim. It refreshes the mailbox counts, shows the mailbox element
	/// and reloads hard currency, without touching this popup.
	/// </summary>
	static Action<DefaultResponse> HandleClaimRewards = (response) => 
	{
		MailboxManager.instance.GetValuesFromUserProfileAndUpdateBar (false);
		WorldMapUIManager.instance.ShowMailboxElement (true);

		LCDController.instance.StartCoroutine (LCDController.instance.UpdateHardCurrency());
	};
	
	//Ajusta o tamanho do container
	private void SetAreaContainerHeight (int elementsCounter) {
		contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, elementsCounter * areaPrefabHeight);
	}
}
