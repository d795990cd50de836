/*
 * Represents one side of a battle: its team, tower and deck, with a resource count that lives in
 * the UI resource controller. Spending goes through AddResources, which checks CanUseResoruces
 * before anything is spawned through SpawnManager. The query methods add up the stats of this
 * side's and the opposing side's entities. They get those entities from SpawnManager and find the
 * opposing player through LevelManager. The CPU mood formulas in IA read these totals.
 */
using UnityEngine;

	public abstract class Player
	{
		protected TowerEntity _tower;
		protected Team team;

		//UI HARDCODED CAREFUL
		public ResourceButtonController resourceController;
		public TowerSkillButtonController towerSkillController;
		//----

		protected int initialResources = 0;

		public Player(Team _team, TowerEntity _tower)
		{
			this.team = _team;
			this._tower = _tower;
		}

		public TowerEntity tower
		{ get { return _tower; } }

		/// <summary>
		/// Reads and writes go straight to resourceController, so it must be assigned before any
		/// spawn or resource check; the player keeps no count of its own.
		/// </summary>
		public float currentResources
		{
			get
			{ return resourceController.currentResourceAmount; }
			set
			{
				resourceController.currentResourceAmount = value;
			}
		}


		public System.Collections.Generic.List<DeckCharacter> deck = new System.Collections.Generic.List<DeckCharacter>();

		/// <summary>
		/// Pays the cost first by calling AddResources with the negated batteryCost. Only if that
		/// succeeds does it spawn for this team and play the tower deploy animation; with too few
		/// resources nothing spawns and false is returned.
		/// </summary>
		public virtual bool SpawnCharacterEntity(CharacterDefinition characterDefinition)
		{
			if (AddResources(-characterDefinition.batteryCost))
			{
				DisposableSingleton<SpawnManager>.instance.SpawnCharacterEntity(characterDefinition, team);
				tower.DeployAnim();
				return true;
			}

			return false;
		}

		/// <summary>
		/// A negative amount is a spend and is refused when CanUseResoruces fails, e.g. holding 3
		/// and passing -5 returns false with no change. A positive amount is always added.
		/// </summary>
		public bool AddResources(int resourceAmount)
		{
			if (resourceAmount < 0)
			{
				if (!CanUseResoruces(-resourceAmount))
				{ return false; }
			}

			currentResources += resourceAmount;


			return true;
		}

		public virtual bool CanUseResoruces(int resourceAmount)
		{
			return resourceAmount <= currentResources;
		}

		public void TriggerTowerAbility()
		{

		}

		/// <summary>
		/// Called for the side whose tower fell. It ends the level, passes true to the minigame end
		/// when that side is ENEMY, and makes the opposing player win.
		/// </summary>
		public void TowerDestroyed()
		{
			DisposableSingleton<LevelManager>.instance.status = LevelManager.LevelStatus.ENDED;
			DisposableSingleton<MinigameManager>.instance.End(team == Team.ENEMY);
			Player enemy = DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team);
			enemy.Win ();
		}

		public void Win ()
		{
			// Only characters parented under the tower's SpPointTransform are told to win.
			CharacterEntity[] characters = tower.SpPointTransform.GetComponentsInChildren<CharacterEntity> ();
			foreach (CharacterEntity character in characters) {
				character.Win ();
			}
		}
		
		public int MaxHeroCost()
		{
			int maxHeroCost = 0;
			// Returns 0 for an empty deck.
			foreach (DeckCharacter deckCharacter in deck)
			{
				maxHeroCost = deckCharacter.characterDefinition.batteryCost > maxHeroCost ? deckCharacter.characterDefinition.batteryCost : maxHeroCost;
			}

			return maxHeroCost;
		}

		/// <summary>
		/// Uses only horizontal distance from this tower to each enemy entity. With no enemies it
		/// returns 200000 instead of infinity, so the formulas that use it stay finite.
		/// </summary>
		public float DistanceToClosestEnemy()
		{
			float distanceToClosestEnemy = Mathf.Infinity;

			foreach (Entity entity in DisposableSingleton<SpawnManager>.instance.GetElementsFromTeam(DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team).team))
			{
				float deltaX = (entity.transform.position - tower.transform.position).x;
				deltaX = Mathf.Abs(deltaX);
				distanceToClosestEnemy = deltaX < distanceToClosestEnemy ? deltaX : distanceToClosestEnemy;
			}

			if (distanceToClosestEnemy == Mathf.Infinity)
			{ distanceToClosestEnemy = 200000; }

			return distanceToClosestEnemy;
		}

		/// <summary>
		/// Each enemy character adds atk / (1 + atkSpeed), e.g. atk 10 and atkSpeed 1 adds 5;
		/// entities that are not CharacterEntity add nothing.
		/// </summary>
		public float GetTotalEnemyDPS()
		{
			float enemyDPS = 0;

			foreach (Entity entity in DisposableSingleton<SpawnManager>.instance.GetElementsFromTeam(DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team).team))
			{
				CharacterEntity currentCharacter = (entity as CharacterEntity);

				if (currentCharacter != null)
				{
					enemyDPS += currentCharacter.def.atk / (1 + currentCharacter.def.atkSpeed);
				}
			}

			return enemyDPS;
		}

		public float GetTotalDPS()
		{
			float totalDPS = 0;

			foreach (Entity entity in DisposableSingleton<SpawnManager>.instance.GetElementsFromTeam(team))
			{
				CharacterEntity currentCharacter = (entity as CharacterEntity);

				if (currentCharacter != null)
				{
					totalDPS += currentCharacter.def.atk / (1 + currentCharacter.def.atkSpeed);
				}
			}

			return totalDPS;
		}

		public float GetTotalEnemyHP()
		{
			float enemyHP = 0;

			foreach (Entity entity in DisposableSingleton<SpawnManager>.instance.GetElementsFromTeam(DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team).team))
			{
				CharacterEntity currentCharacter = (entity as CharacterEntity);

				if (currentCharacter != null)
				{
					enemyHP += currentCharacter.currentHp;
				}
			}

			// The enemy tower's current HP is added on top of the characters' HP.
			enemyHP += DisposableSingleton<LevelManager>.instance.GetEnemyPlayer(team).tower.currentHp;

			return enemyHP;
		}

		public float GetTotalHP()
		{
			float totalHP = 0;

			foreach (Entity entity in DisposableSingleton<SpawnManager>.instance.GetElementsFromTeam(team))
			{
				CharacterEntity currentCharacter = (entity as CharacterEntity);

				if (currentCharacter != null)
				{
					totalHP += currentCharacter.currentHp;
				}
			}

			totalHP += tower.currentHp;

			return totalHP;
		}

	}
