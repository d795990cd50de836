/*
 * Turns the current stage's waves into a queue of monster spawns sorted by time, and each frame
 * spawns through the enemy player every queued monster whose time has been reached. When the queue
 * runs dry the last wave is loaded again with its times offset by the current elapsed time, so it
 * repeats for as long as the battle lasts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WaveManager : DisposableSingleton<WaveManager>
{
	private Queue<MonsterSchedule> monsterQueue;
	private string lastWaveId;
	/// <summary>
	/// Advanced every frame by the minigame delta, whatever the level status.
	/// </summary>
	private float elapsedTime = 0.0f;
	/// <summary>
	/// Only non-null while a schedule is being built; LoadWave and LoadWaveDef append to it, so
	/// they have to be called inside InitMonsterMap or RespawnLastWave.
	/// </summary>
	private List<MonsterSchedule> monsterList;

	List<string> _monsterIdsList;

	public List<string> monsterIdsList { get { return _monsterIdsList; } }

	public IEnumerator Init()
	{
		if (LevelManager.instance.type != GameType.PLAYER_VS_WAVE)
		{
			Log.Error("Trying to initialize WaveManager in a non PLAYER_VS_WAVE mode!");
			yield break;
		}

		_monsterIdsList = new List<string>();

		yield return StartCoroutine(StartUpGame());

		yield break;
	}

	private IEnumerator StartUpGame()
	{
		InitMonsterMap();
		yield break;
	}

	/**
	 * Initialize the map of monsters and its spawn points
	 */
	public void InitMonsterMap()
	{
		monsterList = new List<MonsterSchedule> ();
		var waveIdsList = new List<string>(MissionProgressManager.instance.currentStageData.waveIds);

		// The stage needs at least one wave id; the last one is kept for respawning.
		lastWaveId = waveIdsList[waveIdsList.Count - 1];
		waveIdsList.ForEach(waveId => LoadWave(waveId));

		// Sorts by spawnTime through MonsterSchedule.CompareTo, so the queue head is the earliest
		// spawn.
		monsterList.Sort();
		monsterQueue = new Queue<MonsterSchedule>(monsterList);
		monsterList = null;
	}

	public void LoadWaveDef(WaveDefinition waveDef, float liveOffset = 0.0f)
	{
		var waveDM = ClientDataModel.current.wavesDM[waveDef.id];
		foreach (var flow in waveDef.flows)
		{
			foreach (var spawn in flow.enemySpawns)
			{
				// A nonzero liveOffset replaces the wave's configured offset rather than adding to
				// it.
				float offset = liveOffset == 0.0 ? waveDM.offset : liveOffset;
				float spawnTime = spawn.time + offset;
				string monsterId = flow.monsterId.ToString();
				monsterList.Add (new MonsterSchedule(spawnTime, monsterId, spawn.doesDropBattEnergy));

				if (!_monsterIdsList.Contains(monsterId))
				{
					_monsterIdsList.Add(monsterId);
				}
			}
		}
	}

	public void LoadWave(string waveId, float liveOffset = 0.0f)
	{
		var waveDM = ClientDataModel.current.wavesDM[waveId];
		foreach (string enemyFlowId in waveDM.enemyFlowIds)
		{
			var enemyFlowDM = ClientDataModel.current.enemyFlowsDM[enemyFlowId];
			foreach (var enemyFlowTime in enemyFlowDM.enemyFlowTimes )
			{
				// Example: a flow time of 5 in a wave with offset 10 spawns at 15; respawned with
				// liveOffset 120 it spawns at 125. Monsters loaded here never drop energy.
				float offset = liveOffset == 0.0f ? waveDM.offset : liveOffset;
				float spawnTime = enemyFlowTime.t + offset;
				string monsterId = enemyFlowDM.monsterId;
				monsterList.Add (new MonsterSchedule(spawnTime, monsterId, false));

				if (!_monsterIdsList.Contains(monsterId))
				{
					_monsterIdsList.Add(monsterId);
				}
			}
		}
	}

	public void RespawnLastWave(float currentMinigameElapsedTime)
	{
		monsterList = new List<MonsterSchedule> ();

		LoadWave(lastWaveId, currentMinigameElapsedTime);

		monsterList.Sort();
		monsterQueue = new Queue<MonsterSchedule>(monsterList);
		monsterList = null;
	}

	public List<MonsterSchedule> getPendingMonsters(float elapsedTime)
	{
		List<MonsterSchedule> pendingMonsters = new List<MonsterSchedule> ();

		// An empty queue is refilled before dequeuing, so the call that finds it empty can already
		// return the repeated wave's first monsters if their time has come.
		if(monsterQueue != null && monsterQueue.Count == 0)
		{
			RespawnLastWave(elapsedTime);
		}

		// Example: elapsed 30 with queued times 12, 30 and 31 returns the first two and leaves 31
		// queued.
		while(monsterQueue != null && monsterQueue.Count > 0 && monsterQueue.Peek().spawnTime <= elapsedTime)
		{
			pendingMonsters.Add (monsterQueue.Dequeue ());
		}

		return pendingMonsters;
	}

	void Update()
	{
		elapsedTime += Singleton<MiniGameRealTime>.instance.deltaTime;

		// Do this check here after updating the elapsedTime
		if (LevelManager.instance.status != LevelManager.LevelStatus.STARTED)
		{
			return;
		}

		List<MonsterSchedule> pendingMonsterList = getPendingMonsters(elapsedTime);
		foreach (var monsterSchedule in pendingMonsterList)
		{
			CharacterDefinition characterDefinition;
			// Ids missing from the enemy deck map are skipped; dropEnergy is written onto the
			// shared definition just before each spawn.
			if (MinigameManager.instance.enemyDeckCharacterMap.TryGetValue(monsterSchedule.monsterId, out characterDefinition))
			{
				characterDefinition.dropEnergy = monsterSchedule.dropEnergy;
				LevelManager.instance.enemyPlayer.SpawnCharacterEntity(characterDefinition);
			}
		}
	}

	/// <summary>
	/// Orders by spawnTime only, ascending.
	/// </summary>
	public class MonsterSchedule : IComparable<MonsterSchedule>
	{
		public float spawnTime;
		public string monsterId;
		public bool dropEnergy;

		public MonsterSchedule(float spawnTime, string monsterId, bool dropEnergy)
		{
			this.spawnTime = spawnTime;
			this.monsterId = monsterId;
			this.dropEnergy = dropEnergy;
		}

		public int CompareTo(MonsterSchedule other)
		{
			return this.spawnTime.CompareTo(other.spawnTime);
		}
	}
}
