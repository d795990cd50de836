/*
 * Shows the outcome of nuking a PvE stage: XP earned, the coin reward, eight reward slots and the
 * stage title, read from the NukeResultsPopUpModel given to the popup base. Its buttons run the
 * model's re-nuke or close action and then close the popup. Closing also stops the sounds started
 * when the popup opened, where their handles are available.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NukeResultsPopUpController : PopupController
{
    /// <summary>
    /// Fixed slot count: eight instantiate calls are made, with empty items filling slots that have
    /// no reward.
    /// </summary>
    private const int MAX_REWARDS_TO_DISPLAY = 8;

    [SerializeField]
    private Image playerAvatar;
    [SerializeField]
    private Text playerXPText;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private GameObject rewardsContainer;
    [SerializeField]
    private Text nukeCurrencyAmountText;
    [SerializeField]
    private Text stageNameText;
    [SerializeField]
    private Text stageNameShadowText;

    protected NukeResultsPopUpModel model;

    private List<AsyncResult<ulong>> soundIndexList = new List<AsyncResult<ulong>>();

    private void Awake()
    {
        if (Init(true))
        {
            model = popUpModel as NukeResultsPopUpModel;

            Singleton<AssetInstantiatorHelper>.instance.ConfigureUserPicture(playerAvatar, false);

            // XP earned is the difference from cachedUserXp, shown in the localized number format;
            // e.g. 1250 now with 1200 cached shows 50.
            int xpEarned = Singleton<UserProfileManager>.instance.userProfile.basicUserData.exp - Singleton<UserProfileManager>.instance.cachedUserXp;
            playerXPText.text = xpEarned.ToString(Singleton<AppLocalization>.instance.Get("results_xp_earned_format"));

            coinsText.text = model.pveStageDataDM.coinsReward.ToString(Singleton<AppLocalization>.instance.Get("results_coins_earned_format"));

            // A null response leaves every slot empty.
            string[] pveRewardIds = model.nukeResponseObject != null ? model.nukeResponseObject.pveRewardIds : null;
            for (int i = 0; i < MAX_REWARDS_TO_DISPLAY; i++)
            {
                StageRewardData rewardData = null;
                if (pveRewardIds != null && i < pveRewardIds.Length)
                {
                    // A lookup that yields null produces an empty slot rather than an error.
                    rewardData = ClientDataModel.stageRewardsMap.TryGetValue(pveRewardIds[i]);
                }

                if (rewardData != null)
                {
                    Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab(rewardData._lootId, rewardData._amount.ToString(), true, rewardsContainer);
                }
                else
                {
                    Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefabEmpty(rewardsContainer);
                }
            }

            string localizedAmount = string.Format(Singleton<AppLocalization>.instance.Get("pveprebattlepopup_nuke_amount"), model.pveStageDataDM.nukeCost);
            nukeCurrencyAmountText.text = localizedAmount;

            #region Title
            if (stageNameText != null && stageNameShadowText != null)
            {
                // stageIndex is zero-based, so index 0 displays as stage 1.
                string chapterStageText = string.Format(Singleton<AppLocalization>.instance.Get("chapter_stage_numbers_format"), model.pveStageDataDM.pveChapterDM.displayOrder, model.pveStageDataDM.stageIndex + 1);
                stageNameShadowText.text = stageNameText.text = string.Format(Singleton<AppLocalization>.instance.Get("nuke_result_big_title_subtitle"), chapterStageText);
            }
            #endregion
        }
        else
        {
            Log.Error("Couldn't initialize Nuke Results! Check previous logs!");
        }

        // The sounds play even when Init fails; each returned handle is kept so that Close can
        // stop it.
        soundIndexList.Add(Singleton<AudioFactory>.instance.PlaySfx("SND6106"));
        soundIndexList.Add(Singleton<AudioFactory>.instance.PlaySfx("SND6108"));
        soundIndexList.Add(Singleton<AudioFactory>.instance.PlaySfx("SND6109"));
    }

    public void OnNukeButtonTap()
    {
        if (model.onReNukeAction != null)
        {
            model.onReNukeAction();
        }

        // Closing with false, so Close does not run onCloseAction on top of the re-nuke.
        Close(false);
    }

    public void OnCloseButtonTap()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND6107");

        if (model.onCloseAction != null)
        {
            model.onCloseAction();
        }

        Close(false);
    }

    /// <summary>
    /// Runs onCloseAction only for the back button, since OnCloseButtonTap has already run it. A
    /// sound is stopped only if its AsyncResult is done without error, because value holds no index
    /// before then.
    /// </summary>
    public override void Close(bool fromBackButton = false)
    {
        if(fromBackButton && model.onCloseAction != null)
        {
            model.onCloseAction();
        }

        PopupManager.ClosePopup(popUpModel);

        if(soundIndexList != null)
        {
            foreach(var result in soundIndexList)
            {
                if(result != null && result.error == false && result.isDone)
                {
                    Singleton<AudioManager>.instance.StopSfxBySoundIndex(result.value);
                }
            }
        }
    }
}
