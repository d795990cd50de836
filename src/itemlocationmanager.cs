/*
 * Builds a map from each treasure, hero treasure and hero tower id to an ItemLocation that records
 * where that item can be obtained. A pass over the data model runs at Start and again on every
 * data model update. It rebuilds the dictionary and records arena, weekly leaderboard and level-up
 * sources. It then triggers a second pass that depends on the user profile, covering stages, the
 * token store, the store and daily login. That second pass also runs on every profile update. Each
 * pass hands its work to WorkQueue.Do and polls a completion flag once per frame before going on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class ItemLocationManager : Singleton<ItemLocationManager>
{
    /// <summary>
    /// Keys are the ids of treasures, hero treasures and hero towers only. Sources are recorded
    /// only for loot whose lootId matches one of these keys, so loot of any other kind is skipped.
    /// </summary>
    public Dictionary<string, ItemLocation> itemLocations;

    private void Start()
    {
        // Both handlers are subscribed before the first pass starts, so later data or profile
        // changes trigger fresh passes.
        Singleton<InitializationManager>.instance.DataModelUpdated += HandleDataModelUpdated;
        Singleton<UserProfileManager>.instance.Updated += UpdateUserProfileItems;
        HandleDataModelUpdated();
    }

    private void HandleDataModelUpdated()
    {
        StartCoroutine(UpdateDMItemsCoroutine());
    }

    private IEnumerator UpdateDMItemsCoroutine()
    {
        // The data model pass does nothing until InitializationManager reports that it is online.
        yield return StartCoroutine(Singleton<InitializationManager>.instance.WaitForOnline());

        DateTime time1 = DateTime.Now;
        bool complete = false;
        // The lambda only sets complete when it has finished. The loop further down polls that
        // flag one frame at a time before the coroutine continues.
        WorkQueue.Do(() =>
        {
            // Each data model pass starts from a new dictionary, so sources recorded by an earlier
            // pass are dropped.
            itemLocations = new Dictionary<string, ItemLocation>();
            ClientDataModel clientDM = ClientDataModel.current;
            
            foreach (TreasureDM treasureDM in clientDM.treasuresDM.Values)
            {
                itemLocations[treasureDM.id] = new ItemLocation();
            }

            foreach (TreasureDM treasureDM in clientDM.heroTreasuresDM.Values)
            {
                itemLocations[treasureDM.id] = new ItemLocation();
            }

            foreach (TowerDM towerDM in clientDM.heroTowersDM.Values)
            {
				itemLocations[towerDM.towerId] = new ItemLocation();
            }

            foreach (PvpRewardDM arenaRewardDM in clientDM.pvpRewardsDM.Values)
            {
                LootDM lootDM = clientDM.lootsDM.TryGetValue(arenaRewardDM.lootId);
                // The reward's loot is recorded only when its lootId is already a key, and the
                // arena reward id is stored as the location key.
                if (itemLocations.ContainsKey(lootDM.lootId))
                {
                    itemLocations[lootDM.lootId].AddItem(arenaRewardDM.id, ItemLocation.LocationType.ARENA);
                }
            }

            SeasonWeekDM seasonWeekDM = ClientDataModel.currentWeekDM;
            ArenaWeeklyRewardDM arenaWeeklyRewardDM;
            // Only the current season week's leaderboard rewards are recorded. When there is no
            // current week, or that week has no reward entry, this step is skipped.
            if (seasonWeekDM != null && clientDM.arenaWeeklyRewardsDM.TryGetValue(seasonWeekDM.weekId, out arenaWeeklyRewardDM))
            {
                foreach (string arenaRewardId in arenaWeeklyRewardDM.arenaRewardIds)
                {
                    ArenaRewardDM arenaRewardDM;
                    if (clientDM.arenaRewardsDM.TryGetValue(arenaRewardId, out arenaRewardDM))
                    {
                        foreach (ArenaRewardItemDM arenaRewardItemDM in arenaRewardDM.rewardItems)
                        {
                            LootDM lootDM = clientDM.lootsDM.TryGetValue(arenaRewardItemDM.lootId);
                            if (itemLocations.ContainsKey(lootDM.lootId))
                            {
                                itemLocations[lootDM.lootId].AddItem(arenaRewardDM.id, ItemLocation.LocationType.ARENA_LEADERBOARD);
                            }
                        }
                    }
                }
            }

            foreach (var playerLevelDM in clientDM.playerLevelExpRequirementDM)
            {
                foreach (var playerLevelRewardDM in playerLevelDM.playerLevelRewards)
                {
                    var lootDM = clientDM.lootsDM[playerLevelRewardDM.lootId];
                    // Only tower loot is recorded for level-up rewards, keyed by the level as a
                    // string. For example, a tower granted at level 5 is stored under "5".
                    if (lootDM.lootType == LootType.TOWER)
                    {
                        if (itemLocations.ContainsKey(lootDM.lootId))
                        {
                            itemLocations[lootDM.lootId].AddItem(playerLevelDM.level.ToString(), ItemLocation.LocationType.LEVEL_UP);
                        }
                    }
                }
            }

            complete = true;
        });

        while (!complete)
        {
            yield return null;
        }

        // Profile-dependent sources are added to the new dictionary right away, because they were
        // lost when the dictionary was rebuilt.
        UpdateUserProfileItems(Singleton<UserProfileManager>.instance.userProfile);

        DateTime time2 = DateTime.Now;
        // The elapsed time is measured from after the online wait and logged with two decimals.
        // For example, 1.237 seconds is logged as 1.24.
        float delay = (float)(time2 - time1).TotalSeconds;
        Log.Debug("ItemLocationManager: Finished UpdateDMItems in {0} seconds", delay.ToString("N2"));
    }

    private void UpdateUserProfileItems(UserProfile profile)
    {
        // Profile updates that arrive before the first data model pass has built the dictionary
        // are ignored. That pass calls this method itself once it is done.
        if (ClientDataModel.current == null || itemLocations == null)
        {
            return;
        }

        StartCoroutine(UpdateUserProfileItemsCoroutine(profile));
    }

    private IEnumerator UpdateUserProfileItemsCoroutine(UserProfile profile)
    {
        DateTime time1 = DateTime.Now;
        bool complete = false;
        // This pass adds to the existing dictionary without clearing it. AddItem ignores a key
        // already in the same list, so repeated passes do not record duplicates.
        WorkQueue.Do(() => 
        {
            ClientDataModel clientDM = ClientDataModel.current;

            foreach (PveStageDataDM pveStage in clientDM.pveStageDataDM.Values)
            {
                // A stage contributes its first-clear reward set or its subsequent-clear reward
                // set, depending on what MissionProgressManager reports for that stage. The stage
                // id is the location key.
                string rewardSetId = Singleton<MissionProgressManager>.instance.IsFirstClearPveStage(pveStage.pveStageDataId) ? pveStage.firstClear_pveRewardSetId : pveStage.subsequentClear_pveRewardSetId;
                PveRewardSetDM pveRewardSet = clientDM.pveRewardSetsDM.TryGetValue(rewardSetId);
                foreach (string pveRewardId in pveRewardSet.PveRewardIds)
                {
                    PveRewardDM pveReward = clientDM.pveRewardsDM.TryGetValue(pveRewardId);
                    LootDM lootDM = clientDM.lootsDM.TryGetValue(pveReward.lootId);
                    if (itemLocations.ContainsKey(lootDM.lootId))
                    {
                        itemLocations[lootDM.lootId].AddItem(pveStage.pveStageDataId, ItemLocation.LocationType.STAGE);
                    }
                }
            }

            // Only arena store items listed as active in the store config are recorded, each keyed
            // by its sku.
            string[] storeReadAndBuyTokenStoreItemIds = clientDM.storeConfigDM.active_arenaStoreItemIds;
            foreach (string arenaStoreItemId in storeReadAndBuyTokenStoreItemIds)
            {
                ArenaStoreItemDM arenaStoreItem = clientDM.arenaStoreItemsDM[arenaStoreItemId];
                LootDM lootDM = clientDM.lootsDM.TryGetValue(arenaStoreItem.lootId);
                if (itemLocations.ContainsKey(lootDM.lootId))
                {
                    itemLocations[lootDM.lootId].AddItem(arenaStoreItem.sku, ItemLocation.LocationType.TOKEN_STORE);
                }
            }
            
            foreach (StoreOfferDM storeItem in clientDM.storeOffersDM.Values)
            {
                // For each store offer, the profile supplies the step contents it could reach
                // next. The loot of every gacha content in those steps is recorded under the
                // offer's sku.
                List<StepContentDM> stepContents = profile.GetAllPossibleNextStepContent(storeItem.sku);

                foreach (StepContentDM stepContent in stepContents)
                {
                    foreach (string gachaContentId in stepContent.gachaContentIds)
                    {
                        GachaContentDM gacha = clientDM.gachaContentsDM.TryGetValue(gachaContentId);
                        LootDM lootDM = clientDM.lootsDM.TryGetValue(gacha.lootId);
                        if (itemLocations.ContainsKey(lootDM.lootId))
                        {
                            itemLocations[lootDM.lootId].AddItem(storeItem.sku, ItemLocation.LocationType.STORE);
                        }
                    }
                }
            }

            // Only the current user's daily bonus set is used, and its set id is the location key.
            var dailyBonusSet = Singleton<DailyLoginManager>.instance.GetCurrentUserBonusSet();
            foreach (string dailyRewardId in dailyBonusSet.dailyRewardIds)
            {
                DailyRewardDM reward = clientDM.dailyRewardsDM.TryGetValue(dailyRewardId);
                LootDM lootDM = clientDM.lootsDM.TryGetValue(reward.lootId);
                if (itemLocations.ContainsKey(lootDM.lootId))
                {
                    itemLocations[lootDM.lootId].AddItem(dailyBonusSet.id, ItemLocation.LocationType.DAILY_LOGIN);
                }
            }

            complete = true;
        });

        while (!complete)
        {
            yield return null;
        }

        DateTime time2 = DateTime.Now;
        float delay = (float)(time2 - time1).TotalSeconds;
        Log.Debug("ItemLocationManager: Finished UpdateUserProfileDependentItems in {0} seconds", delay.ToString("N2"));
    }
}

/// <summary>
/// Holds one list of source keys per LocationType. What a key means depends on the list: a stage
/// id, an sku, a reward id, a level number or a bonus set id.
/// </summary>
public class ItemLocation
{
    public enum LocationType { ARENA, STAGE, STORE, ARENA_LEADERBOARD, TOKEN_STORE, LEVEL_UP, DAILY_LOGIN };
    public List<string> pve;
    public List<string> store;
	public List<string> tokenStore;
    public List<string> arenaBattle;
    public List<string> arenaLeaderboard;
    public List<string> dailyLogin;
    public List<string> levelUp;

	public ItemLocation()
	{
		pve = new List<string>();
        store = new List<string>();
		tokenStore = new List<string>();
        arenaBattle = new List<string>();
        arenaLeaderboard = new List<string>();
        dailyLogin = new List<string>();
        levelUp = new List<string>();
	}

    /// <summary>
    /// Selects the list for the given type and appends the key when it is not already present. It
    /// returns true when the key was added and false when it was already there. The Contains check
    /// is a linear scan of that list.
    /// </summary>
    public bool AddItem(string key, LocationType type)
    {
        List<string> list = null;
        switch (type)
        {
            case ItemLocation.LocationType.ARENA:
                list = arenaBattle;
                break;
            case ItemLocation.LocationType.STAGE:
                list = pve;
                break;
            case ItemLocation.LocationType.STORE:
                list = store;
                break;
            case ItemLocation.LocationType.TOKEN_STORE:
                list = tokenStore;
                break;
			case ItemLocation.LocationType.ARENA_LEADERBOARD:
				list = arenaLeaderboard;
				break;
            case ItemLocation.LocationType.DAILY_LOGIN:
                list = dailyLogin;
                break;
            case ItemLocation.LocationType.LEVEL_UP:
                list = levelUp;
                break;
            default:
                Log.Error("ItemLocationManager.AddItem case not found {0}", type);
                break;
        }

		if (!list.Contains(key))
		{
			list.Add(key);

			return true;
		}

		return false;
	}
}
