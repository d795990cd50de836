/*
 * Singleton that answers questions about the player's PvE and arena progress. It joins static data
 * from ClientDataModel.current with the profile in UserProfileManager.instance.userProfile. Most
 * stage answers rest on progressCompleted: a key present means the stage was cleared, and its
 * entry carries tries, reset counts and the next reset timestamp used by the daily wins and reset
 * methods. Chapter order, progress order and unlock levels are cached lazily on first read. Only
 * the progress order is dropped, when OnProgressUpdated fires after Start subscribes. It also
 * keeps the stage the player last targeted, written by SetTargetStageData and cleared by
 * CleanLastTargetStageData.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;


public partial class MissionProgressManager : Singleton<MissionProgressManager>
{
    [HideInInspector]
    public bool missionMapTransitionReady = false;

    /// <summary>
    /// Read by PlayChapterMusic when no chapter id is passed, and compared by reference in
    /// IsChapterLastPlayedOne.
    /// </summary>
    [HideInInspector]
    public PveChapterDM currentLoadedChapter;

    //Cached last stage prebattle and status
    private PveStageDataDM _currentStagePrebattleData;
    private PveStageDM _currentStageData;
    private StageStatus _currentStageStatus;

    public PveStageDataDM currentStagePrebattleData { get { return _currentStagePrebattleData;} }
    public PveStageDM currentStageData { get { return _currentStageData;} }
    public StageStatus currentStageStatus { get { return _currentStageStatus; }}

    /// <summary>
    /// The three values are stored together, so LastStageWasUnlocked always compares a status
    /// against the stage it was set with.
    /// </summary>
    public void SetTargetStageData(PveStageDataDM stagePrebattleData, PveStageDM stageData, StageStatus status) {
        _currentStagePrebattleData = stagePrebattleData;
        _currentStageData = stageData;
        _currentStageStatus = status;
    }

    // Check if PveStageDM was the last one that was unlocked and clicked by player.
    public bool LastStageWasUnlocked(PveStageDataDM stageData)
    {
        // A null target means nothing was set or it was cleared, so the answer is false before
        // stageData is touched.
        if (_currentStagePrebattleData == null)
            return false;

        // Stages are matched by id, not by reference, and only when the stored status is Unlocked;
        // stageData is dereferenced here, so it must not be null.
        return currentStageStatus == StageStatus.Unlocked && _currentStagePrebattleData.pveStageDataId.Equals(stageData.pveStageDataId);
    }

    // Clean the last Data to null
    public void CleanLastTargetStageData() {
        _currentStagePrebattleData = null;
        _currentStageData = null;
        // Locked is the reset status, and with the null target it keeps LastStageWasUnlocked false
        // until a new target is set.
        _currentStageStatus = StageStatus.Locked;
    }

    private List<PveChapterDM> _pveChapterDMOrderedList = null; //to be used for UI Ordering only
    public List<PveChapterDM> pveChapterDMOrderedList
    {
        get
        {
            // Built only once, when chapter data exists; it stays null until then, and after that
            // later changes to pveChaptersDM are not picked up.
            if ((_pveChapterDMOrderedList == null) && (ClientDataModel.current.pveChaptersDM != null) && (ClientDataModel.current.pveChaptersDM.Values != null))
            {
                _pveChapterDMOrderedList = ClientDataModel.current.pveChaptersDM.Values.ToList<PveChapterDM>();
                // Ascending displayOrder, so orders 3, 1, 2 become 1, 2, 3; equal orders compare
                // as 0, and List.Sort does not keep their input order.
                _pveChapterDMOrderedList.Sort((a, b) =>
                {
                    if (a.displayOrder < b.displayOrder)
                        return -1;
                    else if (a.displayOrder > b.displayOrder)
                        return 1;
                    return 0;
                });
            }

            return _pveChapterDMOrderedList;
        }
    }

    private List<ProgressCompleted> _progressOrderedList = null;
    public List<ProgressCompleted>  progressOrderedList
    {
        get
        {
            // Rebuilt lazily from the profile's progressCompleted after HandleOnProgressUpdated
            // sets the cache to null.
            if ((_progressOrderedList == null) && (UserProfileManager.instance.userProfile.progressCompleted != null))
            {
                ClientDataModel dm = ClientDataModel.current;

                _progressOrderedList = UserProfileManager.instance.userProfile.progressCompleted.Values.ToList<ProgressCompleted>();
                _progressOrderedList.Sort((a, b) => {
                    // Null entries sort after all real entries.
                    if ((a == null) && (b == null)) return  0;
                    if (a == null) return  1;
                    if (b == null) return -1;

                    // Each progress id is resolved through pveStageDataDM to find the chapter that
                    // owns the stage.
                    PveChapterDM a_chapter = dm.pveStageDataDM[a.id].pveChapterDM;
                    PveChapterDM b_chapter = dm.pveStageDataDM[b.id].pveChapterDM;
                    if ((a_chapter == null) && (b_chapter == null)) return  0;
                    if (a_chapter == null) return  1;
                    if (b_chapter == null) return -1;

                    // Primary key is chapter displayOrder, secondary key is the stage's position
                    // in that chapter's pveStageDataIds. With chapter 1 holding stages A and B and
                    // chapter 2 holding C, the order is A, B, C, so the last element is the
                    // furthest progress.
                    if (a_chapter.displayOrder < b_chapter.displayOrder)
                        return -1;
                    else if (a_chapter.displayOrder > b_chapter.displayOrder)
                        return 1;
                    else
                    {
                        List<string> a_stages = new List<string>(a_chapter.pveStageDataIds);
                        List<string> b_stages = new List<string>(b_chapter.pveStageDataIds);
                        int a_index = a_stages.IndexOf(a.id);
                        // IndexOf gives -1 for an id missing from the chapter's list, which sorts
                        // it ahead of the listed stages.
                        int b_index = b_stages.IndexOf(b.id);
                        if (a_index < b_index)
                            return -1;
                        else if (a_index > b_index)
                            return 1;
                    }
                    return 0;
                });
            }

            return _progressOrderedList;
        }
    }

    private int? _pveUnlockLevel = null;
    public int pveUnlockLevel
    {
        get
        {
            // The value is cached only after a successful read. While the data model or general
            // config is missing, int.MaxValue is returned uncached, so a later call tries again
            // and level checks fail meanwhile.
            if (_pveUnlockLevel == null)
            {
                if ((ClientDataModel.current != null) && (ClientDataModel.current.generalConfigDM != null))
                    _pveUnlockLevel = ClientDataModel.current.generalConfigDM.pveUnlockLevel;
                else
                {
                    Log.Error("Trying to access pveUnlockLevel under client data model which is not loaded yet! Returning {0}", int.MaxValue);
                    return int.MaxValue;
                }
            }

            return _pveUnlockLevel.Value;
        }
    }

    private int? _pvpUnlockLevel = null;
    public int pvpUnlockLevel
    {
        get
        {
            // Same caching and int.MaxValue fallback as pveUnlockLevel, using the PvP config
            // value.
            if (_pvpUnlockLevel == null)
            {
                if ((ClientDataModel.current != null) && (ClientDataModel.current.generalConfigDM != null))
                    _pvpUnlockLevel = ClientDataModel.current.generalConfigDM.pvpUnlockLevel;
                else
                {
                    Log.Error("Trying to access pvpUnlockLevel under client data model which is not loaded yet! Returning {0}", int.MaxValue);
                    return int.MaxValue;
                }
            }

            return _pvpUnlockLevel.Value;
        }
    }

    void Start()
    {
        // The subscription happens only if the profile manager exists at Start; otherwise
        // progressOrderedList is never invalidated by progress events.
        if (UserProfileManager.instance != null)
            UserProfileManager.instance.OnProgressUpdated += HandleOnProgressUpdated;
    }

    void HandleOnProgressUpdated ()
    {
        // Dropping the cache makes the next progressOrderedList read sort the new progress.
        _progressOrderedList = null;
    }

    public bool IsPlayerAbleToPlayMissions()
    {
        // Any missing profile piece gives false. A level of 10 passes when pveUnlockLevel is 10,
        // and never passes while config is unloaded, because the level is then compared to
        // int.MaxValue.
        return UserProfileManager.instance != null
            && UserProfileManager.instance.userProfile != null
            && UserProfileManager.instance.userProfile.basicUserData != null
               && UserProfileManager.instance.userProfile.basicUserData.level >= pveUnlockLevel;
    }

    public bool IsPlayerAbleToPlayArena()
    {
        // Same checks as IsPlayerAbleToPlayMissions, against pvpUnlockLevel.
        return UserProfileManager.instance != null
            && UserProfileManager.instance.userProfile != null
            && UserProfileManager.instance.userProfile.basicUserData != null
               && UserProfileManager.instance.userProfile.basicUserData.level >= pvpUnlockLevel;
    }

    public bool IsChapterCompleted(PveChapterDM theChapter)
    {
        // Every stage id of the chapter must have a progress entry; a chapter with no stage ids
        // counts as completed, and a missing profile or progress map counts as not completed.
        if (UserProfileManager.instance.userProfile != null && UserProfileManager.instance.userProfile.progressCompleted != null)
        {
            foreach (string stageDataId in theChapter.pveStageDataIds)
            {
                if (!UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(stageDataId))
                    return false;
            }

            return true;
        }

        return false;
    }

    public PveChapterDM GetLastChapterPlayed()
    {
        // The profile must already be loaded, since userProfile is dereferenced without a check.
        LastStage lastStage = UserProfileManager.instance.userProfile.lastStage;
        PveChapterDM dm;

        // Uses the chapter of the profile's last stage when one is recorded. If that chapter is
        // unknown, it logs and returns null rather than trying the fallback.
        if (lastStage != null && lastStage.chapterId != null)
        {
            if (ClientDataModel.current.pveChaptersDM.TryGetValue(lastStage.chapterId, out dm))
            {
                Log.Debug("GetLastChapterPlayed: " + dm.chapterId);
                return dm;
            } else
            {
                Log.Error("Chapter '{0}' not found on current data model. StageId {1}", lastStage.chapterId, lastStage.stageId);
            }
        } else
        {
            //User never played PVE, try to get the first one available
            Log.Debug("UserProfileManager.instance.userProfile.lastStage is NULL! Assuming no PVE progression");
            string lastChapter = string.Empty;
            // If the requirements table has no such entry, the method returns null.
            if (ClientDataModel.chaptersStageRequirements.TryGetValue(string.Empty, out lastChapter)) //first one (key == string.empty)
            {
                if (ClientDataModel.current.pveChaptersDM.TryGetValue(lastChapter, out dm))
                {
                    Log.Debug("GetLastChapterPlayed: " + dm.chapterId);
                    return dm;
                } else
                {
                    Log.Error("lastChapter isnt exists in pveChaptersDM! id:" + lastChapter);
                }
            }
        }

        return null;
    }

    public PveStageDataDM GetLastStageDataPlayed()
    {
        PveStageDataDM dm;
        LastStage lastStage = UserProfileManager.instance.userProfile.lastStage;

        // Returns null when there is no last stage, no stage id, or the id is not in
        // pveStageDataDM.
        if (lastStage != null && lastStage.stageId != null && ClientDataModel.current.pveStageDataDM.TryGetValue(lastStage.stageId, out dm))
            return dm;

        return null;
    }

    public PveStageDataDM GetLastStageDataProgression()
    {
        if (progressOrderedList == null || progressOrderedList.Count <= 0)
        {
            Log.Debug("GetLastStageDataProgression: No stage progression. Returning null.");
            return null;
        }

        // The last element is the completed stage with the highest chapter displayOrder and the
        // latest position in that chapter, as sorted by progressOrderedList.
        ProgressCompleted lastStageCompleted = progressOrderedList[progressOrderedList.Count - 1];

        // usando o id do lastStage
        PveStageDataDM result;
        if (ClientDataModel.current.pveStageDataDM.TryGetValue(lastStageCompleted.id, out result))
            return result;

        return null;
    }

    public bool IsChapterLastPlayedOne(PveChapterDM theChapter)
    {
        // Reference equality, so a separate instance with the same chapter id is not treated as
        // the loaded chapter.
        return theChapter == currentLoadedChapter;
    }

    public int GetStageTriesLeft(string stageDataId)
    {
        // Without a progress entry, the stage has its full maxTries, for example 5 for a stage
        // with maxTries 5. An unknown stage id gives 0 with an error.
        if(  UserProfileManager.instance.userProfile == null || (UserProfileManager.instance.userProfile.progressCompleted == null) || !UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(stageDataId))
        {
            // this stage wasn't played yet so the current tries is the max
            if(ClientDataModel.current.pveStageDataDM == null || !ClientDataModel.current.pveStageDataDM.ContainsKey(stageDataId))
            {
                Log.Error("GetStageTriesLeft: No data found on pveStageDataDM for stageDataId={0}", stageDataId);
                return 0;
            }

            return ClientDataModel.current.pveStageDataDM[stageDataId].maxTries;
        }

        // Once the stage has an entry, the tries stored in the profile are returned as is.
        return UserProfileManager.instance.userProfile.progressCompleted[stageDataId].tries;
    }

    public int GetStageDailyWinsCount(string stageDataId)
    {
        if (UserProfileManager.instance.userProfile != null &&
            UserProfileManager.instance.userProfile.progressCompleted != null &&
            UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(stageDataId) &&
            ClientDataModel.current.pveStageDataDM.ContainsKey(stageDataId) )
        {
            // Wins are counted only for stages with limited tries, as maxTries minus the tries
            // left; maxTries 5 with 2 tries left gives 3.
            if(ClientDataModel.current.pveStageDataDM[stageDataId].maxTries > 0)
            {
                // After the reset time has passed, the stored tries are stale, so no wins are
                // counted.
                if(HasStageBeenResetByTimeLeft(stageDataId))
                {
                    return 0; //completo e 'virgem' novamente
                }

                return ClientDataModel.current.pveStageDataDM[stageDataId].maxTries - UserProfileManager.instance.userProfile.progressCompleted[stageDataId].tries;
            }
            else
            {
                //ilimitado, no caso 0 vitorias diarias pois sempre esta virgem
                return 0;
            }
        }
        // Unplayed or unknown stages, or a missing profile, give 0.
        return 0;
    }

    public bool IsFirstClearPveStage(string pveStageDataId)
    {
        // A stage counts as a first clear whenever it has no progress entry, including when the
        // profile or progress map is missing.
        if (UserProfileManager.instance.userProfile == null ||
            (UserProfileManager.instance.userProfile.progressCompleted == null) ||
            !UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(pveStageDataId))
        {
            //ainda esta virgem
            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks waves in order, then each wave's enemy flows, collecting monster ids; a null pveStage
    /// gives an empty list.
    /// </summary>
    public List<string> GetMonsterListIdsForPveStage(PveStageDM pveStage, int amountOfMonstersNeeded = -1, bool distinct = true)
    {
        List<string> enemiesFromWave = new List<string>();
        if (pveStage != null)
        {
            foreach (string waveId in pveStage.waveIds)
            {
                WaveDM wave = ClientDataModel.current.wavesDM[waveId];
                if (wave != null)
                {
                    foreach (string enemyFlowId in wave.enemyFlowIds)
                    {
                        EnemyFlowDM enemyFlowDM = ClientDataModel.current.enemyFlowsDM[enemyFlowId];
                        if (enemyFlowDM != null)
                        {
                            if (distinct)
                            {
                                // The duplicate check is a linear IndexOf over the list built so
                                // far.
                                int index = enemiesFromWave.IndexOf(enemyFlowDM.monsterId);
                                // if it is already on the list skip
                                if (index != -1)
                                    continue;
                            }

                            enemiesFromWave.Add(enemyFlowDM.monsterId);
                            // A cap of 0 or less means no cap. With flows m1, m2, m1, m3, distinct
                            // and a cap of 2, the result is m1, m2.
                            if (amountOfMonstersNeeded > 0 && enemiesFromWave.Count >= amountOfMonstersNeeded)
                                return enemiesFromWave;
                        }
                    }
                }
            }
        }

        return enemiesFromWave;
    }

    public bool IsPvEStageRefillable(string stageDataId)
    {
        if (ClientDataModel.current.pveStageDataDM != null && ClientDataModel.current.pveStageDataDM.ContainsKey(stageDataId))
        {
            PveStageDataDM pveStageData = ClientDataModel.current.pveStageDataDM[stageDataId];
            // Only stages with limited tries (maxTries above 0) can be refilled; unknown stages
            // give false.
            return pveStageData.maxTries > 0;
        }

        return false;
    }

    public bool IsPlayerAbleToRefillTries(string stageDataId)
    {
        if (ClientDataModel.current.pveStageDataDM != null && ClientDataModel.current.pveStageDataDM.ContainsKey(stageDataId))
        {
            PveStageDataDM pveStageData = ClientDataModel.current.pveStageDataDM[stageDataId];
            // maxDailyResets of 0 or less means no cap, and an unknown stage also returns true.
            // With a cap of 3, three resets already used gives false.
            if (pveStageData.maxDailyResets > 0)
            {
                return GetResetTimes(stageDataId) < pveStageData.maxDailyResets;
            }
        }

        return true;
    }

    /// <summary>
    /// Static, but it reaches the instance through the singleton. Stages with no daily reset cap
    /// never count as reset.
    /// </summary>
    private static bool HasStageBeenResetByTimeLeft(string stageDataId)
    {
        PveStageDataDM pveStageData = ClientDataModel.current.pveStageDataDM[stageDataId];
        if (pveStageData.maxDailyResets > 0)
        {
            long secsLeft = MissionProgressManager.instance.GetDailyWinsResetTimeLeft(stageDataId);
            // A negative time left means the reset moment passed; -1 is excluded because
            // GetDailyWinsResetTimeLeft returns it when the stage has no progress entry.
            if (secsLeft < 0 && secsLeft != -1) // 'virgem' mas nao pode pq sem reset vitorias
            {
                return true;
            }
        }

        return false;
    }

    public int GetResetTimes(string stageDataId)
    {
        if (UserProfileManager.instance != null && UserProfileManager.instance.userProfile != null && UserProfileManager.instance.userProfile.progressCompleted != null && UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(stageDataId))
        {
            ProgressCompleted progressCompleted = UserProfileManager.instance.userProfile.progressCompleted[stageDataId];
            // Once the reset moment has passed, a new period has begun, so used resets read as 0;
            // a stored 0 is returned directly without the time check.
            if (progressCompleted.trimesReset > 0 && HasStageBeenResetByTimeLeft(stageDataId))
            {
                return 0; //virgem
            }
            return progressCompleted.trimesReset;
        }

        return 0;
    }

    public long GetDailyWinsResetTimeLeft(string stageDataId)
    {
        if (UserProfileManager.instance != null && UserProfileManager.instance.userProfile != null && UserProfileManager.instance.userProfile.progressCompleted != null && UserProfileManager.instance.userProfile.progressCompleted.ContainsKey(stageDataId))
        {
            ProgressCompleted progressCompleted = UserProfileManager.instance.userProfile.progressCompleted[stageDataId];
            // Positive means the reset lies ahead and negative means it has passed, in the units
            // of nextResteTs and TimeUtility.ServerTs.
            return progressCompleted.nextResteTs - TimeUtility.ServerTs;
        }

        return -1;
    }

    public string[] GetPossibleLoot(string pveStageDataId)
    {
        PveStageDataDM pveStageDataDM;
        if (!ClientDataModel.current.pveStageDataDM.TryGetValue(pveStageDataId, out pveStageDataDM))
        {
            Log.Warning("GetPossibleLoot: No stage data found for key {0}", pveStageDataId);
            return null;
        }

        string rewardSetId;
        // The reward set depends on whether the stage has ever been cleared. Null is returned when
        // the stage or its reward set is missing, so callers must handle null.
        if(MissionProgressManager.instance.IsFirstClearPveStage(pveStageDataId))
        {
            rewardSetId = pveStageDataDM.firstClear_pveRewardSetId;
        } else
        {
            rewardSetId = pveStageDataDM.subsequentClear_pveRewardSetId;
        }

        PveRewardSetDM pveRewardSetDM;
        if (!ClientDataModel.current.pveRewardSetsDM.TryGetValue(rewardSetId, out pveRewardSetDM))
        {
            Log.Warning("GetPossibleLoot: No reward set found for key {0}", rewardSetId);
            return null;
        }

        return pveRewardSetDM.PveRewardIds;
    }

    public Currency GetCurrencyById(string currencyId)
    {
        // Matches the enum member name exactly and case-sensitively by scanning every value; any
        // id that matches no name yields GEM.
        foreach (Currency curEnum in System.Enum.GetValues(typeof(Currency)))
        {
            if (curEnum.ToString() == currencyId)
                return curEnum;
        }

        return Currency.GEM; // default
    }

    public bool IsStageUnblocked(PveStageDataDM pveStageDM)
    {
        var userProfile = UserProfileManager.instance.userProfile;
        if (userProfile == null)
            return false;

        // A completed stage stays unblocked even if its previous stage is not completed.
        if (IsStageCompleted(pveStageDM))
        {
            return true;
        }

        // unblock if the previous stage was completed
        return pveStageDM.previousStageDM == null || IsStageCompleted(pveStageDM.previousStageDM);
    }

    public bool IsStageUnblocked(string stageId)
    {
        // A missing id yields null, which is reported as blocked.
        PveStageDataDM pveStageDM = ClientDataModel.current.pveStageDataDM.TryGetValue(stageId);
        // Delegates to the object overload once the stage is found.
        return pveStageDM != null && IsStageUnblocked(pveStageDM);
    }

    public bool IsStageCompleted(PveStageDataDM pveStageDM)
    {
        if (pveStageDM == null)
        {
            return false;
        }

        var userProfile = UserProfileManager.instance.userProfile;
        if (userProfile == null || userProfile.progressCompleted == null)
        {
            return false;
        }

        // Completion means only that the stage id is a key in progressCompleted.
        return userProfile.progressCompleted.ContainsKey(pveStageDM.pveStageDataId);
    }

    public bool IsStageCompleted(string pveStageDataId)
    {
        if (string.IsNullOrEmpty(pveStageDataId))
        {
            return false;
        }

        PveStageDataDM pveStageDM;
        // On a miss TryGetValue leaves null, which the object overload reports as not completed.
        ClientDataModel.current.pveStageDataDM.TryGetValue(pveStageDataId, out pveStageDM);
        return IsStageCompleted(pveStageDM);
    }

    /// <summary>
    /// A chapter without an unlock stage is always playable. The others are blocked until their unlock stage is completed.
    /// </summary>
    public bool IsChapterPlayable(PveChapterDM chapterDM)
    {
        if (chapterDM == null)
        {
            return false;
        }

        // A null or empty unlock stage id marks an open chapter; otherwise the chapter is playable
        // exactly when that stage id is completed.
        if (string.IsNullOrEmpty(chapterDM.unlock_pveStageDataId))
        {
            // first chapter is unlocked
            return true;
        }

        // unblock if the previous stage was completed
        return IsStageCompleted(chapterDM.unlock_pveStageDataId);
    }
	
	/// <returns>The last playable chapter (highest display order among playable chapters)</returns>
    public PveChapterDM GetLastPlayableChapter()
    {
        // A copy of all chapters, filtered through IsChapterPlayable.
        List<PveChapterDM> pveChapterDMList = new List<PveChapterDM>(ClientDataModel.current.pveChaptersDM.Values)
            .Where(pveChapterDM => IsChapterPlayable(pveChapterDM))
            .ToList();

        // Subtracting b from a sorts descending, so with playable orders 1 and 2 and order 3 not
        // playable, the chapter with order 2 is returned.
        pveChapterDMList.Sort((a, b) => b.displayOrder - a.displayOrder); // descending order
        return pveChapterDMList[0];
    }
}
