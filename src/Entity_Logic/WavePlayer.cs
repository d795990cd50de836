using UnityEngine;

	/// <summary>
	/// A player with unlimited resources: any cost is accepted and a spawn never spends.
	/// </summary>
	public class WavePlayer : Player
	{

		public WavePlayer(Team _team, TowerEntity _tower) : base(_team, _tower)
		{
			
		}

		// canUse is overrided for the infinteResource
		public override bool CanUseResoruces (int resourceAmount)
		{
			return true;
		}
		// the spawn is overrided to do not use resources
		public override bool SpawnCharacterEntity (CharacterDefinition characterDefinition)
		{
			// Unlike the base class, no resources are spent and the tower deploy animation is not
			// played.
			DisposableSingleton<SpawnManager>.instance.SpawnCharacterEntity(characterDefinition, team);
			return true;
		}


	}
