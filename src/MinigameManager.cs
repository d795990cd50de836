/*
 * Boots a battle scene, runs it, and winds it down. Init is a coroutine that stores the scene
 * model, snapshots the player's pre-battle profile values and freezes minigame time. It then
 * brings up the level, waves (wave mode only), entities, asset pools, loot, power buttons and the
 * stat pool in that order, advancing bootStatus as it goes. KickOff later unfreezes time and marks
 * the level STARTED. End runs once, stops the battle timer and plays a camera settle animation
 * before showing the win or lose screen, while the report built at boot is sent by ReportAnalytics
 * with before/after profile deltas.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class MinigameManager : DisposableSingleton<MinigameManager>
{
	public const string MINIGAME_LAYER = "Minigame";

	#region minigame sequence bootstraping member variables

	/// <summary>
	/// Boot stages in the order Init reaches them; a non-wave game goes from LEVEL_READY straight
	/// to ASSETS_READY, never passing through WAVES_READY.
	/// </summary>
	public enum MinigameBootStatus
	{
		NOT_STARTED = 0,
		LEVEL_READY = 1,    // Scenario and background music ready
		WAVES_READY = 2,    // Useful only for PvE battles
		ASSETS_READY = 3,   // monsters or enemies loaded, sounds loaded, loots ready, hero skills/powers loaded
		DONE = 4            // We're ready to kick off the game after user signal
	}

	/// <summary>
	/// Written only by Init; it reads DONE once the whole coroutine has finished.
	/// </summary>
	public MinigameBootStatus bootStatus;

	#endregion
	#region minigame setup model member variables

	GameType _gameType = GameType.NONE;
	public GameType gameType { get { return _gameType; } }

	MiniGameSceneModel _model;
	public MiniGameSceneModel model { get { return _model; } }

	#endregion
	#region minigame execution state variables

	public string[] playerDeck;

	// Analytics related variables
	public int lastHeroExpAmount = 0;
	public int lastHeroLevel = 0;
	/// <summary>
	/// Baselines taken in Init; SendAnalytics subtracts lastHeroExpAmount and lastArenaTokens from
	/// the current profile values to report what this battle earned.
	/// </summary>
	public int lastArenaTokens = 0;

	/// <summary>
	/// Set by End and never reset in this class, so any later End call returns immediately.
	/// </summary>
	public bool battleEnded = false;

	/// <summary>
	/// A team's flag is true between ApplyCooldownReduction and a successful
	/// DeactivateCooldownReduction for that team; energy production calls do not touch these flags.
	/// </summary>
	bool _overdriveHeroPowerActive = false;
	bool _overdriveEnemyPowerActive = false;

	public bool overdriveHeroPowerActive { get { return _overdriveHeroPowerActive; } }
	public bool overdriveEnemyPowerActive { get { return _overdriveEnemyPowerActive; } }
	#endregion

	#region minigame social member variables
	/// <summary>
	/// Keyed by characterId; WaveManager looks scheduled monster ids up here, so a monster whose id
	/// is not in the enemy deck is never spawned.
	/// </summary>
	public Dictionary<string, CharacterDefinition> enemyDeckCharacterMap;
	#endregion
	#region minigame //UI elements
	public GameObject minigameNumberStatPrefab; //Prefab of numeric stats during a game (like damage done, recevied, absorbed, etc)
	public GameObject minigameNumberStatContainer; //place to render all Numeric stats on scene
	/// <summary>
	/// Init replaces this with the model's list, and entry i configures powerButtons[i].
	/// </summary>
	public List<string> powers = new List<string>();
	public List<PowerButtonController> powerButtons = new List<PowerButtonController>();
	public MinigameNumberStatPool minigameNumberStatPool = new MinigameNumberStatPool();
	#endregion

	/// <summary>
	/// Created in PrepareAnalytics near the end of Init; End, SpawnManager's deploy counters and
	/// SendAnalytics all write into it, so they rely on Init having got that far.
	/// </summary>
	public ReportingUtils.PveBattleEndReport minigameReportGatherer;

	#region minigame sequence bootstraping

	/// <summary>
	/// Must run as a coroutine to completion before KickOff; each sub-initialisation is awaited in
	/// turn so later steps can use what earlier ones built.
	/// </summary>
	public IEnumerator Init(MiniGameSceneModel model)
	{
		_model = model;

		enemyDeckCharacterMap = new Dictionary<string, CharacterDefinition>();

		// Dictionary.Add throws on a repeated key, so the enemy deck cannot list the same
		// characterId twice.
		foreach (var charDef in _model.enemyDeck)
		{
			enemyDeckCharacterMap.Add(charDef.characterId, charDef);
		}

		// track these before the battle has started
		lastHeroExpAmount = UserProfileManager.instance.userProfile.basicUserData.exp;
		lastHeroLevel = UserProfileManager.instance.userProfile.basicUserData.level;
		lastArenaTokens = UserProfileManager.instance.userProfile.GetCurrencyTokenAmount();

		// store an static list of the cards that the player has to use them during
		// the entire scene
		playerDeck = UserProfileManager.instance.userProfile.deck;

		// freeze the game to be kicked off from the UI when the start/buy banners finish
		// showing up.
		MiniGameRealTime.instance.timeScale = 0;

		// pass the power items array to the manager
		powers = model.powers;

		_gameType = model.gameType;

		// The level comes first because later steps read LevelManager state: the entity list, the
		// transform references used for pinch zoom, and heroTower in PrepareAnalytics.
		yield return StartCoroutine(LevelManager.instance.Init(gameType, model.terrainId, model.stageDef.opponentTower));
		bootStatus = MinigameBootStatus.LEVEL_READY;

		// Only wave battles build a spawn schedule; other game types stay at LEVEL_READY until
		// assets are loaded.
		if (gameType == GameType.PLAYER_VS_WAVE)
		{
			yield return StartCoroutine(WaveManager.instance.Init());
			bootStatus = MinigameBootStatus.WAVES_READY;
		}

		yield return StartCoroutine(LevelManager.instance.CreateEntitiesList());
		yield return StartCoroutine(AssetsPoolManager.instance.Init(gameType));

		// Loot has to be loaded before PrepareAnalytics, which copies LootManager.stageLoots into
		// the report.
		yield return StartCoroutine(LootManager.instance.Init(model.stageDef.loots));

		bootStatus = MinigameBootStatus.ASSETS_READY;

		// Buttons beyond the number of powers are configured with null; for example 3 buttons and
		// 2 powers give powers[0], powers[1], then null. If powers is null, every non-null button
		// gets null.
		for (var i = 0; i < powerButtons.Count; i++)
		{
			if (powers != null && powers.Count > i)
			{
				yield return StartCoroutine(powerButtons[i].Configure(powers[i]));
			}
			else if (powerButtons[i] != null)
			{
				yield return StartCoroutine(powerButtons[i].Configure(null));
			}
		}

		yield return StartCoroutine(minigameNumberStatPool.Init());

		//Kill pinch zoom
		PinchZoom fgZoom = LevelManager.instance.transformReferences.ForegroundElementsTransform.gameObject.GetComponent<PinchZoom>();
		PinchZoom bgZoom = LevelManager.instance.transformReferences.BackgroundElementsTransform.gameObject.GetComponent<PinchZoom>();
		// Both the foreground and background layers are put at their zoomed-out limit before play
		// begins.
		fgZoom.SetOnMaxZoomOut();
		bgZoom.SetOnMaxZoomOut();

		// Placed after level and loot setup because the report reads heroTower and stageLoots.
		PrepareAnalytics();

		//Init the post battle screen
		PostBattleScreenManager.instance.Init(_gameType);

		// Update to 10 EPS after starting the battle
		EventInputSystem.instance.SetInputActionsPerSecond(10);

		bootStatus = MinigameBootStatus.DONE;
		yield break;
	}

	/// <summary>
	/// Called from outside once the start banners finish; SpawnManager and WaveManager hold back
	/// until minigame time runs or the level is STARTED, so nothing spawns before this.
	/// </summary>
	public void KickOff()
	{
		LevelManager.instance.status = LevelManager.LevelStatus.STARTED;
		MiniGameRealTime.instance.timeScale = 1;
	}

	#endregion

	#region minigame ending sequence

	/// <summary>
	/// Calls after the first are ignored. Only the battle timer stops here; the overall stopWatch
	/// keeps running until SendAnalytics.
	/// </summary>
	public void End(bool heroWon)
	{
		// guard for exclusive run of this function
		if (battleEnded)
		{
			return;
		}

		// update ending state
		battleEnded = true;
		minigameReportGatherer.battleStopWatch.Stop();
		minigameReportGatherer.isVictory = heroWon;

		//PREVENT DRAG GESTURE TO MOCK UP STOP POSITION
		LevelManager.instance.transformReferences.scRect.elasticity = 0;

		StartCoroutine(EndCoroutine(heroWon));
	}

	/// <summary>
	/// Lasts about one second of Unity frame time: each frame lerps both layer scales from their
	/// current value toward one and the scroll position toward the winner's end, then scrolling is
	/// disabled and, two seconds later, the result screen opens.
	/// </summary>
	public IEnumerator EndCoroutine(bool heroWon)
	{
		LevelManager.instance.StopStageMusic();

		//SCALE TO MOCK UP STOP POSITION
		float currentTime = 0;
		Vector3 initialScale = LevelManager.instance.transformReferences.ForegroundElementsTransform.localScale;
		Vector3 finalScale = Vector3.one;

		//POSITION
		float initialNormalizedPosition = LevelManager.instance.transformReferences.scRect.horizontalNormalizedPosition;
		// A hero win scrolls to the right end (1) and a loss to the left end (0).
		float finalNormalizedPosition = heroWon ? 1 : 0;

		//LERP MOTION IN TIME
		while (currentTime < 1f)
		{
			LevelManager.instance.transformReferences.ForegroundElementsTransform.localScale = Vector3.Lerp(initialScale, finalScale, currentTime / 1f);
			LevelManager.instance.transformReferences.BackgroundElementsTransform.localScale = Vector3.Lerp(initialScale, finalScale, currentTime / 1f);
			LevelManager.instance.transformReferences.scRect.horizontalNormalizedPosition = Mathf.Lerp(initialNormalizedPosition, finalNormalizedPosition, currentTime / 1f);

			currentTime += Time.deltaTime;
			yield return null;
		}

		//BLOCK SCROLL
		LevelManager.instance.transformReferences.scRect.enabled = false;

		//TIME TO KICK ON FINAL SCREEN
		yield return new WaitForSeconds(2);

		// The loop exits before t reaches exactly 1, so the final values are set explicitly here.
		LevelManager.instance.transformReferences.ForegroundElementsTransform.localScale = Vector3.one;
		LevelManager.instance.transformReferences.BackgroundElementsTransform.localScale = Vector3.one;
		LevelManager.instance.transformReferences.scRect.horizontalNormalizedPosition = finalNormalizedPosition;

		if (heroWon)
		{
			PostBattleScreenManager.instance.winController.gameObject.SetActive(true);
		}
		else
		{
			PostBattleScreenManager.instance.loseController.gameObject.SetActive(true);
		}

		// Music is stopped at the start of the coroutine but only unloaded after the result screen
		// is shown.
		LevelManager.instance.UnloadStageMusic();
	}

	#endregion

	/// <summary>
	/// Sets the team's overdrive flag and returns the index list LevelManager hands back; callers
	/// pass that list to DeactivateCooldownReduction to undo it. Teams other than HERO and ENEMY
	/// set no flag.
	/// </summary>
	public List<ulong> ApplyCooldownReduction(Team team, float cooldownRatio)
	{
		if (team == Team.ENEMY)
		{
			_overdriveEnemyPowerActive = true;
		}
		else if (team == Team.HERO)
		{
			_overdriveHeroPowerActive = true;
		}

		return LevelManager.instance.ActivateCooldownReduction(team, cooldownRatio);
	}

	/// <summary>
	/// Unlike cooldown reduction this sets no overdrive flag; the returned index is what
	/// DeactivateEnergyProductionIncrease expects.
	/// </summary>
	public ulong ApplyEnergyProductionIncrease(Team team, float energyProductionIncrease)
	{
		return LevelManager.instance.ActivateEnergyProductionIncrease(team, energyProductionIncrease);
	}

	public bool DeactivateCooldownReduction(Team team, List<ulong> indexes)
	{
		var result = LevelManager.instance.DeactivateCooldownReduction(team, indexes);

		// The flag is only cleared when LevelManager confirms the removal.
		if (result)
		{
			if (team == Team.ENEMY)
			{
				_overdriveEnemyPowerActive = false;
			}
			else if (team == Team.HERO)
			{
				_overdriveHeroPowerActive = false;
			}
		}

		return result;
	}

	public bool DeactivateEnergyProductionIncrease(Team team, ulong index)
	{
		return LevelManager.instance.DeactivateEnergyProductionIncrease(team, index);
	}

	#region analytics
	/// <summary>
	/// Builds a fresh report for this battle; PvE battles also record chapter, stage and the daily
	/// win counts as they stand before the fight.
	/// </summary>
	void PrepareAnalytics()
	{
		minigameReportGatherer = new ReportingUtils.PveBattleEndReport();

		if (model.battleType == MiniGameBattleType.PVE)
		{
			var stageData = Singleton<MissionProgressManager>.instance.currentStagePrebattleData;
			var chapter = stageData.pveChapterDM;
			var stageDailyWinCount = Singleton<MissionProgressManager>.instance.GetStageDailyWinsCount(stageData.pveStageDataId);
			var resetDailyWins = Singleton<MissionProgressManager>.instance.GetResetTimes(stageData.pveStageDataId);

			minigameReportGatherer.chapterId = chapter.chapterId;
			minigameReportGatherer.stageDataId = stageData.pveStageDataId;
			minigameReportGatherer.currentDailyWins = stageDailyWinCount;
			minigameReportGatherer.currentResetDailyWins = resetDailyWins;
			minigameReportGatherer.fromHowToGet = Singleton<GameStateVariables>.instance.IsUsingFromDNASceneForPveStage(stageData.pveStageDataId);
		}

		minigameReportGatherer.startTimestamp = TimeUtility.DeviceTs;
		minigameReportGatherer.battleId = ReportingUtils.GetCurrentBattleId();
		minigameReportGatherer.stageRewards = LootManager.instance.stageLoots.ToArray();
		minigameReportGatherer.heroVessel = LevelManager.instance.heroTower.towerDefinition;
		minigameReportGatherer.playerDeck = UserProfileManager.instance.userProfile.GetPlayerDeck();
		minigameReportGatherer.playerDeckPower = UserProfileManager.instance.userProfile.GetDeckPower();
		minigameReportGatherer.oppDeckPower = model.enemyDeckPower;
		// battleStopWatch measures play until End stops it; stopWatch runs until SendAnalytics, so
		// it also includes the time after End until reporting.
		minigameReportGatherer.battleStopWatch = Stopwatch.StartNew();
		minigameReportGatherer.stopWatch = Stopwatch.StartNew();
		minigameReportGatherer.battleStopWatch.Start();
		minigameReportGatherer.stopWatch.Start();
	}

	/// <summary>
	/// Reads minigameReportGatherer and model, so it only works after Init has run.
	/// </summary>
	public void ReportAnalytics()
	{
		SendAnalytics();
	}

	void SendAnalytics()
	{
		minigameReportGatherer.stopWatch.Stop();
		// Current values minus pre-battle baselines give what the battle changed; for example exp
		// 1250 now and 1000 at Init gives playerEarnedXp 250.
		minigameReportGatherer.arenaPoints = UserProfileManager.instance.userProfile.basicUserData.arenaPoints - Singleton<GameStateVariables>.instance.lastPlayerArenaPoints;
		minigameReportGatherer.winStreakIni = Singleton<GameStateVariables>.instance.lastPlayerWinningStreaks;
		minigameReportGatherer.winStreakEnd = UserProfileManager.instance.userProfile.basicUserData.consecutiveWins;
		minigameReportGatherer.playerDeckPB = UserProfileManager.instance.userProfile.GetPlayerDeck();
		minigameReportGatherer.playerEarnedXp = UserProfileManager.instance.userProfile.basicUserData.exp - lastHeroExpAmount;

		if (model.battleType == MiniGameBattleType.PVE)
		{
			// currentDailyWins was read before the battle, so a win on a refillable stage adds one
			// to report the count after this battle.
			if (minigameReportGatherer.isVictory && Singleton<MissionProgressManager>.instance.IsPvEStageRefillable(minigameReportGatherer.stageDataId))
			{
				minigameReportGatherer.currentDailyWins += 1;
			}
			Reporting.PvEEnd(minigameReportGatherer);

			ReportingUtils.ClearCurrentBattleId();
			Singleton<GameStateVariables>.instance.SetFromDNASceneFlag(ItemLocation.LocationType.STAGE, false);
		}
		else if (model.battleType == MiniGameBattleType.PVP)
		{
			// Tokens are only reported for PvP, as the difference from the balance recorded in
			// Init.
			minigameReportGatherer.tokensObtained = UserProfileManager.instance.userProfile.GetCurrencyTokenAmount() - lastArenaTokens;
			Reporting.PvPEnd(minigameReportGatherer);

			ReportingUtils.ClearCurrentBattleId();
			Singleton<GameStateVariables>.instance.SetFromDNASceneFlag(ItemLocation.LocationType.ARENA, false);
		}
		else
		{
			Log.Error("SendAnalytics: Unexpected or null battleType on MiniGameSceneModel.");
		}
	}
	#endregion
}
