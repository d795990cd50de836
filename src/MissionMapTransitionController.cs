/*
 * Waits until InitializationManager reports OnlineReady, then copies the chosen chapter and
 * optional stage from its MissionMapTransitionModel into a MissionMapSceneModel. After waiting out
 * any transition lock in SceneTransitionManager, it switches to the mission map scene.
 */
using UnityEngine;
using System.Collections;

public class MissionMapTransitionController : SceneController
{
	private IEnumerator Start()
	{
		while(Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady)
		{
			yield return null;
		}
		
		if (sceneModel != null)
        {
			MissionMapTransitionModel sm = sceneModel as MissionMapTransitionModel;

			MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();

			missionMapModel.pveSelectedChapter = sm.pveSelectedChapter;
			// A non-null stage id turns on forced scrolling to that stage; with null the map picks
			// its own scroll target.
			if(sm.pveSelectedStage != null)
			{
				missionMapModel.forceScrollToStage = true;
				missionMapModel.forcedPveStageIdToScroll = sm.pveSelectedStage;
			}

			while(Singleton<SceneTransitionManager>.instance.LockTransitions)
			{
				yield return null;
			}

			Log.Debug("MissionMapTransitionController: going to " + missionMapModel.pveSelectedChapter.chapterId);

			Singleton<SceneTransitionManager>.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
        }
	}

	public class MissionMapTransitionModel : SceneModel
	{
		public PveChapterDM pveSelectedChapter;
		public string pveSelectedStage;
	}
}
