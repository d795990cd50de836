/*
 * Base for battle powers. Execute tells the session manager the power was used and starts the
 * subclass coroutine at once, without waiting for that reply. For the HERO team it also sends a
 * usage report that includes the AI's current mood when one is known. Configure in the subclass
 * must set team and powerId before Execute runs.
 */
using System.Collections;
using UnityEngine;

public abstract class MinigamePower : MonoBehaviour
{

	protected Team team;
	protected string powerId;

	public void Execute()
	{
		Singleton<SessionManager>.instance.UsePower(powerId, delegate (DefaultResponse response)
		{
			Log.Debug("Power " + powerId + " used !");
		});

		StartCoroutine(ExecuteCoroutine());

		if (team == Team.HERO)
		{
			SendAnalytics();
		}
	}

	private void SendAnalytics()
	{
		ReportingUtils.BattleItemUsedReport report = new ReportingUtils.BattleItemUsedReport();
		report.battleId = ReportingUtils.GetCurrentBattleId();

		report.itemId = powerId;

		IAMoodDM mood = DisposableSingleton<IA>.instance.GetCurrentMoodDM();

		if (mood != null)
		{
			report.aiMoodId = mood.id;
			report.aiMoodName = mood.iAMood.ToString();
		}

		if (DisposableSingleton<MinigameManager>.instance != null && DisposableSingleton<MinigameManager>.instance.model != null)
		{
			report.battleType = DisposableSingleton<MinigameManager>.instance.model.battleType;
		}

		Reporting.ReportPowerUsed(report);
	}

	protected abstract IEnumerator ExecuteCoroutine();
	public abstract IEnumerator Configure(PowerDM pdm, Team team);
}
