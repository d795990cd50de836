/*
 * Keeps the lists of live hero and enemy character entities, spawns new characters into them, and
 * answers range queries against them and the two towers. Spawns are delayed coroutines that wait
 * for minigame time to run and the level to be STARTED, then parent the entity to its team tower's
 * spawn point and stack it by size order so same-sized characters get distinct offsets. Dying
 * entities are taken out through RemoveFromEntitiesElements, and other code reads the live lists
 * through the getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : DisposableSingleton<SpawnManager>
{
	/// <summary>
	/// Per size order, sizeOffsetList holds the base offset (first set to the size order itself)
	/// and currentSizeOffsetList the last offset handed out.
	/// </summary>
	Dictionary<float, float> sizeOffsetList = new Dictionary<float, float>();
	Dictionary<float, float> currentSizeOffsetList = new Dictionary<float, float>();
	List<Entity> heroElements = new List<Entity>(), enemyElements = new List<Entity>();
	const float GAP_BETWEEN_CHARACTERS = 0.15f;
	const float GAP_BETWEEN_CHARACTERS_CAP = 50;

	public List<Entity> GetHeroElements { get { return heroElements; } }
	public List<Entity> GetEnemyElements { get { return enemyElements; } }

	/// <summary>
	/// Distances are taken in the XY plane, as the Vector2 casts drop z, and compared squared with
	/// an inclusive bound; for example range 3 includes a tower exactly 3 units away. Returns zero
	/// to two towers, hero first.
	/// </summary>
	public List<Entity> GetNearbyTowers(Vector3 position, float range)
	{
		List<Entity> towers = new List<Entity>(2);

		Vector2 currentPosition = position;
		float rangeSquared = range * range;

		Entity towerEntity = LevelManager.instance.heroPlayer.tower;
		if (((Vector2)towerEntity.transform.position - currentPosition).sqrMagnitude <= rangeSquared)
		{
			towers.Add(towerEntity);
		}

		towerEntity = LevelManager.instance.enemyPlayer.tower;
		if (((Vector2)towerEntity.transform.position - currentPosition).sqrMagnitude <= rangeSquared)
		{
			towers.Add(towerEntity);
		}

		return towers;
	}

	/// <summary>
	/// Same squared XY test as GetNearbyTowers over every live character, hero entities listed
	/// before enemy ones; towers are not included.
	/// </summary>
	public List<Entity> GetNearbyEntities(Vector3 position, float range)
	{
		List<Entity> elementsNear = new List<Entity>();

		Vector2 currentPosition = position;
		float rangeSquared = range * range;

		Entity e;
		Vector2 positionDifference;
		for (int i = 0, l = heroElements.Count; i < l; i++)
		{
			e = heroElements[i];
			positionDifference = (Vector2)e.transform.position - currentPosition;
			if (positionDifference.sqrMagnitude <= rangeSquared)
			{
				elementsNear.Add(e);
			}

		}

		for (int i = 0, l = enemyElements.Count; i < l; i++)
		{
			e = enemyElements[i];
			positionDifference = (Vector2)e.transform.position - currentPosition;
			if (positionDifference.sqrMagnitude <= rangeSquared)
			{
				elementsNear.Add(e);
			}
		}

		return elementsNear;
	}

	public void SpawnCharacterEntity(CharacterDefinition def, Team team)
	{
		StartCoroutine(SpawnCharacter(def, team));
	}

	IEnumerator SpawnCharacter(CharacterDefinition def, Team team)
	{
		// WaitForSeconds uses Unity's scaled time; after it the loop also holds the spawn while
		// the minigame clock is frozen, and a level not in STARTED state drops it entirely.
		yield return new WaitForSeconds(0.3f);
		while (MiniGameRealTime.instance.timeScale == 0)
		{
			yield return null;
		}

		if (LevelManager.instance.status != LevelManager.LevelStatus.STARTED)
		{
			yield break;
		}

		Entity en = EntityFactory.instance.CreateEntity<CharacterEntity>();
		// Any team other than HERO is treated as enemy.
		if (team == Team.HERO)
		{
			MinigameManager.instance.minigameReportGatherer.countPlayerDeploy += 1;
			en.transform.parent = LevelManager.instance.heroPlayer.tower.SpPointTransform;
			heroElements.Add(en);
		}
		else
		{
			MinigameManager.instance.minigameReportGatherer.countOppDeploy += 1;
			en.transform.parent = LevelManager.instance.enemyPlayer.tower.SpPointTransform;
			enemyElements.Add(en);
		}

		float characterSizeOrder = def.characterDM.characterSizeOrder;
		en.transform.localPosition = Vector3.zero;
		float positionOffset = 0;
		// Example with size order 2: the first spawn sits at 2, later ones at 2.15, 2.30 and so
		// on, and once the value passes 52 it wraps back to the base.
		if (!sizeOffsetList.ContainsKey(characterSizeOrder))
		{
			sizeOffsetList.Add(characterSizeOrder, characterSizeOrder);
			currentSizeOffsetList.Add(characterSizeOrder, characterSizeOrder);
			positionOffset = currentSizeOffsetList[characterSizeOrder];
		}
		else
		{
			currentSizeOffsetList[characterSizeOrder] += GAP_BETWEEN_CHARACTERS;
			if (currentSizeOffsetList[characterSizeOrder] > sizeOffsetList[characterSizeOrder] + GAP_BETWEEN_CHARACTERS_CAP)
			{
				currentSizeOffsetList[characterSizeOrder] = sizeOffsetList[characterSizeOrder];
			}
			positionOffset = currentSizeOffsetList[characterSizeOrder];
		}

		// The same offset is applied to y and z alike.
		en.transform.localPosition = new Vector3(0, positionOffset, positionOffset);
		en.transform.localScale = new Vector3(def.characterDM.characterSize, def.characterDM.characterSize, 1);

		en.Configure(def, team);
		yield return null;
	}

	/// <summary>
	/// Lowers the base offset for a size order when a smaller value is released, so the next wrap
	/// restarts there; the key must already exist, because the indexer throws otherwise.
	/// </summary>
	public void ReleaseSizeIndexValue(float key, float value)
	{
		if (sizeOffsetList[key] > value)
		{
			sizeOffsetList[key] = value;
		}
	}

	public void KillAllEnemies()
	{
		for (int i = 0; i < enemyElements.Count; ++i)
		{
			enemyElements[i].Die();
		}
	}

	public void KillAllHeroes()
	{
		for (int i = 0; i < heroElements.Count; ++i)
		{
			heroElements[i].Die();
		}
	}

	public void RemoveFromEntitiesElements(Entity e)
	{
		if (e.team == Team.HERO)
		{
			heroElements.Remove(e);
		}
		else
		{
			enemyElements.Remove(e);
		}
	}

	public void RemoveAllCharacters()
	{
		foreach (Entity e in heroElements)
		{
			UnityEngine.Object.Destroy(e.gameObject);
		}
		foreach (Entity e in enemyElements)
		{
			UnityEngine.Object.Destroy(e.gameObject);
		}
	}

	/// <summary>
	/// Returns the live list itself, not a copy, and null for a team that is neither ENEMY nor
	/// HERO.
	/// </summary>
	public List<Entity> GetElementsFromTeam(Team team)
	{
		if (team == Team.ENEMY)
		{
			return enemyElements;
		}

		if (team == Team.HERO)
		{
			return heroElements;
		}

		return null;
	}
}
