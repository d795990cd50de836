/*
 * Base for world-map buttons that stay inactive until the player's level reaches unlockLevel, with
 * an optional tutorial hook that runs once initialization is online.
 */
using System; using BridaFen.MonoBehaviours; using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Anjin;

public abstract class WorldMapButtonController : BaseBetterMonoBehaviour{

	protected abstract int unlockLevel{get;}

	IEnumerator Start(){

		yield return StartCoroutine(Singleton<InitializationManager>.instance.WaitForOnline());
		// OnEnable returns early before OnlineReady, so it runs again here once online.
		OnEnable();
		CheckTutorial();
	}

	void OnEnable(){
		if(Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady) return;
		if(Singleton<UserProfileManager>.instance.userProfile.basicUserData.level < unlockLevel) StartCoroutine(DeactivateNextFrame());
	}

	private IEnumerator DeactivateNextFrame(){
		// Waits one frame, then sets the active state from a fresh level check.
		yield return null;
		gameObject.SetActive(Singleton<UserProfileManager>.instance.userProfile.basicUserData.level >= unlockLevel );
	}

	protected virtual void CheckTutorial ()
	{
	}
}
