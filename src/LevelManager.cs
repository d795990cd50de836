/*
 * Sets up and runs one minigame match for a chosen game type, terrain and enemy tower. Init reads
 * the terrain data, loads the scenario prefab, builds both towers and players, then preloads
 * sounds. The scenario supplies transformReferences, from which LoadScenario derives chunk height
 * offsets and sky and ground colors, so the scenario must load before anything reads them. During
 * play, team-based calls route music, temporary sky color changes and cooldown or energy boosts to
 * the hero or enemy player. Each activate call returns indexes that must be handed back to the
 * matching deactivate call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LevelManager : DisposableSingleton<LevelManager>
{
	public enum LevelStatus
	{
		NOT_STARTED,
		STARTED,
		ENDED
	}

	#region Fields
	public LevelStatus status = LevelStatus.NOT_STARTED;

	private GameType _type = GameType.PLAYER_VS_WAVE;

	public GameObject minigameContainer;
	public MiniGameSceneController miniGameSceneController;
	public ResourceButtonController resourceButtonController;
	public TowerSkillButtonController towerSkillButtonController;

	public string _terrainId = string.Empty;

	private GameObject minigameScenario = null;
	private MiniGameScenarioReferencesController _transformReferences = null;

	/// <summary>
	/// Keys are x positions of chunk edges in the scenario's local space and values are ground
	/// heights there. It is filled by SetChunkImageOffsets and recreated on each Init, so a second
	/// Init does not hit duplicate keys from the first.
	/// </summary>
	private Dictionary<float, float> _minigameHeightOffset = null;

	/// <summary>
	/// Stack of camera background colors, seeded with the scenario sky color. ChangeLevelBgColor
	/// pushes and removes entries, and currentValue is the color to return to once an entry is
	/// removed.
	/// </summary>
	private GenericStackManager<Color> skyBgColors = null;

	public Player heroPlayer;
	public Player enemyPlayer;

	public List<DeckCharacter> deckButtonsList = null;

	public TowerEntity heroTower;
	public TowerEntity enemyTower;

	/// <summary>
	/// Character ids whose sounds PreloadSounds loads. Init resets it to empty, so the
	/// PreloadSounds call inside Init handles only tower sounds until CreateEntitiesList fills the
	/// list.
	/// </summary>
	private List<string> _entitiesId;

	private string musicClipName;
	private string musicVictoryFanfareName;
	private string musicDefeatFanfareName;
	/// <summary>
	/// Keys into soundAssetsDM that PreloadFanfaresMusic resolves to clip names; PlayFanfareMusic
	/// also prints them in its warning.
	/// </summary>
	private const string musicVictoryFanfareId = "MUS0351";
	private const string musicDefeatFanfareId = "MUS0352";

	/// <summary>
	/// Lets ChangeLevelBgColor coroutines that overlap take turns: only one runs a fade or edits
	/// skyBgColors at a time.
	/// </summary>
	private bool isDoingColorBgChange = false;

	private TowerDefinition enemyTowerDefinition = null;

	/// <summary>
	/// Bundle id taken from the terrain data; -1 tells LoadScenario to load the prefab from
	/// Resources instead of an asset bundle.
	/// </summary>
	private int abId;
	private string terrainPrefabName = null;

	private string musicSoundAssetsId = null;
	#endregion

	#region Properties
	/// <summary>
	/// Looked up lazily from the loaded scenario and cached. Before LoadScenario has set
	/// minigameScenario, it logs an error and returns null, and callers use the result without a
	/// null check.
	/// </summary>
	public MiniGameScenarioReferencesController transformReferences
	{
		get {
			if(_transformReferences == null)
			{
				if(minigameScenario != null)
				{
					_transformReferences = minigameScenario.GetComponent<MiniGameScenarioReferencesController>();
				}
				else
				{
					Log.Error("LevelManager.ConfigureSpawnPoints: minigameScenario undefined");
				}
			}
			return _transformReferences;
		}
	}
	public GameType type
	{
		get { return _type; }
	}
	
	public Dictionary<float, float> minigameHeightOffset
	{
		get { return _minigameHeightOffset; }
	}
	
	public List<string> entitiesId
	{
		get { return _entitiesId; }
	}
	#endregion

	#region Initialize
	/// <summary>
	/// The order matters: ConfigureGameDataSource fills abId, terrainPrefabName and
	/// musicSoundAssetsId for LoadScenario. CreatePlayers needs the scenario's tower transforms.
	/// PreloadSounds needs enemyTowerDefinition.
	/// </summary>
	public IEnumerator Init(GameType gameType, string terrainId, TowerDefinition enemyTowerDef)
	{
		this._type = gameType;
		this._terrainId = terrainId;

		this._minigameHeightOffset = new Dictionary<float, float>();
		this._entitiesId = new List<string> ();

		enemyTowerDefinition = enemyTowerDef;

		ConfigureGameDataSource ();

		yield return StartCoroutine(LoadScenario());

		yield return StartCoroutine (CreatePlayers ());

		yield return StartCoroutine (PreloadSounds ());
		yield return StartCoroutine(PreloadFanfaresMusic());

		yield break;
	}

	/// <summary>
	/// On an unknown terrain id it only logs; abId, terrainPrefabName and musicSoundAssetsId keep
	/// whatever values they already held.
	/// </summary>
	void ConfigureGameDataSource()
	{
		TerrainDM terrainData;
		if(ClientDataModel.current.terrainsDM.TryGetValue(_terrainId, out terrainData))
		{
			abId = terrainData.bundleId;
			terrainPrefabName = terrainData.terrainPrefab;
			musicSoundAssetsId = terrainData.music_soundAssetId;
			return;
		}
		Log.Error("LevelManager.LoadScenario terrainID undefined ! Check ClientDataModel.current.terrainsDM, id: " + _terrainId);
	}

	IEnumerator LoadScenario()
	{
		if(abId == -1)
		{
			// Resources.Load takes a path without the file extension, so for example
			// "Stages/Hill.prefab" becomes "Stages/Hill".
			GameObject prefab = Resources.Load(terrainPrefabName.Replace(".prefab", string.Empty), typeof(GameObject)) as GameObject;
			minigameScenario = Instantiate(prefab);
			minigameScenario.name = "ScenarioContainer";
			minigameScenario.transform.SetParent(minigameContainer.transform);
			minigameScenario.transform.localScale = Vector3.one;
		}
		else
		{
			yield return StartCoroutine(LoadStagePrefabFromAB(terrainPrefabName, abId));
		}
		// Stage music is optional: with no music id, musicClipName stays unset and nothing is
		// loaded.
		if(!string.IsNullOrEmpty(musicSoundAssetsId))
		{
			SoundAssetDM musicSoundAssetData = new SoundAssetDM();

			// When the id is missing, the lookup leaves musicSoundAssetData null and no stage music
			// is loaded.
			if(!ClientDataModel.current.soundAssetsDM.TryGetValue(musicSoundAssetsId, out musicSoundAssetData))
			{
				Log.Error("Missing music soundAssetId in _terrainId id: " + _terrainId);
			}
			else
			{
				musicClipName = musicSoundAssetData.soundAssetName;
				yield return StartCoroutine(AudioManager.instance.LoadSound(musicSoundAssetData.soundAssetName, musicSoundAssetData.soundAssetBundleId));
			}
		}

		// Starts the scroll view at the horizontal middle of the scenario.
		transformReferences.scRect.horizontalNormalizedPosition = 0.5f;

		// Both calls read transformReferences, so they must follow the prefab load above.
		SetChunkImageOffsets ();

		SetSkyAndGroundColor ();

		yield return null;
	}

	IEnumerator PreloadFanfaresMusic()
	{
		// The victory fanfare loads first, then the defeat one; each stores its clip name in its
		// own field for PlayFanfareMusic.
		yield return StartCoroutine(LoadSound(musicVictoryFanfareId, true));
		yield return StartCoroutine(LoadSound(musicDefeatFanfareId, false));
	}

	/// <summary>
	/// When the id is missing from soundAssetsDM it logs and stops, leaving the matching fanfare
	/// name unset, so PlayFanfareMusic later warns instead of playing.
	/// </summary>
	IEnumerator LoadSound(string musicSoundId, bool isForVictory)
	{
		if(!string.IsNullOrEmpty(musicSoundId))
		{
			SoundAssetDM musicSoundAssetData = new SoundAssetDM();

			if(!ClientDataModel.current.soundAssetsDM.TryGetValue(musicSoundId, out musicSoundAssetData))
			{
				Log.Error("Missing music fanfare for id: " + musicSoundId);
				yield break;
			}

			if (isForVictory) {
				musicVictoryFanfareName = musicSoundAssetData.soundAssetName;
			} else {
				musicDefeatFanfareName = musicSoundAssetData.soundAssetName;
			}

			yield return StartCoroutine(AudioManager.instance.LoadSound(musicSoundAssetData.soundAssetName, musicSoundAssetData.soundAssetBundleId));
		}
	}

	/// <summary>
	/// A temporary GameObject with a RectTransform, placed under minigameContainer, hosts a
	/// PrefabProxy that loads the prefab from the bundle. The loaded instance is renamed, moved
	/// under minigameContainer and set to local position zero before the proxy object is destroyed.
	/// </summary>
	IEnumerator LoadStagePrefabFromAB(string prefabName, int aBundleId)
	{
		GameObject prefabProxy = new GameObject();
		RectTransform rectT = prefabProxy.AddComponent<RectTransform>();

		rectT.transform.SetParent(minigameContainer.transform);
		rectT.transform.localScale = Vector3.one;
		
		PrefabProxy pProxyComponent = prefabProxy.AddComponent<PrefabProxy>();
		
		yield return StartCoroutine(pProxyComponent.ChangeAssetCoroutine(prefabName, aBundleId));
		
		pProxyComponent.Prefab.name = "ScenarioContainer";
		minigameScenario = pProxyComponent.Prefab;
		pProxyComponent.Prefab.transform.SetParent(minigameContainer.transform);
		minigameScenario.transform.localPosition = Vector3.zero;

		Destroy(prefabProxy);

		yield return null;
	}

	/// <summary>
	/// Builds the enemy tower from the definition passed to Init. Configure comes first, then
	/// assets load, then the tower is placed at the scenario's enemy transforms, and the skill is
	/// set last.
	/// </summary>
	IEnumerator ConfigureStageTower()
	{
		Transform towerTT = transformReferences.enemyTowerTransform;
		Transform spawnTT = transformReferences.enemiesTransform;

		this.enemyTower = EntityFactory.instance.CreateEntity<TowerEntity>();
		this.enemyTower.Configure (enemyTowerDefinition, Team.ENEMY);
		yield return StartCoroutine(this.enemyTower.LoadAssets());
		this.enemyTower.ConfigureTransform(towerTT, spawnTT);
		yield return StartCoroutine (this.enemyTower.SetSkill ());
	}


	/// <summary>
	/// The hero tower is the user's current tower, looked up in ownedTowers by currentTowerId, and
	/// goes through the same four steps as the enemy tower.
	/// </summary>
	IEnumerator ConfigureHeroTower()
	{
		Transform towerTT = transformReferences.heroTowerTransform;
		Transform spawnTT = transformReferences.heroesTransform;
		this.heroTower = EntityFactory.instance.CreateEntity<TowerEntity>();

		TowerDefinition td = UserProfileManager.instance.userProfile.ownedTowers [UserProfileManager.instance.userProfile.currentTowerId];

		this.heroTower.Configure (td, Team.HERO);
		yield return StartCoroutine(this.heroTower.LoadAssets());
		this.heroTower.ConfigureTransform(towerTT, spawnTT);
		yield return StartCoroutine (this.heroTower.SetSkill ());
	}

	/// <summary>
	/// Starts the UI setup without waiting for it; heroTower and enemyTower must already exist from
	/// CreatePlayers.
	/// </summary>
	public void ConfigureTowerUIElements(TowerHpBarController playerTowerHpBar, TowerHpBarController enemyTowerHpBar, GameObject playerProfileImgObject, GameObject enemyProfileImgObject){
		StartCoroutine (ConfigurePlayersUI (playerTowerHpBar, enemyTowerHpBar, playerProfileImgObject, enemyProfileImgObject));
	}

	/// <summary>
	/// The HP bar parents are shown only after the enemy picture request returns and a further 0.5
	/// s. If no sprite comes back, the enemy picture object is hidden instead.
	/// </summary>
	IEnumerator ConfigurePlayersUI(TowerHpBarController playerTowerHpBar, TowerHpBarController enemyTowerHpBar, GameObject playerProfileImgObject, GameObject enemyProfileImgObject) {
		this.heroTower.ConfigureHPBar(playerTowerHpBar);
		this.enemyTower.ConfigureHPBar(enemyTowerHpBar);

		AssetInstantiatorHelper.instance.ConfigureUserPicture (playerProfileImgObject.GetComponent<Image> (), true);

		yield return StartCoroutine (PlayerProfileUtil.instance.GetPlayerSprite (MinigameManager.instance.model.enemyPicUrl, (Sprite _sprite) => {
			if(_sprite != null){
				enemyProfileImgObject.GetComponent<Image> ().overrideSprite = _sprite;
			} else {
				enemyProfileImgObject.SetActive(false);
			}
		}));

		yield return new WaitForSeconds (0.5f);

		playerTowerHpBar.transform.parent.gameObject.SetActive (true);
		enemyTowerHpBar.transform.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// The hero tower is built before the enemy tower. Game types other than the two handled leave
	/// both players null.
	/// </summary>
	IEnumerator CreatePlayers()
	{
		CleanPlayers();
		CleanEntities ();
		yield return StartCoroutine(ConfigureHeroTower());
		yield return StartCoroutine(ConfigureStageTower());

		switch(type)
		{
		case GameType.PLAYER_VS_WAVE:
			heroPlayer = new HumanPlayer(Team.HERO, heroTower);
			heroPlayer.resourceController = resourceButtonController;
			heroPlayer.towerSkillController = LevelManager.instance.towerSkillButtonController;
			
			// deckButtonsList must be assigned before Init. Deck order matters because
			// DeactivateCooldownReduction matches indexes to deck entries by position.
			foreach(var dc in deckButtonsList)
			{
				heroPlayer.deck.Add(dc);
			}
			
			enemyPlayer = new WavePlayer(Team.ENEMY, enemyTower);
		break;
		case GameType.PLAYER_VS_CPU:
			heroPlayer = new HumanPlayer(Team.HERO, heroTower);
			heroPlayer.resourceController = resourceButtonController;
			heroPlayer.towerSkillController = LevelManager.instance.towerSkillButtonController;
			
			foreach(var dc in deckButtonsList)
			{
				heroPlayer.deck.Add(dc);
			}
			
			enemyPlayer = new CPUPlayer(Team.ENEMY, enemyTower);
			// The CPU player gets virtual controllers as components on this GameObject instead of
			// UI buttons.
			enemyPlayer.resourceController = this.gameObject.AddComponent<VirtualResourceButtonController>();
			enemyPlayer.towerSkillController = this.gameObject.AddComponent<VirtualTowerSkillButtonController>();

			for(int i = 0; i < MinigameManager.instance.model.enemyDeck.Length; i++)
			{
				// One child GameObject per enemy deck entry. Configure runs on the character's own
				// coroutine and is not awaited before the AI starts.
				GameObject virtualDeckCharGO = new GameObject("VirtualDeckCharacter");
				virtualDeckCharGO.transform.parent = this.gameObject.transform;
				VirtualDeckCharacter vdc = virtualDeckCharGO.AddComponent<VirtualDeckCharacter>();
				vdc.StartCoroutine(vdc.Configure(MinigameManager.instance.model.enemyDeck[i]));
				enemyPlayer.deck.Add(vdc);
			}

			StartCoroutine(IA.instance.Init(enemyPlayer));
			MiniGameDebugUILogic.instance.Init(enemyPlayer, MinigameManager.instance.model.enemyDeckPower);
			StartCoroutine(IATower.instance.Init(enemyPlayer));

		break;
		}
		
		yield return null;
	}

	/// <summary>
	/// Each call appends to entitiesId, and only Init resets it. Enemy ids are added without a
	/// duplicate check, while hero ids are skipped if already present; the sounds are then
	/// preloaded again.
	/// </summary>
	public IEnumerator CreateEntitiesList()
	{
		if (type == GameType.PLAYER_VS_WAVE)
		{
			entitiesId.AddRange(WaveManager.instance.monsterIdsList);
		}

		if (type == GameType.PLAYER_VS_CPU)
		{
			for(int i = 0; i < MinigameManager.instance.model.enemyDeck.Length; i++)
			{
				entitiesId.Add(MinigameManager.instance.model.enemyDeck[i].characterId);
			}
		}

		string[] deck = UserProfileManager.instance.userProfile.deck;
		string heroId = string.Empty;
		for(int i = 0; i < deck.Length; i++)
		{
			// Empty deck slots are skipped; each filled slot is a key into ownedCharacters, which
			// gives the character id.
			if(!string.IsNullOrEmpty(deck[i]))
			{
				heroId = UserProfileManager.instance.userProfile.ownedCharacters[deck[i]].characterId;
				if(!entitiesId.Contains(heroId))
				{
					entitiesId.Add(heroId);
				}
			}
		}
		yield return StartCoroutine (PreloadSounds());
		yield break;
	}

	/// <summary>
	/// Each id is looked up among heroes first, then monsters. It is then mapped to its sfx set,
	/// whose seven sound ids are preloaded. Preloaded elements are recycled after each character
	/// and again after the towers.
	/// </summary>
	IEnumerator PreloadSounds()
	{
		CharacterDM cDM = null;
		SfxCharactersDM sfxCDM = null;
		for(int i = 0; i < entitiesId.Count; i++)
		{
			string entityId = entitiesId[i];
			if(!ClientDataModel.current.heroesDM.TryGetValue(entityId, out cDM))
			{
				ClientDataModel.current.monstersDM.TryGetValue(entityId, out cDM);
			}

			if(cDM == null)
			{
				Log.Error("Wrong entity Id! Cannot find the right Character DM with entityId='" + entityId + "'");
			}
			else if(!ClientDataModel.current.sfxCharactersDM.TryGetValue(cDM.sfxCharactersId, out sfxCDM))
			{
				Log.Error("Wrong sfxCharactersId! Cannot find the right sfxCharacters DM!");
			}
			else
			{
				PreloadSoundAssetId(sfxCDM.attack_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.death_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.idle_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.knockBack_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.spawn_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.victory_soundAssetsId);
				PreloadSoundAssetId(sfxCDM.walk_soundAssetsId);
				AudioFactory.instance.RecyclePreloadedElements();
			}
		}

		// Preload the SfxTowerDM for hero and enemy
		TowerDefinition td = UserProfileManager.instance.userProfile.ownedTowers[UserProfileManager.instance.userProfile.currentTowerId];
		SfxTowerDM towerDM = null;
		if (ClientDataModel.current.sfxTowerDM.TryGetValue(td.towerDM.sfxTowerId, out towerDM)) {
			PreloadSoundAssetId(towerDM.getHit_soundAssetsId);
		}

		// This single-argument lookup yields the entry or null, and null is handled by the else
		// branch.
		SfxTowerDM sfxTowerDM = ClientDataModel.current.sfxTowerDM.TryGetValue(enemyTowerDefinition.towerDM.sfxTowerId);
		if (sfxTowerDM != null) {
			PreloadSoundAssetId(sfxTowerDM.getHit_soundAssetsId);
		} else {
			Log.Error("No SfxTowerDM found for sfxTowerId {0} in enemy tower definition (towerId {1})", enemyTowerDefinition.towerDM.sfxTowerId, enemyTowerDefinition.towerId);
		}
		AudioFactory.instance.RecyclePreloadedElements();
		yield break;
	}

	/// <summary>
	/// Null or empty ids, and ids absent from soundAssetsDM, are skipped without logging.
	/// </summary>
	void PreloadSoundAssetId(string saId)
	{
		if(!string.IsNullOrEmpty(saId))
		{
			SoundAssetDM soundAssetDM = new SoundAssetDM();
			if(ClientDataModel.current.soundAssetsDM.TryGetValue(saId, out soundAssetDM))
			{
				AudioFactory.instance.PreloadSoundAssets(soundAssetDM);
			}
		}
	}
	#endregion
	#region GameLogic
	public void PlayStageMusic()
	{
		AudioManager.instance.PlayMusic(musicClipName);
	}

	public void PlayFanfareMusic(bool isVictory)
	{
		// The names come from LoadSound; they stay unset when a fanfare id is missing from
		// soundAssetsDM.
		string musicSoundAssetId = (isVictory == true) ? musicVictoryFanfareName : musicDefeatFanfareName;

		if (string.IsNullOrEmpty(musicSoundAssetId)) {
			Log.Warning ("Impossible to play fanfare music as asset was not found. Check music ids {0} and {1}.", musicVictoryFanfareId, musicDefeatFanfareId);
			return;
		}
		AudioManager.instance.PlayMusic(musicSoundAssetId);
	}

	public void StopStageMusic()
	{
		AudioManager.instance.StopMusic();
	}
	
	/// <summary>
	/// Uses the same musicClipName that PlayStageMusic played; it is unset when the terrain has no
	/// music.
	/// </summary>
	public void UnloadStageMusic()
	{
		AudioManager.instance.UnloadSoundFromAudioPool(musicClipName);
	}

	private void CleanPlayers()
	{
		if(heroPlayer != null)
		{
			heroPlayer = null;
		}
		if(enemyPlayer != null)
		{
			enemyPlayer = null;
		}
	}
	
	/// <summary>
	/// Returns the player on the given side, or null for any other Team value.
	/// </summary>
	public Player GetPlayer(Team myTeam)
	{
		if (myTeam == Team.HERO)
		{
			return heroPlayer;
		}
		if (myTeam == Team.ENEMY)
		{
			return enemyPlayer;
		}
		return null;
	}

	/// <summary>
	/// Returns the opposing player, or null for any other Team value.
	/// </summary>
	public Player GetEnemyPlayer(Team myTeam)
	{
		if (myTeam == Team.HERO)
		{
			return enemyPlayer;
		}
		if (myTeam == Team.ENEMY)
		{
			return heroPlayer;
		}
		return null;
	}

	void CleanEntities()
	{
	}

	/// <summary>
	/// The last two characters of each chunk sprite name are parsed as a chunk type from 1 to 6.
	/// Each type sets a height at the chunk's left edge (parent x minus 256) and/or its right edge
	/// (parent x). For example, type 5 with parent x 512 adds {256: 0, 512: 50}.
	/// </summary>
	void SetChunkImageOffsets()
	{
		for(int index = 0; index < transformReferences.sortedChunksImages.Length; index++)
		{
			string chunkName = transformReferences.sortedChunksImages[index].sprite.name;
			chunkName = chunkName.Substring(chunkName.Length - 2);

			int parsedIndex = -1;
			// When parsing fails, parsedIndex ends as 0, which falls to the default case, logs,
			// and adds no offsets.
			int.TryParse (chunkName, out parsedIndex);

			float heightLeft = -1f;
			float heightRight = -1f;
			
			switch (parsedIndex)
			{
				case 1:	heightLeft = 0f; 	break;
				case 2:	heightLeft = 50f; 	break;
				case 3:	heightLeft = 50f; 	break;
				case 4:	heightLeft = 0f; 	break;
				case 5:	heightLeft = 0f;
						heightRight = 50f; 	break;
				case 6:	heightLeft = 50f;
						heightRight = 0f; 	break;
				default:
					Log.Error("Cannot parse a valid int from chunk image!!");
				break;
			}

			float chunkLeftX = transformReferences.sortedChunksImages[index].transform.parent.transform.localPosition.x;
			if(heightLeft >= 0)
				_minigameHeightOffset.Add(chunkLeftX - 256f, heightLeft);
			if(heightRight >= 0)
				_minigameHeightOffset.Add(chunkLeftX, heightRight);
		}
		
		Log.Debug("Chunk image offset done!");
	}
	
	void SetSkyAndGroundColor()
	{
		miniGameSceneController.groundScenarioImage.color = transformReferences.groundColor;
		miniGameSceneController.minigameCamera.backgroundColor = transformReferences.skyColor;
		
		// The scenario sky color becomes the bottom of the stack, which fade-outs fall back to
		// once all temporary colors are removed.
		skyBgColors = new GenericStackManager<Color>(miniGameSceneController.minigameCamera.backgroundColor);
	}

	/// <summary>
	/// Waits its turn on isDoingColorBgChange, fades the camera to color linearly, and pushes color
	/// onto skyBgColors. It then releases the flag during the active wait. Afterwards it takes the
	/// flag again, removes only its own entry by index, and fades to whatever color is now on top,
	/// which may belong to another change still running. A duration of 0 or less skips the tween
	/// and sets the color at once.
	/// </summary>
	public IEnumerator ChangeLevelBgColor(Color color, float fadeInDuration, float activeDuration, float fadeOutDuration)
	{
		while(isDoingColorBgChange){
			yield return null;
		}
		isDoingColorBgChange = true;

		if (fadeInDuration > 0) {
			Tweener fadeInTween = HOTween.To (miniGameSceneController.minigameCamera, fadeInDuration, new TweenParms().Prop("backgroundColor", color).Ease(EaseType.Linear));
			yield return StartCoroutine (fadeInTween.WaitForCompletion());
		}
		
		miniGameSceneController.minigameCamera.backgroundColor = color;
		ulong colorIndex = skyBgColors.PushItem(color);
		isDoingColorBgChange = false;

		yield return StartCoroutine(MiniGameRealTime.instance.Wait(activeDuration));

		while(isDoingColorBgChange){
			yield return null;
		}
		isDoingColorBgChange = true;

		skyBgColors.RemoveItem(colorIndex);

		if (fadeOutDuration > 0) {
			Tweener fadeOutTween = HOTween.To (miniGameSceneController.minigameCamera, fadeOutDuration, new TweenParms().Prop("backgroundColor", skyBgColors.currentValue).Ease(EaseType.Linear));
			yield return StartCoroutine (fadeOutTween.WaitForCompletion());
		}
		
		miniGameSceneController.minigameCamera.backgroundColor = skyBgColors.currentValue;
		isDoingColorBgChange = false;
	}


    /// <summary>
    /// Returns one index per deck entry, in deck order; any other team value gives an empty list.
    /// For ENEMY, each deck entry is cast to VirtualDeckCharacter.
    /// </summary>
    public List<ulong> ActivateCooldownReduction(Team team, float cooldownRatio)
    {
        List<ulong> cooldownIndexes = new List<ulong>();

        switch(team)
        {
            case Team.HERO:
                foreach(DeckCharacter dc in heroPlayer.deck)
                {
                    cooldownIndexes.Add(dc.ActivateCooldownReduction(cooldownRatio));
                }
                break;
            case Team.ENEMY:
                foreach(VirtualDeckCharacter vdc in enemyPlayer.deck)
                {
                    cooldownIndexes.Add(vdc.ActivateCooldownReduction(cooldownRatio));
                }
                break;
        }

        return cooldownIndexes;
    }

    /// <summary>
    /// Returns the controller's override index for the given team, or 0 for any other team value.
    /// </summary>
    public ulong ActivateEnergyProductionIncrease(Team team, float energyProductionIncrease)
    {
        switch(team)
        {
            case Team.HERO:
                return heroPlayer.resourceController.ActiveOverridePower(energyProductionIncrease);
            case Team.ENEMY:
                return enemyPlayer.resourceController.ActiveOverridePower(energyProductionIncrease);
            default:
                return 0;
        }
    }

    /// <summary>
    /// indexes[i] is matched with deck[i], so the list must come from ActivateCooldownReduction for
    /// the same team, with the deck unchanged. Once one deactivation returns false, the &amp;&amp;
    /// stops calling Deactivate for the remaining entries, and false is returned.
    /// </summary>
    public bool DeactivateCooldownReduction(Team team, List<ulong> indexes)
    {
        bool success = true;
        for(int i = 0, count = indexes.Count; i < count; ++i)
        {
            switch(team)
            {
                case Team.HERO:
                    if(success && !heroPlayer.deck[i].DeactivateCooldownReduction(indexes[i]))
                    {
                        success = false;
                    }
                    break;
                case Team.ENEMY:
                    if(success && !enemyPlayer.deck[i].DeactivateCooldownReduction(indexes[i]))
                    {
                        success = false;
                    }
                    break;
            }
        }

        return success;
    }

    /// <summary>
    /// The index must be the one ActivateEnergyProductionIncrease returned for this team; any other
    /// team value gives false.
    /// </summary>
    public bool DeactivateEnergyProductionIncrease(Team team, ulong index)
    {
        switch(team)
        {
            case Team.HERO:
                return heroPlayer.resourceController.DeactiveOverridePower(index);
            case Team.ENEMY:
                return enemyPlayer.resourceController.DeactiveOverridePower(index);
            default:
                return false;
        }
    }
    #endregion
}
