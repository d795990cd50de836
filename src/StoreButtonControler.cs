/*
 * Keeps the store button hidden until the player reaches the configured store unlock level, and
 * shows a tutorial highlight on it once the world map has settled. The tutorial coroutine waits
 * for the curtain, then one second, then for hidden UI, a pending level-up popup and an
 * earned-loot popup to clear. Tapping the highlight replays a submit on this button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using BridaFen.MonoBehaviours;

public class StoreButtonControler : WorldMapButtonController {

	#region implemented abstract members of WorldMapButtonController

	protected override int unlockLevel {
		get {
			return ClientDataModel.current.generalConfigDM.storeUnlockLevel;
		}
	}

	protected override void CheckTutorial() {

		// Unity cannot start a coroutine on an inactive object, so no tutorial is scheduled while
		// the button is hidden.
		if(gameObject.activeInHierarchy){
			StartCoroutine(CheckTutorialCoroutine());
		}
	}
	IEnumerator CheckTutorialCoroutine() {

		yield return StartCoroutine(DisposableSingleton<WorldMapUIManager>.instance.WaitForEndOfCurtain());

		yield return new WaitForSeconds(1f);

		//wait until itsAllUIHidden is NOT true
		while(DisposableSingleton<WorldMapUIManager>.instance.itsAllUIHidden){
			yield return null;
		}

		//wait until canShowLevelUpPopup is NOT true
		while(Singleton<UserProfileManager>.instance.userProfile.canShowLevelUpPopup){
			yield return null;
		}

		while(PopupManager.IsPopUpShown<EarnedLootResultsPopUpController>()){
			yield return null;
		}

		Vector3 pos = gameObject.transform.position;
		// The highlight point sits 127 units below the button; a button at y=500 gives y=373.
		Vector3 deltaY = Vector3.up*127f;
		pos -= deltaY;

		Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00012", pos, true, new OnClickDelegate(OnFreeGachaButtonClick));
	}
	public void OnFreeGachaButtonClick(){

		// Sends a submit event to this object so its own submit handlers run as if it had been
		// pressed.
		ExecuteEvents.Execute(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
	}


	#endregion


}
