using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the world map (the arena hub): loads the shared world map UI scene on top and hands it
/// the map's raycaster, sets up the map's arena chunk (the stadium and the missions portal), plays
/// the world map music, lifts the curtain, and then does what its model asks: after a battle, show
/// the player profile animating from the XP and level before the match; or open the collection.
/// </summary>
public class WorldMapSceneController : SceneController
{
	/// <summary>The map's raycaster, which the UI switches off while its blur covers the map.</summary>
	[SerializeField] private GraphicRaycaster mapGraphicRaycaster;
	/// <summary>The map's arena chunk: the stadium (the arena stage) and the missions portal (the chapter).</summary>
	[SerializeField] private SeasonChunkController seasonChunk;

	/// <summary>
	/// What to show on arrival. lastPlayerExpAmount -1 with lastPlayerLevel 0 means no battle
	/// result (the profile shows the current values without animating).
	/// </summary>
	public class WorldmapSceneModel : SceneModel
	{
		public bool showUserProfile;
		public bool showCollection;
		public int lastPlayerExpAmount = -1;
		public int lastPlayerLevel = 0;
	}

	private IEnumerator Start()
	{
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SceneRegistry.WorldMapUIScene.ToString());
		yield return async;

		WorldMapUIManager ui = DisposableSingleton<WorldMapUIManager>.instance;
		if (ui != null)
		{
			ui.currentMapGraphicRaycaster = mapGraphicRaycaster;
			// The UI goes with this scene when it is left.
			ui.transform.SetParent(transform);
		}
		else
		{
			Log.Error("WorldMapSceneController: the world map UI scene has no WorldMapUIManager");
		}

		CurrencyButtonGroupController currencies = DisposableSingleton<CurrencyButtonGroupController>.instance;
		if (currencies != null)
		{
			currencies.typeOfGame = MiniGameBattleType.PVP;
		}

		ConfigureSeasonChunk();

		yield return StartCoroutine(PlayWorldMapMusic());

		yield return StartCoroutine(Singleton<CurtainManager>.instance.controller.HideLoadingCurtainCoroutine());

		WorldmapSceneModel model = sceneModel as WorldmapSceneModel;
		if (model == null || ui == null)
		{
			yield break;
		}
		if (model.showUserProfile)
		{
			ui.playerProfileController.Show(model.lastPlayerExpAmount, model.lastPlayerLevel);
		}
		else if (model.showCollection)
		{
			ui.ActivateCollectionTransition();
		}
	}

	/// <summary>
	/// Back goes first to the open UI screen (a popup, the profile, the leaderboard, a hero card,
	/// the collection, the prebattle), as on the mission map; with none open, the scene's own
	/// back runs (the previous scene, or the offer to quit).
	/// </summary>
	public override void OnBackButton()
	{
		WorldMapUIManager ui = DisposableSingleton<WorldMapUIManager>.instance;
		if (ui != null && ui.PreviousButtonOnClick())
		{
			return;
		}
		base.OnBackButton();
	}

	/// <summary>
	/// The arena chunk of the map is the first area of the data model: its season stage
	/// (the area id with "S01" for its last three characters) places the stadium and the
	/// missions portal.
	/// </summary>
	private void ConfigureSeasonChunk()
	{
		ClientDataModel dm = ClientDataModel.current;
		if (seasonChunk == null || dm == null || dm.areasDM == null || dm.areasDM.Count == 0)
		{
			Log.Warning("WorldMapSceneController: no area for the season chunk");
			return;
		}
		List<string> areaIds = new List<string>(dm.areasDM.Keys);
		areaIds.Sort(string.CompareOrdinal);
		seasonChunk.completeChunkId = areaIds[0];
		seasonChunk.ConfigureSeason();
	}

	/// <summary>
	/// Loads and loops the music that the data model names for the world map
	/// (generalConfigDM.worldMapBackgroundMusicKey, a sound asset id).
	/// </summary>
	private IEnumerator PlayWorldMapMusic()
	{
		ClientDataModel dm = ClientDataModel.current;
		string musicKey = (dm != null && dm.generalConfigDM != null) ? dm.generalConfigDM.worldMapBackgroundMusicKey : null;
		SoundAssetDM music;
		if (string.IsNullOrEmpty(musicKey) || dm.soundAssetsDM == null || !dm.soundAssetsDM.TryGetValue(musicKey, out music))
		{
			Log.Warning("WorldMapSceneController: no world map music (key '{0}')", musicKey);
			yield break;
		}

		yield return StartCoroutine(Singleton<AudioManager>.instance.LoadSound(music.soundAssetName, music.soundAssetBundleId));
		Singleton<AudioManager>.instance.PlayMusic(music.soundAssetName);
	}
}
