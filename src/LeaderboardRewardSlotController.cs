/*
 * Fills one leaderboard reward row. SetData looks up an arena reward entry by id and shows its
 * localized place label. It then loads each reward item through SetRewardData, waiting for one to
 * finish before starting the next, and finally reveals the row. The looked-up entry stays in a
 * field that SetComponentsEnabled and SetSelectedSlot read, so SetData must have found it before
 * either is used.
 */
using UnityEngine;
using UnityEngine.UI;
using Loading;
using Com.LiƤ.Collection;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardRewardSlotController : MonoBehaviour
{

    public Text placeLabel;
    public GameObject[] rewardItems;
    public GameObject[] rewardsIconsSelectedFrame;
    public LootItemDisplayLogic[] lootItemDisplayLogic;

    private ArenaRewardDM arenaRewardsDm;

    public System.Collections.IEnumerator SetData(string arenaRewardsId)
    {
        // An unknown id leaves the row untouched and the coroutine just ends.
        if (ClientDataModel.current.arenaRewardsDM.TryGetValue(arenaRewardsId, out arenaRewardsDm))
        {
            string placeText = Singleton<AppLocalization>.instance.Get(arenaRewardsDm.slotNameOnTop);

            placeLabel.text = placeText;

            for (int weeklyRewardI = 0; weeklyRewardI < arenaRewardsDm.rewardItems.Length; weeklyRewardI++)
            {
                int itemAmount = arenaRewardsDm.rewardItems[weeklyRewardI].amount;
                // Reward i is drawn by lootItemDisplayLogic[i], so that array needs an entry for
                // every reward item.
                yield return StartCoroutine(SetRewardData(weeklyRewardI, arenaRewardsDm.rewardItems[weeklyRewardI].lootId, itemAmount));
            }

            SetComponentsEnabled(true);
        }

        yield return null;
    }

    private System.Collections.IEnumerator SetRewardData(int index, string rewardLootId, int amount)
    {
        // Get Loot
        LootDM lootDm = LootUtility.GetLootDMData(rewardLootId);
        if (lootDm == null)
        {
            Log.Error("LeaderboardRewardSlotController: lootId " + rewardLootId + ", not found !");
            yield break;
        }

        LootUtility.LootDataProxy lootDataProxy = LootUtility.GetLootData(lootDm.lootType, lootDm.lootId);

        // Treasures show the rarity of the hero they are assigned to when both lookups succeed;
        // heroes always show an amount of 1.
        if (lootDataProxy.lootType == LootType.TREASURE)
        {
            string heroTreasuresAssigmentMap;

            if (ClientDataModel.heroTreasuresAssignmentMap.TryGetValue(lootDm.lootId, out heroTreasuresAssigmentMap))
            {
                CharacterDM heroDm = null;

                if (ClientDataModel.current.heroesDM.TryGetValue(heroTreasuresAssigmentMap, out heroDm))
                {
                    lootItemDisplayLogic[index].SetLootRarity(heroDm.characterRarity);
                }
            }
        }
        else if (lootDataProxy.lootType == LootType.HERO)
        {
            amount = 1;
        }

        yield return StartCoroutine(lootItemDisplayLogic[index].SetAndChangeAsset(lootDataProxy.assetPath,
                                    lootDataProxy.bundleId,
                                    amount));

    }

    private void SetComponentsEnabled(bool enable)
    {
        placeLabel.enabled = enable;

        for (int rewardItemI = 0; rewardItemI < rewardItems.Length; rewardItemI++)
        {
            // With 5 item objects and 3 rewards, indexes 0 to 2 show and 3 and 4 hide; passing
            // false hides all of them.
            rewardItems[rewardItemI].SetActive(enable && rewardItemI < arenaRewardsDm.rewardItems.Length);
        }
    }

    public void SetSelectedSlot(bool select)
    {
        // Toggles one frame per reward item rather than one per frame object.
        for (int rewardsIconsSelectedFrameI = 0; rewardsIconsSelectedFrameI < arenaRewardsDm.rewardItems.Length; rewardsIconsSelectedFrameI++)
        {
            rewardsIconsSelectedFrame[rewardsIconsSelectedFrameI].SetActive(select);
        }
    }

    public void RemoveSlot()
    {
        GameObject.Destroy(gameObject);
    }

}
