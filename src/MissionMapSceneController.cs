/*
 * Runs the mission map scene. Its Start coroutine loads the world map UI scene additively, loads
 * the selected chapter's prefab through a PrefabProxy and initializes that prefab's
 * PveChapterChunkController. It then reveals the map and plays the pill animations.
 * MissionProgressManager.missionMapTransitionReady stays false for the whole setup and gates
 * OnBackButton, so back presses do nothing until the pills have animated. Once ready it handles
 * NukeHelper.OnNuke: it scrolls to the target stage pill, puts the nuke effects on it and shakes
 * the camera. OnDestroy removes both event handlers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionMapSceneController : SceneController
{
    /// <summary>
    /// Handed to WorldMapUIManager once the UI scene has loaded, as the raycaster for map input.
    /// </summary>
    [SerializeField] private GraphicRaycaster mapGraphicRaycaster;
    /// <summary>
    /// Gets a PrefabProxy at runtime that holds the selected chapter's prefab.
    /// </summary>
    [SerializeField] private GameObject chunkMapMainObject;
    /// <summary>
    /// Moved under the targeted stage pill on each nuke and kept active until every nuke animator
    /// reaches its Finished state.
    /// </summary>
    [SerializeField] private GameObject nukeVfxContainer;
    [SerializeField] private GameObject nukeInputBlocker;
    [SerializeField] private List<Animator> nukeAnimators;

    [SerializeField]
    [Header("Shaker elements")]
    private ObjectShaker cameraShaker;
    /// <summary>
    /// Seconds between the start of a nuke and the camera shake with its sound.
    /// </summary>
    [SerializeField] private float shakerWaitTime = 1;
    [SerializeField] private float shakerIntensity = 100;
    [SerializeField] private float shakerDuration = 0.5f;

    private PrefabProxy missionChunkProxyComponent;
	private PveChapterChunkController chapterChunkController;

	public override void Awake()
	{
		base.Awake();
	}
	
	private IEnumerator Start()
    {
		// Cleared first so back presses stay ignored until the map has finished revealing and this
		// is set true again.
		Singleton<MissionProgressManager>.instance.missionMapTransitionReady = false;

		AsyncOperation async = Application.LoadLevelAdditiveAsync(SceneRegistry.WorldMapUIScene.ToString());
		yield return async;
        
        DisposableSingleton<WorldMapUIManager>.instance.currentMapGraphicRaycaster = mapGraphicRaycaster;
        // Parenting the UI manager here ties its lifetime to this scene's object.
        DisposableSingleton<WorldMapUIManager>.instance.transform.SetParent(this.transform);

        if (sceneModel != null)
        {
            DisposableSingleton<CurrencyButtonGroupController>.instance.typeOfGame = MiniGameBattleType.PVE;

            missionChunkProxyComponent = chunkMapMainObject.AddComponent<PrefabProxy>();
			MissionMapSceneModel sm = sceneModel as MissionMapSceneModel;
			Log.Debug("Selected mission: " + sm.pveSelectedChapter.chapterName);
			// The chapter prefab must be fully loaded before SetupChapterChunkController searches
			// the instance for its controller.
			yield return StartCoroutine(missionChunkProxyComponent.ChangeAssetCoroutine(sm.pveSelectedChapter.chapterPrefabName,
                sm.pveSelectedChapter.bundleId));

			// Setup PveChapterChunkController
			yield return StartCoroutine(SetupChapterChunkController(sm));
            chapterChunkController.OnPveChapterChunkInitialized += OnPveChapterChunkInitialized;

            yield return StartCoroutine(Singleton<LCDController>.instance.UpdateHardCurrency());
        }
        else
        {
            Log.Error("Trying to initialize MissionMap with a NULL model!");
        }

		// After setting the pills and hide the elements, we can unlock the transition via the other scene
		if(chapterChunkController.StageAnimationsDelay > 0)
		{
			// A nonzero delay means a clear or unlock transition will play, so the UI is hidden
			// now and shown again by TriggerPillsAnimation after that delay.
			yield return StartCoroutine(DisposableSingleton<WorldMapUIManager>.instance.HideAllUI(true));
		}

		yield return StartCoroutine(Singleton<MissionProgressManager>.instance.PlayChapterMusic(null, false));
		DisposableSingleton<TopBarController>.instance.HideUserRankButton();

		yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());

		// Play pills animation before user is able to touch something
		yield return StartCoroutine(chapterChunkController.TriggerPillsAnimation());

		Singleton<MissionProgressManager>.instance.missionMapTransitionReady = true;

        // When a level-up popup is due, the tutorial notification check is handed to that popup
        // instead of running now.
        if (Singleton<UserProfileManager>.instance.userProfile.canShowLevelUpPopup)
        {
            PopupManager.ShowPopup(PopupModelBuilder.LevelUpResultPopup(Singleton<MailboxManager>.instance.mbController.CheckForTutorialNotifications));
        }
        else
        {
            Singleton<MailboxManager>.instance.mbController.CheckForTutorialNotifications();
        }

        // Subscribed only at the end of setup, so nukes raised while the map is still loading are
        // not handled here.
        NukeHelper.OnNuke += OnNuke;
    }

	private void OnPveChapterChunkInitialized(PveChapterChunkController controller)
    {
        chapterChunkController = controller;
    }

    private IEnumerator SetupChapterChunkController(MissionMapSceneModel sm)
    {
        // Searches the instance and its children; without a controller, Init never runs and the
        // chapter gets no pills.
        chapterChunkController = missionChunkProxyComponent.Prefab.GetComponentInChildren(typeof(PveChapterChunkController)) as PveChapterChunkController;
        
        if(chapterChunkController != null)
        {
            // Stored before Init so MissionProgressManager knows the loaded chapter while the
            // pills are built.
            Singleton<MissionProgressManager>.instance.currentLoadedChapter = sm.pveSelectedChapter;
            yield return StartCoroutine(chapterChunkController.Init(sm));
        }
        else
        {
            Log.Error("Missing PveChapterChunkController class in prefab: " + sm.pveSelectedChapter.chapterPrefabName);
            yield break;
        }
    }

    /// <summary>
    /// Blocks input, scrolls to the stage's pill and attaches the effects to it, then runs the
    /// effect wait and the camera shake as two parallel coroutines; onFinish is invoked from
    /// OnNukeCoroutine.
    /// </summary>
    private void OnNuke(string pveStageDataId, Action onFinish)
    {
        if (nukeInputBlocker != null)
        {
            nukeInputBlocker.SetActive(true);
        }

        Singleton<AudioFactory>.instance.PlaySfx("SND6104");

        Transform t = chapterChunkController.SetScrollInTargetPill(pveStageDataId);
        if (t != null)
        {
            // Resets the container to the pill's origin with unit scale and no rotation, so the
            // effect sits centered on the pill whatever its previous parent was.
            nukeVfxContainer.transform.SetParent(t);
            nukeVfxContainer.transform.localPosition = Vector3.zero;
            nukeVfxContainer.transform.localScale = Vector3.one;
            nukeVfxContainer.transform.localRotation = Quaternion.identity;
        }
        else
        {
            Log.Error("Nuke: Stage pill for stageDataId {0} not found!", pveStageDataId);
        }

        StartCoroutine(OnNukeCoroutine(onFinish));
        StartCoroutine(ShakeCameraCoroutine());
    }

    private IEnumerator OnNukeCoroutine(Action onFinish)
    {
        nukeVfxContainer.SetActive(true);

        if (nukeAnimators == null || nukeAnimators.Count == 0)
        {
            if (onFinish != null)
            {
                onFinish();
            }

            yield break;
        }

        // Waits on the animators in list order, polling layer 0 every frame until the current
        // state is named Finished; an animator already in that state adds no wait.
        for (int i = 0; i < nukeAnimators.Count; ++i)
        {
            Animator currentAnimator = nukeAnimators[i];
            while (!currentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Finished"))
            {
                yield return null;
            }
        }

        // Input is released and onFinish called only after every animator has finished.
        nukeVfxContainer.SetActive(false);

        if (nukeInputBlocker != null)
        {
            nukeInputBlocker.SetActive(false);
        }

        if (onFinish != null)
        {
            onFinish();
        }
    }

    private IEnumerator ShakeCameraCoroutine()
    {
        // With no shaker, the shake and its delayed sound are skipped while the nuke effect still
        // runs.
        if (cameraShaker == null)
        {
            Log.Warning("Impossible to shake camera. Did you set the reference?");
            yield break;
        }

        yield return new WaitForSeconds(shakerWaitTime);

        Singleton<AudioFactory>.instance.PlaySfx("SND6105");

        cameraShaker.RequestObjectShake(shakerIntensity, shakerDuration, false, false);
    }

    /// <summary>
    /// Returns early on a press within half a second of lastClickTime, on a press that
    /// WorldMapUIManager.PreviousButtonOnClick handled, when SceneTransitionManager forbids going
    /// back, or while the map is not ready. It goes to the world map only when the UI is idle.
    /// </summary>
    public override void OnBackButton()
    {
        //Debounce
        if (Time.time - lastClickTime < 0.5f) return;

        if(DisposableSingleton<WorldMapUIManager>.instance.PreviousButtonOnClick()) return;
        
        if(!Singleton<SceneTransitionManager>.instance.isAbleToGoBack) return;
        
        if(!Singleton<MissionProgressManager>.instance.missionMapTransitionReady) return;

        if(DisposableSingleton<WorldMapUIManager>.instance.ScreenIdle())
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND6001");
            DisposableSingleton<WorldMapUIManager>.instance.GoToWorldMapScene();
            Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();
        }
    }

	/// <summary>
	/// Input for this scene; forceScrollToStage with forcedPveStageIdToScroll makes
	/// PveChapterChunkController.Init highlight that stage and scroll to it after building all
	/// pills.
	/// </summary>
	public class MissionMapSceneModel : SceneModel
	{
		public PveChapterDM pveSelectedChapter;
		public bool forceScrollToStage;
		public string forcedPveStageIdToScroll;
	}

    public void OnDestroy()
    {
        if (chapterChunkController != null)
        {
            chapterChunkController.OnPveChapterChunkInitialized -= OnPveChapterChunkInitialized;
        }

        // Removing the handler keeps later nukes from calling into this destroyed controller.
        NukeHelper.OnNuke -= OnNuke;
    }
}
