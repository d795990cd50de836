/*
 * Builds and scrolls one chapter's strip of stage pills inside a ScrollRect found two levels above
 * this object. Init walks the pill position slots and instantiates a pill prefab in each slot that
 * has a stage. It works out each stage's status from the player's progress, queues clear or unlock
 * animations on OnStagePillAnimations and records their length as the animation delay.
 * TriggerPillsAnimation later plays the queued animations once, shows the UI again after the delay
 * and may open the chapter selection popup. The SetScrollInTargetPill overloads move the scroll to
 * a pill, chosen by stage id or by slot transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PveChapterChunkController : MonoBehaviour {

	/// <summary>
	/// Ordered slots; each slot receives the next stage that is created, and slots beyond the stage
	/// count stay empty.
	/// </summary>
	public List<Transform> pillPositionReferencesList = new List<Transform>();
	private ScrollRect areaScrollRect;
	private float stageAnimationsDelay = 0;
	/// <summary>
	/// Set when the just-unlocked stage is the requirement for another chapter; a non-empty id
	/// makes TriggerPillsAnimation open the chapter selection popup.
	/// </summary>
	private string newChapterToShowId = string.Empty;
    private List<string> pveStagesDataIds;

    public float StageAnimationsDelay
    {
        get { return stageAnimationsDelay; }
    }

    public delegate void PveChapterChunkInitializedHandler(PveChapterChunkController controller);
    public event PveChapterChunkInitializedHandler OnPveChapterChunkInitialized;
    public delegate void StagePillAnimations ();
	public event StagePillAnimations OnStagePillAnimations;

	private void Awake()
	{
		if(pillPositionReferencesList.Count == 0)
		{
			Log.Error("pillPositionReferencesList is empty! Please, fill the position references!");
		}

		// Expects the ScrollRect on the grandparent object; when it is null, the slot overload of
		// SetScrollInTargetPill logs a warning and returns null.
		areaScrollRect = transform.parent.transform.parent.gameObject.GetComponent<ScrollRect>();
	}

	public IEnumerator Init(MissionMapSceneController.MissionMapSceneModel sm)
	{
		PveChapterDM chapterDm = sm.pveSelectedChapter;

        stageAnimationsDelay = 0;
        // Kept so that SetScrollInTargetPill(string) can map a stage id to the slot with the same
        // index.
        pveStagesDataIds = new List<string>(chapterDm.pveStageDataIds);

        // Only the first stage not yet completed becomes Unlocked, and this flag then leaves later
        // incomplete stages Locked. forceUnlockTransition records that an earlier stage in this
        // loop got a clear transition.
        bool nextStageCouldBeUnlocked = true;
		bool forceUnlockTransition = false;
		Transform forcedPillTransform = null;

		string pillPath = "WorldMap/Stage_Pill.prefab";
		int stageIdx = 0;
		PrefabProxy p;
		PveStageDataDM stagePrebattleData;
		StageController sc;

		foreach(Transform pillParentTransform in pillPositionReferencesList) 
		{
			if(stageIdx < pveStagesDataIds.Count) 
			{
                p = pillParentTransform.gameObject.AddComponent<PrefabProxy>();
				yield return StartCoroutine(p.ChangeAssetCoroutine(pillPath, -1));

				sc = p.Prefab.GetComponent<StageController>();

				if(sc != null) 
				{
					// stageIdx advances only after a stage was created, so when this lookup fails
					// the same id is tried again in the next slot.
					if(ClientDataModel.current.pveStageDataDM.TryGetValue(pveStagesDataIds[stageIdx], out stagePrebattleData))
					{
						if(sm.forceScrollToStage && sm.forcedPveStageIdToScroll.Equals(stagePrebattleData.pveStageDataId))
						{
							forcedPillTransform = pillParentTransform;
							sc.howToFindHighlightContainer.SetActive(true);
						}
						
						StageStatus status = StageStatus.Locked;

						if(Singleton<UserProfileManager>.instance.userProfile.progressCompleted.ContainsKey(stagePrebattleData.pveStageDataId)) 
						{
							// A completed stage that was the one just unlocked plays its clear
							// transition, and the delay becomes that transition's length.
							if(Singleton<MissionProgressManager>.instance.LastStageWasUnlocked(stagePrebattleData))
							{
								status = StageStatus.ClearTransition;
								forceUnlockTransition = true;
								OnStagePillAnimations += sc.TriggerClearTransition;
								stageAnimationsDelay = sc.GetClearTransitionLenght();

								newChapterToShowId = string.Empty;
								// If this stage is the requirement for another chapter, that
								// chapter's id is kept for the popup and the map scrolls to this
								// pill.
								if(ClientDataModel.chaptersStageRequirements.TryGetValue(stagePrebattleData.pveStageDataId, out newChapterToShowId))
								{
									Log.Debug("Chapter unlocked!! ID: " + newChapterToShowId);
									SetScrollInTargetPill(pillParentTransform);
								}
							}
							else
							{
								status = StageStatus.Cleared;
								// A cleared stage gets focus when it is the current prebattle
								// stage or the profile's last stage.
								if(Singleton<MissionProgressManager>.instance.currentStagePrebattleData != null && 
								   Singleton<MissionProgressManager>.instance.currentStagePrebattleData.pveStageDataId.Equals(stagePrebattleData.pveStageDataId))
								{
									SetScrollInTargetPill(pillParentTransform);
								}
                                else if (Singleton<UserProfileManager>.instance.userProfile.lastStage.stageId != null && Singleton<UserProfileManager>.instance.userProfile.lastStage.stageId.Equals(stagePrebattleData.pveStageDataId))
                                {
                                    SetScrollInTargetPill(pillParentTransform);
                                }
							}
						} 
						else if (nextStageCouldBeUnlocked)
						{
							nextStageCouldBeUnlocked = false;
							status = StageStatus.Unlocked;

							if(stagePrebattleData.pveStageDataId.Equals("SD_C001S001"))
							{
								OnStagePillAnimations += sc.OnFirstStageTutorialEvent;
							}
							
							// After a clear transition in this same Init, the unlocked stage plays
							// an unlock transition, and its length replaces the delay. For
							// example, a 1.2 s clear followed by a 0.8 s unlock leaves a delay of
							// 0.8 s.
							if(forceUnlockTransition)
							{
								status = StageStatus.UnlockTransition;
								OnStagePillAnimations += sc.TriggerUnlockTransition;
								stageAnimationsDelay = sc.GetUnlockTransitionLenght();

								SetScrollInTargetPill(pillParentTransform);
								OnStagePillAnimations += sc.OnSecondTutorialEvent;
							}

							// The unlocked stage also gets focus when no prebattle stage is set.
							if(Singleton<MissionProgressManager>.instance.currentStagePrebattleData == null
							   || Singleton<MissionProgressManager>.instance.LastStageWasUnlocked(stagePrebattleData))
							{
								SetScrollInTargetPill(pillParentTransform);
							}
						}
                        
						yield return StartCoroutine(sc.CreateStage(stagePrebattleData, stageIdx + 1, status));

						stageIdx++;
					}
					else
					{
						Log.Error("Chapter " + chapterDm.chapterName + " has an invalid PveStageData value!! name: " + pveStagesDataIds[stageIdx]);
					}
				} 
				else 
				{
					Log.Error("Missing StageController class in prefab: " + pillPath);
				}
			}
		}

		// The forced stage is scrolled to last, so it overrides every scroll made inside the loop.
		if(sm.forceScrollToStage && forcedPillTransform != null)
		{
			SetScrollInTargetPill(forcedPillTransform);
		}

        // Raised once all pills exist.
        if (OnPveChapterChunkInitialized != null)
        {
            OnPveChapterChunkInitialized(this);
        }

		yield return null;
	}

	/// <summary>
	/// Scrolls to the slot whose index matches the stage id's position in the chapter. Returns that
	/// slot's transform, or null when the id is not found within the shorter of the two lists.
	/// </summary>
	public Transform SetScrollInTargetPill(string pveStageDataIdToFocus)
	{
        Log.Debug("SetScrollInTargetPill: Looking for stageDataId {0}...", pveStageDataIdToFocus);

		for(int i = 0; i < pillPositionReferencesList.Count && i < pveStagesDataIds.Count; i++)
		{
            Log.Debug("SetScrollInTargetPill: iteration {0}, {1} == {2}? => {3}", i, pveStageDataIdToFocus, pveStagesDataIds[i], pveStageDataIdToFocus == pveStagesDataIds[i]);

            if (pveStageDataIdToFocus == pveStagesDataIds[i])
			{
				return SetScrollInTargetPill(pillPositionReferencesList[i]);
			}
		}

		return null;
	}

	private Transform SetScrollInTargetPill(Transform t)
	{
		if(areaScrollRect == null)
		{
			Log.Warning("The object of type ScrollRect has been detroyed or not set. Impossible to scroll in target pill.");
			return null;
		}

		float maxWidthInPixel = areaScrollRect.gameObject.GetComponent<RectTransform>().sizeDelta.x;
		float contentWidth = t.parent.gameObject.GetComponent<RectTransform>().sizeDelta.x / 2;
		float stagePillWidth = t.gameObject.GetComponent<RectTransform>().sizeDelta.x;
		
		// Adding half the parent's width to localPosition.x, plus the pill width, gives the pill's
		// right edge measured from the parent's left edge, and the formula reduces to that edge
		// divided by the viewport width. Example: viewport 1000, parent 2000, pill 100, local x
		// -200 gives 900 / 1000 = 0.9; values outside 0..1 are clamped.
		float finalNormalizedPosition = 1 - ( maxWidthInPixel - ( t.localPosition.x + contentWidth + stagePillWidth ) ) / maxWidthInPixel;

		areaScrollRect.horizontalNormalizedPosition = Mathf.Clamp01(finalNormalizedPosition);

		Log.Debug("Area scroll rect areaScrollRect.horizontalNormalizedPosition = " + areaScrollRect.horizontalNormalizedPosition);

		return t;
	}

	public IEnumerator TriggerPillsAnimation()
	{
		// Dragging stays disabled while the pill animations and any popup wait run, and is enabled
		// again at the end.
		areaScrollRect.enabled = false;

		if(OnStagePillAnimations != null)
		{
			OnStagePillAnimations();
			// Cleared after invoking so the queued animations play only once.
			OnStagePillAnimations = null;
		}

		if(stageAnimationsDelay > 0)
		{
			yield return new WaitForSeconds(stageAnimationsDelay);
			// Shows the UI that MissionMapSceneController hid when the delay was nonzero.
			yield return StartCoroutine(DisposableSingleton<WorldMapUIManager>.instance.ShowAllUI(false));
		}

		if(!string.IsNullOrEmpty(newChapterToShowId))
		{
            AsyncResult<ulong> newChapterSfx = Singleton<AudioFactory>.instance.PlaySfx("SND6014");
			// The popup waits until the sound's result reports done, then a further tenth of a
			// second.
			while(!newChapterSfx.isDone)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.1f);

			PopupManager.ShowPopup(PopupModelBuilder.ShowChapterSelectionPopUp(newChapterToShowId,
			                                                                   PopupSceneRegistry.ChapterSelectionPopUp));
		}

		areaScrollRect.enabled = true;
	}
}
