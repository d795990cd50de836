/*
 * Keeps values seen earlier in play in one singleton so that later code can compare them with
 * fresh data. These include the last stage won, the world map scroll position, and arena, season
 * and ranking data. Nearly all members are plain get/set pairs with no checks. The DNA-scene flags
 * form a dictionary with one entry per ItemLocation.LocationType, built lazily on first use.
 * SetFromDNASceneFlag writes a flag and the IsUsing methods read it back; the stage variant also
 * has to match goingToPveStageDataId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Variables that in some way we need to save to later compare to the latests and find if something has changed.
/// </summary>
public class GameStateVariables : Singleton<GameStateVariables>
{    
    private bool _lastAvailableStagePlayed; //last wold map stage where we were playing, used to determine when the wold map scene is changed, 
    private string _recentlyStageWon = string.Empty;

    private float  _lastWorldMapYPosition;	
	public SeasonWeekDM lastPlayerArenaWeekPlayed;

    private float _lastPlayerArenaPoints;
    private string _lastCurrentSeasonId;
    private int _lastCurrentSeasonName;
    private string _lastCurrentWeekId;
    private string _lastCurrentWeekName;
    private ArenaLeaguesDM _lastPlayerArenaLeague;
    private int _lastPlayerWinningStreaks;
	public bool gameRestarted;
	private RankingItem[] _arenaTopRankingUsers;

    /// <summary>
    /// Null until the first flag call; every method that reads it first builds it through
    /// ResetDNASceneFlags.
    /// </summary>
    private Dictionary<ItemLocation.LocationType, bool> fromDNAScene;
    /// <summary>
    /// Compared with the stage id passed to IsUsingFromDNASceneForPveStage.
    /// </summary>
    public string goingToPveStageDataId;
	#region Get/Set properties

    public string recentlyStageWon
    {
        get
        {
            return _recentlyStageWon;
        }
        set
        {
            _recentlyStageWon = value;
        }
    }
    
    public bool lastAvailableStagePlayed 
	{
        get
        {
			return _lastAvailableStagePlayed;
        }
        set
        {
			_lastAvailableStagePlayed = value;
        }
    }
	

    public float lastWorldMapYPosition
    {
        get
        {
            return _lastWorldMapYPosition;
        }
        set
        {
            _lastWorldMapYPosition = value;
        }
    }

    #region Rank & Arena
    public float lastPlayerArenaPoints
    {
        get
        {
			return _lastPlayerArenaPoints;
        }
        set
        {
            _lastPlayerArenaPoints = value;
        }
    }

    public string lastCurrentSeasonId
    {
        get
        {
			return _lastCurrentSeasonId;
        }
        set
        {
            _lastCurrentSeasonId = value;
        }
    }

	public int lastCurrentSeasonName
    {
        get
        {
			return _lastCurrentSeasonName;
        }
        set
        {
            _lastCurrentSeasonName = value;
        }
    }

    public string lastCurrentWeekId
    {
        get
        {
			return _lastCurrentWeekId;
        }
        set
        {
            _lastCurrentWeekId = value;
        }
    }

	public string lastCurrentWeekName
    {
        get
        {
			return _lastCurrentWeekName;
        }
        set
        {
            _lastCurrentWeekName = value;
        }
    }

    public ArenaLeaguesDM lastPlayerArenaLeague
    {
        get
        {
			return _lastPlayerArenaLeague;
        }
        set
        {
            _lastPlayerArenaLeague = value;
        }
    }

    public int lastPlayerWinningStreaks
    {
        get
        {
			return _lastPlayerWinningStreaks;
        }
        set
        {
            _lastPlayerWinningStreaks = value;
        }
    }
    #endregion Rank & Arena


	public RankingItem[] arenaTopRankingUsers
    {
        get
        {
			return _arenaTopRankingUsers;
        }
        set
        {
            _arenaTopRankingUsers = value;
        }
    }

    /// <summary>
    /// Reuses the existing dictionary when there is one, so references returned earlier also see
    /// the reset; every enum value ends up false.
    /// </summary>
    public Dictionary<ItemLocation.LocationType, bool> ResetDNASceneFlags()
	{
        if (fromDNAScene != null)
            fromDNAScene.Clear();
        else
            fromDNAScene = new Dictionary<ItemLocation.LocationType, bool>();

        foreach(ItemLocation.LocationType locType in Enum.GetValues(typeof(ItemLocation.LocationType)))
        {
            fromDNAScene.Add(locType, false);
        }

		return fromDNAScene;
	}
	public Dictionary<ItemLocation.LocationType, bool> SetFromDNASceneFlag(ItemLocation.LocationType dnaScene, bool isGoingTo = true)
	{
        if (fromDNAScene == null)
            fromDNAScene = ResetDNASceneFlags();
        
        // After a reset every defined enum value is present, so the Add branch is only taken for
        // values outside the enum.
        if(fromDNAScene.ContainsKey(dnaScene))
            fromDNAScene[dnaScene] = isGoingTo;
        else
            fromDNAScene.Add(dnaScene, isGoingTo);

        return fromDNAScene;


	}
	public bool IsUsingFromDNAScene(ItemLocation.LocationType dnaScene)
	{
        if (fromDNAScene == null)
            fromDNAScene = ResetDNASceneFlags();
        // Every defined value is present after the reset, so this lookup throws only for a value
        // outside the enum.
        return fromDNAScene[dnaScene];

	}
    public bool IsUsingFromDNASceneForPveStage(string pveStageDataId)
    {
        if (fromDNAScene == null)
            fromDNAScene = ResetDNASceneFlags();
        // True only when the stored stage id equals the argument and the STAGE flag is set. With
        // goingToPveStageDataId "s1" and STAGE true, "s1" gives true and "s2" gives false.
        return goingToPveStageDataId == pveStageDataId && fromDNAScene[ItemLocation.LocationType.STAGE];
    }
	#endregion
}
