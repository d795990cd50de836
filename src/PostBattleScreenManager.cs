/*
 * Chooses between the PvE and PvP stats and loot-result controllers by game type, then plays the
 * result display on whichever was chosen.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PostBattleScreenManager : DisposableSingleton<PostBattleScreenManager>
{
	[SerializeField] private HeroesStatsUIController pveHeroStatsController;
	[SerializeField] private HeroesStatsUIController pvpheroStatsController;
	[HideInInspector] public HeroesStatsUIController heroStatsController;
	[SerializeField] private LootsNewResultsController pveResultController;
    [SerializeField] private LootsNewResultsController pvpResultController;
	[HideInInspector] public LootsNewResultsController resultsController;
	public WinController winController;
	public LoseController loseController;
	public GameObject skipButton;

	/// <summary>
	/// Only PLAYER_VS_CPU and PLAYER_VS_WAVE select controllers; any other type leaves the current
	/// choice unchanged.
	/// </summary>
	public void Init(GameType type)
	{
		switch (type)
		{
			case GameType.PLAYER_VS_CPU:
				heroStatsController = pvpheroStatsController;
                resultsController = pvpResultController;
				break;
			case GameType.PLAYER_VS_WAVE:
				heroStatsController = pveHeroStatsController;
				resultsController = pveResultController;
				break;
		}
	}

	/// <summary>
	/// Requires Init to have run, since it uses the resultsController chosen there.
	/// </summary>
	public IEnumerator ShowLootsResults(bool battleWon, PvpPostbattleStats postBattleStats)
	{
		yield return StartCoroutine(resultsController.SetBattleResultData(battleWon, postBattleStats));
	}
}
