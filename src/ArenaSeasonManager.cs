/*
 * Determines which configured season and which season week contain the current server time, and
 * schedules a restart prompt for when that week ends. Start waits for OnlineReady, runs
 * ConfigureCurrentSeason and then ConfigureCurrentWeek, and finally sets the flag that WaitForInit
 * polls. Times are millisecond timestamps compared against TimeUtility.ServerTs, and the
 * remaining-time properties are recomputed on every read. OnDestroy writes the current week and
 * season ids to GameStateVariables. The next instance compares the stored week id with the one it
 * finds, so a week change seen at startup also leads to a restart prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData.Schemas;
using System;

public class ArenaSeasonManager : DisposableSingleton<ArenaSeasonManager> {

	const int SECS_PER_MINUTE = 60;
	const int MILLS_PER_SEC = 1000;
	/// <summary>
	/// Added to every restart delay, so even a zero-minute restart waits 10 seconds.
	/// </summary>
	const int SAFETY_SECS = 10;

	long _seasonEndtime;
	public long seasonEndTime
    {
		get{ 
			return _seasonEndtime;
		}
		private set{ 
			_seasonEndtime = value;
		}
	}

	long _seasonRemainingTime;
	/// <summary>
	/// Milliseconds until the season ends, recomputed from server time on each read. The value is
	/// negative after the end, or when no season matched and seasonEndTime stayed 0.
	/// </summary>
	public long seasonRemainingTime
    {
		get{ 
			return this.seasonEndTime - TimeUtility.ServerTs; 
		}
	}

	long _seasonWeekEndtime;
	public long seasonWeekEndTime
    {
		get{ return _seasonWeekEndtime; }
		private set{ _seasonWeekEndtime = value; }
	}

	long _seasonWeekRemainingTime;
	public long seasonWeekRemainingTime
    {
		get{ return this.seasonWeekEndTime - TimeUtility.ServerTs; }
	}

	SeasonDM _currentSeason;
	public SeasonDM currentSeason
    {
		get{ return _currentSeason; }
		private set{ _currentSeason = value; }
	}

	SeasonWeekDM _currentWeek;
	public SeasonWeekDM currentWeek
    {
		get{ return _currentWeek; }
		private set{ _currentWeek = value; }
	}

	bool _initComplete = false;
    private Coroutine restartGameCR;

    /// <summary>
    /// Polls each frame until Start has run both configuration steps, then waits one more frame.
    /// </summary>
    public IEnumerator WaitForInit() {
		while(!_initComplete)
			yield return null;
		yield return null;
	}

	public IEnumerator Start()
	{
		while (Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady) // wait for configs to be loaded;
		{
			yield return null;
		}

        // The season is resolved before the week. Both run as coroutines on this object, so they
        // stop if it is destroyed.
        yield return StartCoroutine(ConfigureCurrentSeason());
        yield return StartCoroutine(ConfigureCurrentWeek());

		_initComplete = true;

		yield return null;
	}

	IEnumerator ConfigureCurrentSeason()
	{
        // Takes the first season, in dictionary enumeration order, whose start-to-end range
        // contains the server time. If none matches, currentSeason stays null.
        foreach (KeyValuePair<string, SeasonDM> kv in ClientDataModel.current.seasonsDM)
        {
            long stStart = TimeUtility.StringToMillisecondsTs(kv.Value.startDate);
            long stEnd = TimeUtility.StringToMillisecondsTs(kv.Value.endDate);
            // The range is half-open: a season ending exactly now is no longer current, and the
            // one starting now is.
            if (stStart <= TimeUtility.ServerTs && TimeUtility.ServerTs < stEnd)
            {
                currentSeason = kv.Value;
                seasonEndTime = stEnd;
                break;
            }
        }
		yield return null;
	}

	IEnumerator ConfigureCurrentWeek()
	{
		// Walks the weeks in sortedSeasonWeeks order and skips every week whose successor has
		// already started. For weeks starting at T0, T1 and T2 with now between T1 and T2, week 0
		// is skipped, and week 1 becomes current with its end set to T2.
		for(int wi = 0; wi < ClientDataModel.sortedSeasonWeeks.Count; ++wi)
		{
			// The final week has no successor, so it gets no end time and no scheduled restart.
			if(wi+1 < ClientDataModel.sortedSeasonWeeks.Count)
			{
				long nextWeekStart = TimeUtility.StringToMillisecondsTs(ClientDataModel.sortedSeasonWeeks[wi+1].startDate);
				if(nextWeekStart < TimeUtility.ServerTs)
					continue;

				seasonWeekEndTime = nextWeekStart;
                // Converts the remaining milliseconds to minutes. For example, 120000 ms gives 2
                // minutes, and RestartGameOn then waits 2 * 60 + 10 = 130 seconds.
                restartGameCR = StartCoroutine(RestartGameOn(((float)seasonWeekRemainingTime/MILLS_PER_SEC)/SECS_PER_MINUTE));
			}

            currentWeek = ClientDataModel.sortedSeasonWeeks[wi];
            // A week change is detected when a previous week id was stored on destroy and differs
            // from the week found now. The check is skipped right after a restart that this class
            // triggered.
            if (!Singleton<GameStateVariables>.instance.gameRestarted
               && !string.IsNullOrEmpty(Singleton<GameStateVariables>.instance.lastCurrentWeekId)
               && !Singleton<GameStateVariables>.instance.lastCurrentWeekId.Equals(currentWeek.weekId))
            {
                Log.Debug("GameStateVariables.instance.lastCurrentWeekId : " + Singleton<GameStateVariables>.instance.lastCurrentWeekId + ", currentWeek.weekId: " + currentWeek.weekId);

                if (restartGameCR != null)
                {
                    StopCoroutine(restartGameCR);
                }
                // Replaces any end-of-week restart with one that fires after only the safety
                // delay.
                restartGameCR = StartCoroutine(RestartGameOn(0));
            }
            // Cleared after the check, so only the first configuration after a triggered restart
            // skips the week-change test.
            Singleton<GameStateVariables>.instance.gameRestarted = false;
            
            break;
		}

		yield return null;
	}

    /// <summary>
    /// Negative minutes, meaning the week end has already passed, abort without prompting.
    /// </summary>
    IEnumerator RestartGameOn(float mins)
    {
        if (mins < 0)
        {
            Log.Warning("Error: Invalid remaining time for RestartGameOn, mins: " + mins);
            yield break;
        }

        yield return new WaitForSeconds(mins * SECS_PER_MINUTE + SAFETY_SECS);

        // Set before the prompt so that the instance created after the restart does not treat the
        // new week id as a change and prompt again.
        Singleton<GameStateVariables>.instance.gameRestarted = true;

        // Restarting waits for the player to confirm the popup; the callback runs RestartGame on
        // this object.
        PopupManager.ShowPopup(PopupModelBuilder.SystemOkWithCallback(
            Singleton<AppLocalization>.instance.Get("week_end_restart_game_title"),
            Singleton<AppLocalization>.instance.Get("week_end_restart_game_msge"),
            () => StartCoroutine(this.RestartGame()),
            PopupSceneRegistry.InfoTestPopup
            )
        );

    }

    private IEnumerator RestartGame()
    {
        // The loading curtain is fully shown before the session restart callback runs.
        yield return StartCoroutine(CurtainManager.instance.controller.ShowLoadingCurtainCoroutineNew(false));
        SessionManager.instance.restartCallback();
        yield return null;
    }

    /// <summary>
    /// Hides the base OnDestroy with new and calls it first; the stored ids are what
    /// ConfigureCurrentWeek compares against next time.
    /// </summary>
    public new void OnDestroy()
    {
        base.OnDestroy();

        if (this.currentWeek != null)
        {
            Singleton<GameStateVariables>.instance.lastCurrentWeekId = this.currentWeek.weekId;
        }
        if (this.currentSeason != null)
        {
            Singleton<GameStateVariables>.instance.lastCurrentSeasonId = this.currentSeason.seasonId;
            Singleton<GameStateVariables>.instance.lastCurrentSeasonName = this.currentSeason.season;
        }
        
        // Stops the pending restart so no popup is raised after this manager is gone.
        if (restartGameCR != null)
        {
            StopCoroutine(restartGameCR);
        }

    }

    public static bool InstanceAvailable()
    {
        if (_instance != null)
        {
            return true;
        }
        return false;
    }
}
