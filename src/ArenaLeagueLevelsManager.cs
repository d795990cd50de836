/*
 * Maps arena points to league entries taken from a config list, which is copied in once
 * initialization reaches OnlineReady. Lookups assume the list is ordered by ascending
 * leagueArenaPointsRequirement. FindIndex returns the first league that needs more points than the
 * player has, and the entry just before it is the current league. Current points come from the
 * user profile, while the "last" variants read lastPlayerArenaPoints from GameStateVariables so
 * earlier and current standings can be compared. Progress toward the next league is returned as a
 * 0–1 factor plus the points still missing, as text.
 */
using System.Collections;
using System.Collections.Generic;

public class ArenaLeagueLevelsManager : Singleton<ArenaLeagueLevelsManager>
{
	/// <summary>
	/// Stays empty until Start finishes waiting, so lookups made before then find no league:
	/// GetArenaLeaguesByPoints returns null.
	/// </summary>
	List<ArenaLeaguesDM> arenaLeaguesDataList = new List<ArenaLeaguesDM>();

	/// <summary>
	/// Runs as a Unity coroutine and polls once per frame, because ClientDataModel.current is only
	/// read after the configs are loaded.
	/// </summary>
	IEnumerator Start()
	{
		while (Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady) // wait for configs to be loaded;
		{
			yield return null;
		}

		arenaLeaguesDataList.AddRange(ClientDataModel.current.arenaLeaguesDM);
	}

    public ArenaLeaguesDM GetNextArenaLeagueInList(ArenaLeaguesDM currentLeague)
    {
        // Finds the entry with the same leagueId and steps one forward; for the last league the
        // index equals Count, so null is returned.
        int nextLeagueIdx = arenaLeaguesDataList.FindIndex(x => x.leagueId.Equals(currentLeague.leagueId)) + 1;
        if (nextLeagueIdx < arenaLeaguesDataList.Count)
        {
            return arenaLeaguesDataList[nextLeagueIdx];
        }
        return null;
    }

    public ArenaLeaguesDM GetPlayerCurrentArenaLeague()
	{
		// Arena points are truncated to int here, so a fractional value such as 99.9 is looked up
		// as 99.
		int userCurrentAP = (int)Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;
		return GetArenaLeaguesByPoints(userCurrentAP);
	}

	public ArenaLeaguesDM GetPlayerNextArenaLeague()
	{
		int userCurrentAP = (int)Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;

		return GetNextArenaLeaguesByPoints (userCurrentAP);
	}
    
    public ArenaLeaguesDM GetArenaLeague(int ap)
	{
        return GetArenaLeaguesByPoints(ap);
    }

    /// <summary>
    /// Returns the league just below the first one whose requirement exceeds ap. With requirements
    /// [0, 100, 300] and ap 150, FindIndex gives 2 and the league at index 1 is returned. An ap
    /// equal to a requirement counts as reaching it, so 100 also gives index 1.
    /// </summary>
    public ArenaLeaguesDM GetArenaLeaguesByPoints(int ap)
	{
		if (ap < 0) 
		{
			Log.Error("userCurrentAP below zero!! Aborting!");
			return null;
		}
		int leagueIndex = arenaLeaguesDataList.FindIndex (x => x.leagueArenaPointsRequirement > ap);
		if (leagueIndex > 0) 
		{
			return arenaLeaguesDataList [leagueIndex-1];
		}
		else if (arenaLeaguesDataList.Count > 0) 
		{
			Log.Info ("arenaLeaguesDataList.Count: " + arenaLeaguesDataList.Count);
			// Reached when FindIndex gives -1, meaning ap is at or above every requirement (400
			// with [0, 100, 300] gives the last league), and also when the first league already
			// requires more than ap.
			return arenaLeaguesDataList [arenaLeaguesDataList.Count-1];
		}
		return null;
	}

	/// <summary>
	/// Returns the first league that requires more than ap, or null when there is none. With [0,
	/// 100, 300], ap 150 gives the 300 league and ap 400 gives null.
	/// </summary>
	private ArenaLeaguesDM GetNextArenaLeaguesByPoints(int ap)
	{
		if (ap < 0) 
		{
			Log.Error("userCurrentAP below zero!! Aborting!");
			return null;
		}
		int leagueIndex = arenaLeaguesDataList.FindIndex (x => x.leagueArenaPointsRequirement > ap);
		if (leagueIndex > 0) 
		{
			return arenaLeaguesDataList [leagueIndex];
		}
		return null;
	}
	
	/// <summary>
	/// Measures progress within the current league band. With [0, 100, 300] and 150 points, cap =
	/// 300 - 100 = 200 and result = 50, so factor is 0.25 and the returned text is "150", the
	/// points still needed.
	/// </summary>
	public string GetPlayerArenaProgression(out float factor)
	{
		factor = 0f;
		string next2NextCap = string.Empty;

		float userCurrentAP = Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;

		int leagueIndex = arenaLeaguesDataList.FindIndex (x => x.leagueArenaPointsRequirement > userCurrentAP);
		if (leagueIndex > 0) 
		{
			// The width of the current band, which acts as the denominator for the factor.
			int cap = arenaLeaguesDataList [leagueIndex].leagueArenaPointsRequirement - arenaLeaguesDataList [leagueIndex - 1].leagueArenaPointsRequirement;
			int result = (int)userCurrentAP - arenaLeaguesDataList [leagueIndex - 1].leagueArenaPointsRequirement;
			factor = (float)result/cap; 
			next2NextCap = (cap - result).ToString ();
			Log.Debug ("GetPlayerArenaProgression -> userCurrentAP: " + userCurrentAP.ToString () + ", nextCap: " + cap.ToString () + ", currentAPDiff: " + result.ToString ());
		}
		else 
		{
			// No higher league exists, so the localized "max" text replaces a number and the bar
			// is shown full.
			next2NextCap = Singleton<AppLocalization>.instance.Get("max");
			factor = 1f;
		}

		return next2NextCap;
	}
	
	/// <summary>
	/// Same calculation as GetPlayerArenaProgression, but on lastPlayerArenaPoints stored in
	/// GameStateVariables instead of the live profile value.
	/// </summary>
	public string GetPlayerLastArenaProgression(out float factor)
	{
		factor = 0f;
		string next2NextCap = string.Empty;

		float userLastAP = Singleton<GameStateVariables>.instance.lastPlayerArenaPoints;

		int leagueIndex = arenaLeaguesDataList.FindIndex (x => x.leagueArenaPointsRequirement > userLastAP);
		if (leagueIndex > 0) 
		{
			int cap = arenaLeaguesDataList [leagueIndex].leagueArenaPointsRequirement - arenaLeaguesDataList [leagueIndex - 1].leagueArenaPointsRequirement;
			int result = (int)userLastAP - arenaLeaguesDataList [leagueIndex - 1].leagueArenaPointsRequirement;
			factor = (float)result/cap; 
			next2NextCap = (cap - result).ToString ();
			Log.Debug ("GetPlayerLastArenaProgression -> userLastAP: " + userLastAP.ToString () + ", nextCap: " + cap.ToString () + ", lastAPDiff: " + result.ToString ());
		}
		else 
		{
			next2NextCap = Singleton<AppLocalization>.instance.Get("max");
			factor = 1f;
		}
		return next2NextCap;
	}

    public bool IsAtMaxArenaLeague()
    {
        var userCurrentAP = Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;
        // True once points reach the last league's requirement. An empty list makes the index -1,
        // and the indexer throws.
        return userCurrentAP >= arenaLeaguesDataList[arenaLeaguesDataList.Count - 1].leagueArenaPointsRequirement;
    }

    /// <summary>
    /// Index of the current league. When the player is not at max, some league still requires more
    /// points, so FindIndex is at least 0; a result of -1 means the player is below the first
    /// requirement.
    /// </summary>
    public int GetCurrentArenaLeagueIdx()
    {
        if (IsAtMaxArenaLeague())
        {
            return arenaLeaguesDataList.Count - 1;
        }

        float userCurrentAP = Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints;
        int leagueIndex = arenaLeaguesDataList.FindIndex(x => x.leagueArenaPointsRequirement > userCurrentAP);

        return leagueIndex - 1;
    }

    public int GetLastArenaLeagueIdx()
    {
        float userLastAP = Singleton<GameStateVariables>.instance.lastPlayerArenaPoints;
        int leagueIndex = arenaLeaguesDataList.FindIndex(x => x.leagueArenaPointsRequirement > userLastAP);
        // No league requires more than the stored points, so the last index is returned.
        if (leagueIndex < 0)
        {
            return arenaLeaguesDataList.Count - 1;
        }

        return leagueIndex - 1;
    }

    /// <summary>
    /// Checks the base class's static _instance field directly instead of reading instance.
    /// </summary>
    public static bool InstanceAvailable()
    {
        if (_instance != null)
        {
            return true;
        }
        return false;
    }
}
