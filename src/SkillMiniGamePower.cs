/*
 * Power that wraps a Skill component. Configure picks the power set for the user's level, adds a
 * Skill and initialises it from the resulting SkillDM, then starts loading its assets;
 * ExecuteCoroutine fires the skill.
 */
using System.Collections;

public class SkillMiniGamePower : MinigamePower
{
	protected Skill skill;

	public override IEnumerator Configure(PowerDM pdm, Team team)
	{
		int playerLevel = Singleton<UserProfileManager>.instance.userProfile.basicUserData.level;

		this.team = team;
		this.powerId = pdm.powerId;
		this.skill = gameObject.AddComponent<Skill>();

		pdm.powerSetDM.SetPowerSetBasedOnPlayerLevel(playerLevel);

		SkillDM skillDM = pdm.currentSkillDM;

		// When no SkillDM is found, the Skill component stays attached but Init is never called on
		// it.
		if (skillDM == null)
		{
			Log.Error("Unable to start skill for power [{0}]. Skill or power set not found for player level [{1}] and powerSetId [{2}]", pdm.powerId, playerLevel, pdm.powerSetId);
			yield break;
		}

		this.skill.casterTeam = this.team;
		this.skill.power = pdm.powerSetDM.currentPowerSetConfig.power;
		this.skill.Init (skillDM);

		StartCoroutine( this.skill.behaviour.LoadAssets() );
	}

	protected override IEnumerator ExecuteCoroutine ()
	{
		this.skill.Execute ();

		yield break;
	}
}
