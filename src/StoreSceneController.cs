using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the store scene: it records where the cards start, fades the scene in, opens the last
/// enabled card, slides cards aside, and leaves to the scene named in the model.
/// </summary>
public class StoreSceneController : SceneController 
{
	//StoreCanvasGroup
	public CanvasGroup storeCanvasGroup;
	public Canvas storeCanvas;
	public RectTransform storeCards;
	public Button storeBackButton;
	public GameObject backButtonGameObject;
	public GameObject overlay;
	
	//Horizontal positions
	private float initialStoreCardsXPos;
	private List<float> storeCardHorizontalPos = new List<float>();
	/// <summary>
	/// Index order sets the slide order. HorizontalMovementLogic moves every card after the given
	/// index.
	/// </summary>
	public List<GameObject> storeCardObjects = new List<GameObject>();	//Must be already sorted
	List<StoreCardBasicController> storeCardControllers = new List<StoreCardBasicController>();	
	private List<Button> storeCardsBodyButtons = new List<Button>();	//Must be already sorted
	
	//Model
	protected StoreSceneModel storeModel = null;
	
	
	//Controllers
	public bool isMakingAHorizontalMove
	{
		get { return isHorizontalMoveLogicRunning; }
	}
	private bool isSet = false;
	private bool isHorizontalMoveLogicRunning = false;
	public bool isMakingARequest = false;
	public bool OpenStoreCardOperationInProgress = false;
	
	//Closing Routine
	private StoreCardBasicController currentActiveCard;
	public StoreCardBasicController CurrentActiveCard
	{
		set {
			currentActiveCard = value;
		}
	}
	private bool waitingForCloseRoutine = false;
	
	#region SceneController
	
	public override void Awake ()
	{
		base.Awake();
		storeCanvasGroup.alpha = 0f;
	}
	
	/// <summary>
	/// In normal flow the client is already online. If it is not online yet, this waits for
	/// BootReady, goes online, and then waits for OnlineReady before building the store.
	/// </summary>
	private IEnumerator Start()
	{
		//For testing purposes, we could start the store from here and go online.
		//For live environment, we expect the client to be already online at this point.
		//EG: client was on map, clicked store button and transitionned to the store scene.
		if (Singleton<InitializationManager>.instance.CurrentState < InitializationManager.State.OnlineReady)
		{
			while(Singleton<InitializationManager>.instance.CurrentState < InitializationManager.State.BootReady)
				yield return null;
			
			Singleton<InitializationManager>.instance.GoOnline();
			while(Singleton<InitializationManager>.instance.CurrentState < InitializationManager.State.OnlineReady)
				yield return null;
		}

		//Continue to configure the Store
		yield return StartCoroutine(ConfigureStore());
	}
	
	private IEnumerator ConfigureStore()
	{
		// Records each card's resting x position. Slides are measured from these positions, so
		// this must run before any card moves.
		for(int i =0; i< storeCardObjects.Count; i++){
			storeCardHorizontalPos.Add(storeCardObjects[i].transform.localPosition.x);
			storeCardControllers.Add(storeCardObjects[i].GetComponent<StoreCardBasicController>());
			storeCardsBodyButtons.Add(storeCardObjects[i].GetComponent<Button>());
		}

		if (DisposableSingleton<CurrencyButtonGroupController>.instance != null) {
			DisposableSingleton<CurrencyButtonGroupController>.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.Store);
		}

		initialStoreCardsXPos = storeCards.localPosition.x;

		//Fade in scene
		yield return StartCoroutine (Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());
		yield return StartCoroutine (CanvasGroupFadeLogic(storeCanvasGroup, true));

		//Set the store, if we got the SceneModel
		if(sceneModel != null) 
		{
			storeModel = sceneModel as StoreSceneModel;

			// Opens the last enabled card. If no card is enabled, FindLast returns null and this
			// call throws.
			storeCardControllers.FindLast(x => x.enabled == true).MainCardButtonLogic();

			// OnBackButton ignores input until this is set, so a store without a model can never
			// be closed with the back button.
			isSet = true;
		}
		else Log.Error("Null model for Store Scene!!");
	}
	
	#endregion
	
	#region StoreCardRelated
	
	public void ScrollRectToMiddle()
	{
		StartCoroutine(ScrolRectToPosition(-420f));
	}
	
	public void ScrollRectToEnd()
	{
		StartCoroutine(ScrolRectToPosition(-1100f));
	}
	
	public void ScrollRectToStart()
	{
		StartCoroutine (ScrolRectToPosition (initialStoreCardsXPos));
	}
	
	private IEnumerator ScrolRectToPosition(float xPos)
	{
		Transform t = storeCards.transform;
		Vector3 currentPos = t.localPosition;
		//Center store cards
		for(float timeCount = 1f/3; timeCount > 0; timeCount -= Time.deltaTime)
		{
			currentPos.x = Mathf.Lerp (currentPos.x, xPos, 15f * Time.deltaTime);
			t.localPosition = currentPos;	
			
			yield return new WaitForEndOfFrame();
		}
		t.localPosition = new Vector3(xPos, currentPos.y, currentPos.z);
	}

	public void StoreCardsButtonEnabling(bool enabled)
	{
		for(int i=0; i< storeCardsBodyButtons.Count; ++i)
		{
			storeCardsBodyButtons[i].enabled = enabled;
		}
	}
	
	#endregion StoreCardRelated
	
	public IEnumerator HideAllOtherExpandedViews(int currentCardIndex)
	{
		for(int i=0; i< storeCardControllers.Count; ++i)
		{
			if(i == currentCardIndex)
				continue;
			
			yield return StartCoroutine(storeCardControllers[i].ExpandedViewLogic(false));
		}
	}
	
	/// <summary>
	/// Repeat calls are ignored while a slide runs. The flag clears after 0.25 s, even if the
	/// per-card moves are still running.
	/// </summary>
	public IEnumerator StoreHorizontalMoveLogic(int index, bool active = true)
	{
		if(isHorizontalMoveLogicRunning)
			yield break;
		
		isHorizontalMoveLogicRunning = true;

		// Moves the cards after index, going back from the last card. Active adds 730 units to the
		// resting x, and inactive returns to it.
		for(int i= storeCardObjects.Count-1; i>index; --i)
		{
			StartCoroutine(HorizontalMovementLogic(active, i));
		}
		
		yield return new WaitForSeconds(0.25f);
		isHorizontalMoveLogicRunning = false;
	}
	
	public void SetStoreBackButtonState(bool enabled)
	{
		storeBackButton.enabled = enabled;
		storeBackButton.image.color = enabled? Color.white : Color.grey;
	}
	
	public void UpdateStoreCurrencyStatus()
	{
		for(int i=0; i< storeCardControllers.Count; ++i)
		{
			storeCardControllers[i].CheckCurrencyStatus();
		}
	}
	
	public void ActivateOverlay(bool shouldActivate)
	{
		overlay.SetActive(shouldActivate);
	}


	#region CloseSceneRoutine
	public class StoreSceneModel : SceneModel
	{
		public SceneRegistry? lastScene;
		public StoreCardType? targetCardType;
	}
	
	//Close Button
	private void Close()
	{
		//Leave store
		if (DisposableSingleton<CurrencyButtonGroupController>.instance != null) {
			GameObject.Destroy (DisposableSingleton<CurrencyButtonGroupController>.instance.gameObject);
		}
		
		if(storeModel.lastScene != null){
			switch(storeModel.lastScene){
				case SceneRegistry.WorldMapScene:
					StartCoroutine(BackToStadiumMap());
					break;
				case SceneRegistry.MissionMapScene:
					StartCoroutine(BackToMissionMap());
					break;
			}
		}
	}
	
	private IEnumerator BackToStadiumMap()
	{
		yield return StartCoroutine (Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew ());
		Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.WorldMapScene);
	}
	
	private IEnumerator BackToMissionMap()
	{
		Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();

		yield return StartCoroutine (Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew ());
		MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
		missionMapModel.pveSelectedChapter = Singleton<MissionProgressManager>.instance.GetLastChapterPlayed();
		Singleton<SceneTransitionManager>.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
	}
	
	//Force by session manager / scene transition class
	public void ForceClose()
	{
		PopupManager.ClearAllPopUps();
		Close();
	}
	
	/// <summary>
	/// The checks run in priority order. Not ready, curtain, pending request, tutorial and open
	/// popup each consume the press before anything closes.
	/// </summary>
	public override void OnBackButton()
	{
		//If not set, the store is not ready.
		if(!isSet) 
		{
			Log.Warning ("Store isn't set! Check console for errors");
			return;
		}
		
		if(Singleton<CurtainManager>.instance.controller.IsCurtainActive())
			return;
		
		//Avoid falling on callBack if making a request.
		if(isMakingARequest || OpenStoreCardOperationInProgress)
		{
			return;
		}
		
		//Tutorial check
		if(Singleton<TutorialManager>.instance.CurrentTutorialExists())
		{
			if(Singleton<TutorialManager>.instance.CurrentTutorialIsForced())
			{
				Singleton<TutorialManager>.instance.CurrentTutorialShowLeaveMessage();
				return;
			}
			Singleton<TutorialManager>.instance.ForceTutorialHide();
			return;
		}

		//Close other opened popups if any. If it returns true it means there was an scene opened and closed.
		if(PopupManager.CloseCurrentPopUpScene(true))
		{
			return;
		}
		
		//If the routine is being executed, skip
		if(waitingForCloseRoutine){
			return;
		}
		
		//If there is an active card closing routine, do it.
		if(currentActiveCard != null)
		{
			//Wait for closing this card and lock the back callback.
			StartCoroutine(ActiveCardClosingRoutine());
			return;
		}
		
		//If eveything was checked, just close the store and go back to previous scene.
		Singleton<AudioFactory>.instance.PlaySfx("SND5207");
		
		//Close Store logic
		Close();
	}
	
	//Active card closing Routine
	private IEnumerator ActiveCardClosingRoutine()
	{
		waitingForCloseRoutine = true;
		
		yield return StartCoroutine(currentActiveCard.ExpandedViewLogic(false));
		
		waitingForCloseRoutine = false;
	}
	#endregion
	
	#region LogicRoutines
	private IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show){
		float alphaCurrentValue = show? 0f : 1f;
		target.alpha = alphaCurrentValue;
		target.gameObject.SetActive (true);
		
		float alphaTarget = show? 1f : 0f;
		for(float timeCount = 1f/3; timeCount > 0; timeCount -= Time.deltaTime)
		{
			alphaCurrentValue = Mathf.Lerp (alphaCurrentValue, alphaTarget, 15f * Time.deltaTime);
			target.alpha = alphaCurrentValue;
			
			yield return new WaitForEndOfFrame();
		}
		target.alpha = alphaTarget;
	}
	
	//Show on Store cards 1,2 and 3
	private IEnumerator HorizontalMovementLogic(bool active, int index)
	{
		Transform t = storeCardObjects[index].transform;
		Vector3 currentPos = t.localPosition;
		
		float targetXPos = active? storeCardHorizontalPos[index] + 730f : storeCardHorizontalPos[index];
		for(float timeCount = WorldMapUIManager.TRANSITION_TIME/4; timeCount > 0; timeCount -= Time.deltaTime)
		{
			currentPos.x = Mathf.Lerp (currentPos.x, targetXPos, 15f * Time.deltaTime);
			t.localPosition = currentPos;	
			
			yield return new WaitForEndOfFrame();
		}
		t.localPosition = new Vector3(targetXPos, currentPos.y, currentPos.z);
	}
	#endregion
}
