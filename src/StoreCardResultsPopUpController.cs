/*
 * Shows the rewards of a store card purchase, sorted with towers first and heroes next, capped at
 * ten and padded with empty placeholders. Awake sorts the content ids and hooks the back button.
 * Start instantiates one reward item per content id found in the data model. With no buy animation
 * the items load straight into the final container; otherwise AnimateRewards moves them one by one
 * through the reward animator, and a skip tap can stop it and move the rest at once. The
 * entryAnimationDone flag blocks Close, and once it is set the skip button acts as the claim
 * button, which closes the popup and opens a popup for each tower or hero reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreCardResultsPopUpController : PopupController
{
    public GameObject baseAnimationContainer;
    public GameObject rewardAnimationContainer;

    public Animator baseAnimator;
    public Animator rewardAnimator;
    
    public GameObject preloadContainer;
    public GameObject rewardItemsFinalContainer;
    public GameObject rewardItemsForAnimationContainer;

    public GameObject skipButton;

    public StoreCardBackgroundBehaviour backgroundBehaviour;

    /// <summary>
    /// Caps both the rewards loaded and the total number of slots; with 3 rewards, 7 empty
    /// placeholders fill the rest.
    /// </summary>
    private const int MAX_REWARDS_TO_DISPLAY = 10;

    protected StoreCardResultsPopUpDataModel thisModel;

    /// <summary>
    /// Set only on the animated path; OnSkipButtonTap uses it to tell whether there is an animation
    /// to skip.
    /// </summary>
    private Coroutine animateRewardsCoroutine = null;

    /// <summary>
    /// Handle of the sound started on the animated path; PlayOutroAnimation stops that sound only
    /// once the handle reports done without error.
    /// </summary>
    private AsyncResult<ulong> vortexSoundIndex;

    /// <summary>
    /// unifiedItemsLoaded holds the real reward items in sorted order, unifiedItemsEmpty holds the
    /// padding placeholders, and unifiedItemsInFinalContainer holds each item already moved to the
    /// final container, which lets a skip avoid moving an item twice.
    /// </summary>
    private List<UnifiedItemPrefabController> unifiedItemsLoaded = new List<UnifiedItemPrefabController>(MAX_REWARDS_TO_DISPLAY);
    private List<UnifiedItemPrefabController> unifiedItemsEmpty = new List<UnifiedItemPrefabController>(MAX_REWARDS_TO_DISPLAY);
    private List<UnifiedItemPrefabController> unifiedItemsInFinalContainer = new List<UnifiedItemPrefabController>(MAX_REWARDS_TO_DISPLAY);
    private List<string> sortedGachaContentIds = new List<string>(MAX_REWARDS_TO_DISPLAY);
    /// <summary>
    /// Filled alongside unifiedItemsLoaded, one entry per id found in the data model;
    /// OnClaimButtonTap walks it to open the follow-up reward popups.
    /// </summary>
    private List<GachaContentDM> gachaContents = new List<GachaContentDM>(MAX_REWARDS_TO_DISPLAY);

    private void Awake()
    {
        entryAnimationDone = false;

        // The model is read only when Init succeeds.
        if (Init())
        {
            thisModel = (StoreCardResultsPopUpDataModel)popUpModel;
            
            sortedGachaContentIds.AddRange(thisModel.gachaContentIds);
            // List.Sort is not stable, so ids the sorter ranks equal, such as two towers, may end
            // up in any order.
            sortedGachaContentIds.Sort(new RewardsSorter());

            if (backgroundBehaviour != null)
            {
                backgroundBehaviour.SetCardBackground(thisModel.prefabColor);
            }
            else
            {
                Log.Warning("No store background defined! Are you missing a reference in the editor?");
            }

            // Only animated purchases hook the back button: while the animation runs, a back press
            // skips it, and the first back press after it finishes only removes this handler.
            if (thisModel.buyAnimation != BuyAnimation.NONE && thisModel.parentController != null)
            {
                thisModel.parentController.OnBackButtonSpecialAction = () =>
                {
                    if (!entryAnimationDone)
                    {
                        OnSkipButtonTap();
                    }
                    else
                    {
                        thisModel.parentController.OnBackButtonSpecialAction = null;
                    }
                };
            }
        }
    }

    private IEnumerator Start()
    {
        GameObject emptyPrefabsContainer;
        // No buy animation: items load straight into the final container and the entry is marked
        // done at once.
        if (thisModel.buyAnimation == BuyAnimation.NONE)
        {
            if (skipButton != null)
            {
                skipButton.SetActive(false);
            }
            
            baseAnimationContainer.SetActive(false);
            
            yield return StartCoroutine(PreloadRewardsObtained(rewardItemsFinalContainer));
            
            // Assigns the same list object, so every loaded item counts as already being in the
            // final container.
            unifiedItemsInFinalContainer = unifiedItemsLoaded;
            emptyPrefabsContainer = rewardItemsFinalContainer;
            SetEntryAnimationDone();
            
        }
        else
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND5241");
            
            baseAnimationContainer.SetActive(true);

            Singleton<AudioManager>.instance.PauseMusic();

            vortexSoundIndex = Singleton<AudioFactory>.instance.PlaySfx("SND5242");

            // Items load into a preload container first, so AnimateRewards can move them into the
            // animation one at a time.
            yield return StartCoroutine(PreloadRewardsObtained(preloadContainer));
            
            // AnimateRewards runs up to its first yield before this call returns, and the padding
            // below is created in that same frame, so the placeholder list is full before
            // AnimateRewards reaches its fill loop.
            animateRewardsCoroutine = StartCoroutine(AnimateRewards(unifiedItemsLoaded));
            
            emptyPrefabsContainer = preloadContainer;
        }

        int totalRewardsCounter = unifiedItemsLoaded.Count;
        // Pads up to the cap, so no placeholder is made when ten rewards loaded. Placeholders go
        // into whichever container the real items were loaded into.
        while (totalRewardsCounter < MAX_REWARDS_TO_DISPLAY )
        {
            // We instantiate the last empty prefab
            unifiedItemsEmpty.Add(Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefabEmpty(emptyPrefabsContainer));
            totalRewardsCounter++;
        }

        unifiedItemsEmpty.TrimExcess();

        yield return null;
    }

    /// <summary>
    /// With a null or empty list the entry is marked done at once and nothing animates.
    /// </summary>
    private IEnumerator AnimateRewards(List<UnifiedItemPrefabController> itemsToAnimate)
    {
        if ((itemsToAnimate == null) || (itemsToAnimate.Count == 0))
        {
            Log.Error("No items to show in animation!!!");
            SetEntryAnimationDone();
            yield break;
        }
        
        rewardAnimationContainer.SetActive(true);

        if (skipButton != null)
        {
            skipButton.SetActive(true);
        }
        
        // Waits one frame after activating the container so the animator is in its first state
        // before its clip is read.
        yield return null;

        AnimatorClipInfo[] animClipInfos = rewardAnimator.GetCurrentAnimatorClipInfo(0);
        // The clip length of layer 0 is used below to turn the state's normalized time into
        // seconds.
        float clipLength = animClipInfos[0].clip.length;

        for (int i = 0; i < itemsToAnimate.Count; i++)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND5243");
            
            UnifiedItemPrefabController uipc = itemsToAnimate[i];
            Transform itemTransform = uipc.gameObject.transform;

            itemTransform.SetParent(rewardItemsForAnimationContainer.transform);
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localScale = Vector3.one;

            // One frame after reparenting, the item is on screen before the remaining time is
            // measured.
            yield return null;

            AnimatorStateInfo animStateInfo = rewardAnimator.GetCurrentAnimatorStateInfo(0);
            // Remaining time of the current loop: with a 2 s state, a 2 s clip and normalizedTime
            // 1.25, the wait is 2 - 2 * 0.25 = 1.5 s.
            var animDuration = animStateInfo.length - (clipLength * (animStateInfo.normalizedTime % 1));

            yield return new WaitForSeconds(animDuration);

            MoveItemToFinalContainer(uipc);
        }
        
        rewardAnimationContainer.SetActive(false);

        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }

        // We fill if need be the rest of the items in the result list
        for (int i = 0; i < unifiedItemsEmpty.Count; i++)
        {
            UnifiedItemPrefabController uiEmpty = unifiedItemsEmpty[i];
            MoveItemToFinalContainer(uiEmpty);
        }
        
        // The outro plays before the flag is set, so Close stays blocked until the outro finishes.
        yield return StartCoroutine(PlayOutroAnimation());
        
        SetEntryAnimationDone();
        
        yield return null;
    }

    private IEnumerator PlayOutroAnimation()
    {
        // On the no-animation path Start turned the base container off, so the outro is skipped.
        if ((baseAnimationContainer != null) && !baseAnimationContainer.activeSelf)
        {
            yield break;
        }
        
        Singleton<AudioFactory>.instance.PlaySfx("SND5244");
        
        baseAnimator.SetTrigger("PlayOutro");

        if ((vortexSoundIndex != null) && !vortexSoundIndex.error && vortexSoundIndex.isDone)
        {
            Singleton<AudioManager>.instance.StopSfxBySoundIndex(vortexSoundIndex.value);
        }

        Singleton<AudioManager>.instance.ResumeMusic();

        // Polls once per frame until layer 0 enters the state named Finished; the container is
        // hidden only after that.
        while (!baseAnimator.GetCurrentAnimatorStateInfo(0).IsName("Finished"))
        {
            yield return null;
        }

        baseAnimationContainer.SetActive(false);
    }
    
    private IEnumerator PreloadRewardsObtained(GameObject unifiedItemsContainer)
    {
        // Stops at the cap even if more ids exist. Ids missing from the data model are logged and
        // skipped, so fewer items than ids can load.
        for (int i = 0; (i < sortedGachaContentIds.Count) && (i < MAX_REWARDS_TO_DISPLAY); i++)
        {
            string id = sortedGachaContentIds[i];
            GachaContentDM gachaContent;
            if (ClientDataModel.current.gachaContentsDM.TryGetValue(id, out gachaContent))
            {
                gachaContents.Add(gachaContent);
                UnifiedItemPrefabController uipc = Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab(unifiedItemsContainer);
                unifiedItemsLoaded.Add(uipc);
                // Each item's Init is awaited before the next item is created, so items are set up
                // in sorted order.
                yield return StartCoroutine(uipc.Init(gachaContent.lootId, gachaContent.amount.ToString(), false));
            }
            else
            {
                Log.Error("Gacha content with id {0} not found in data model!", id);
            }
        }

        unifiedItemsLoaded.TrimExcess();
        
        yield return null;
    }

    private void MoveItemToFinalContainer(UnifiedItemPrefabController uipc)
    {
        Transform uipct = uipc.gameObject.transform;
        // Reparents the item under the final container and resets its local position and scale, so
        // the container's layout places it; the item is then recorded as moved.
        uipct.SetParent(rewardItemsFinalContainer.transform);
        uipct.localPosition = Vector3.zero;
        uipct.localScale = Vector3.one;
        
        unifiedItemsInFinalContainer.Add(uipc);
    }

    private void SetEntryAnimationDone()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND5205");
        // This flag unblocks Close and turns later skip taps into claims.
        entryAnimationDone = true;
    }

    public void OnSkipButtonTap()
    {
        // During the animated path a tap skips the animation, and once the entry is done it
        // claims. While the no-animation path is still loading, a tap does nothing.
        if (animateRewardsCoroutine != null && !entryAnimationDone)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND5245");
            StartCoroutine(SkipAnimationCoroutine());
        }
        else if (entryAnimationDone)
        {
            OnClaimButtonTap();
        }
    }

    private IEnumerator SkipAnimationCoroutine()
    {
        StopCoroutine(animateRewardsCoroutine);
        animateRewardsCoroutine = null;

        skipButton.SetActive(false);
        rewardAnimationContainer.SetActive(false);
        
        // We fill if need be the rest of the items in the result list
        if (unifiedItemsInFinalContainer.Count < unifiedItemsLoaded.Count + unifiedItemsEmpty.Count)
        {
            List<UnifiedItemPrefabController> allItems = new List<UnifiedItemPrefabController>(MAX_REWARDS_TO_DISPLAY);
            allItems.AddRange(unifiedItemsLoaded);
            allItems.AddRange(unifiedItemsEmpty);
            
            foreach(UnifiedItemPrefabController uipc in allItems)
            {
                // We check if the item has already been moved to the final container
                if (unifiedItemsInFinalContainer.IndexOf(uipc) == -1)
                {
                    MoveItemToFinalContainer(uipc);
                }
            }
        }

        // The outro plays and the base container is hidden before the flag is set, so Close stays
        // blocked until both are done.
        yield return StartCoroutine(PlayOutroAnimation());

        baseAnimationContainer.SetActive(false);

        SetEntryAnimationDone();
    }

    /// <summary>
    /// Orders ids with towers before heroes and heroes before everything else. A pair where either
    /// id or its loot data is missing compares as equal.
    /// </summary>
    private class RewardsSorter : IComparer<string>
    {
        public int Compare(string gcId1, string gcId2)
        {
            GachaContentDM gachaContent1;
            GachaContentDM gachaContent2;
            if (ClientDataModel.current.gachaContentsDM.TryGetValue(gcId1, out gachaContent1) && ClientDataModel.current.gachaContentsDM.TryGetValue(gcId2, out gachaContent2))
            {
                LootDM lootDM1 = LootUtility.GetLootDMData(gachaContent1.lootId);
                LootDM lootDM2 = LootUtility.GetLootDMData(gachaContent2.lootId);

                if (lootDM1 != null && lootDM2 != null)
                {
                    // Tower against hero gives -1, and hero against any other type gives -1. Two
                    // towers, two heroes or two other types give 0.
                    if (lootDM1.lootType == LootType.TOWER && lootDM2.lootType != LootType.TOWER)
                    {
                        return -1;
                    }
                    else if (lootDM2.lootType == LootType.TOWER && lootDM1.lootType != LootType.TOWER)
                    {
                        return 1;
                    }
                    else if (lootDM1.lootType == LootType.HERO && lootDM2.lootType != LootType.TOWER && lootDM2.lootType != LootType.HERO)
                    {
                        return -1;
                    }
                    else if (lootDM2.lootType == LootType.HERO && lootDM1.lootType != LootType.TOWER && lootDM1.lootType != LootType.HERO)
                    {
                        return 1;
                    }
                }
            }

            return 0;
        }
    }

    public void OnClaimButtonTap()
    {
        // Close runs first. The reward popups then open in sorted reward order, one per tower or
        // hero; other loot types get no popup.
        Singleton<AudioFactory>.instance.PlaySfx("SND5206");

        Close();
        
        foreach (GachaContentDM gachaContent in gachaContents)
        {
            LootDM lootDM = LootUtility.GetLootDMData(gachaContent.lootId);
            if (lootDM != null)
            {
                if (lootDM.lootType == LootType.TOWER)
                {
                    // Show Tower reward
                    PopupManager.ShowPopup(PopupModelBuilder.ShowTowerEarnedPopUp(lootDM, false));
                }
                else if (lootDM.lootType == LootType.HERO)
                {
                    // Show Hero Reward
                    PopupManager.ShowPopup(PopupModelBuilder.EarnedLootPopup(new LootItemData(lootDM, gachaContent.amount, LootRarity.NORMAL, string.Empty, string.Empty), EarnedLootPopUpDataModel.EarnedComingFrom.OFFER_STORE));
                }
            }
        }
    }

    public override void Close(bool fromBackButton = false)
    {
        // Does nothing until the entry is marked done.
        if (!entryAnimationDone)
        {
            return;
        }
        
        // A back press after an animated purchase goes to OnSkipButtonTap, which calls
        // OnClaimButtonTap because the flag is set, and that then calls Close(false). So the
        // reward popups still open.
        if (fromBackButton && thisModel.buyAnimation != BuyAnimation.NONE)
        {
            OnSkipButtonTap();
        }
        else
        {
            // onCloseAction runs before the popup manager closes this popup.
            if (thisModel.onCloseAction != null)
            {
                thisModel.onCloseAction.Invoke();
            }
            
            PopupManager.ClosePopup(popUpModel);
        }
    }
}
