/*
 * Carries loot data, its source, an optional daily-bonus object, and a dismiss callback into an
 * earned-loot popup.
 */
using System;

public class EarnedLootPopUpDataModel : PopupDataModel
{
    public enum EarnedComingFrom
    {
        NULL,
        COLLECTION,
        ARENA_STORE,
        BATTLE,
        RANKING_REWARD,
        OFFER_STORE,
        DAILY_LOGIN,
        LEVEL_UP,
    }

    public LootItemData lootData;
    public EarnedComingFrom comingFrom;

    public Action onDismissAction;

    public DailyBonusInfoObject dailyInfo;
}
