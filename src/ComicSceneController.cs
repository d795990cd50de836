using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the comic of a PvE chapter (its comicPath prefab, with the chapter's comic music) once
/// the chapter opens. The comic ends when the player skips it (SkipButtonHandler or Escape): the
/// chapter is recorded in the COMIC store, so it is not shown again, the comic is reported, and
/// the game goes on to the chapter's mission map (back to the debug screen when it came from there).
/// </summary>
public class ComicSceneController : SceneController
{
	public class Model : SceneModel
	{
		public PveChapterDM chapterDM;
	}

	[SerializeField]
	private GameObject comicContainer;

	private bool finished;

	private IEnumerator Start()
	{
		Model model = sceneModel as Model;
		if (model == null || model.chapterDM == null)
		{
			Log.Error("ComicSceneController: started without a chapter");
			yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());
			yield break;
		}

		StartCoroutine(Singleton<MissionProgressManager>.instance.PlayChapterMusic(model.chapterDM.chapterId, true));

		if (!string.IsNullOrEmpty(model.chapterDM.comicPath))
		{
			if (comicContainer == null)
			{
				comicContainer = new GameObject("Comic");
				comicContainer.transform.SetParent(transform);
			}
			// PrefabProxy requires a PrefabInflator, which the engine adds with it.
			PrefabProxy comicProxy = comicContainer.AddComponent<PrefabProxy>();
			yield return StartCoroutine(comicProxy.ChangeAssetCoroutine(model.chapterDM.comicPath, model.chapterDM.bundleId));
		}
		else
		{
			Log.Warning("ComicSceneController: chapter {0} has no comic", model.chapterDM.chapterId);
		}

		yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());
	}

	/// <summary>The skip button.</summary>
	public void SkipButtonHandler()
	{
		Finish(true);
	}

	protected override void OnBackButtonRedirect()
	{
		Finish(true);
	}

	private void Finish(bool skipped)
	{
		if (finished)
		{
			return;
		}
		finished = true;

		Model model = sceneModel as Model;
		PveChapterDM chapter = model != null ? model.chapterDM : null;
		if (chapter != null)
		{
			KeyValueStorage.Instance(KeyValueStorage.Storage.COMIC).SetValue<bool>(chapter.chapterId, true);
			Reporting.ReportComic(new ReportingUtils.PveComicReport { chapterId = chapter.chapterId, skipped = skipped });
		}
		Singleton<AudioManager>.instance.StopMusic();
		StartCoroutine(Leave(model, chapter));
	}

	private IEnumerator Leave(Model model, PveChapterDM chapter)
	{
		if (model != null && model.whereIComeFrom == SceneRegistry.DebugScene)
		{
			Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.DebugScene);
			yield break;
		}

		yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.ShowLoadingCurtainCoroutineNew(true));
		MissionMapSceneController.MissionMapSceneModel missionMapModel = new MissionMapSceneController.MissionMapSceneModel();
		missionMapModel.pveSelectedChapter = chapter ?? Singleton<MissionProgressManager>.instance.GetLastPlayableChapter();
		Singleton<SceneTransitionManager>.instance.GoToScene(missionMapModel, SceneRegistry.MissionMapScene);
	}
}
