// The scene table that the start registers: scene name to the scene's root controller types
// (by name, so a scene whose controller is not in the build only warns). Scene and popup names
// are those of SceneRegistry and PopupSceneRegistry (src/HistoryManager.cs). A root may carry the
// settings of its fields, "Type field=value ...", as the scene's content sets them (see the
// engine's Scenes: an enum by name, a number, or the roots of the named types).
using System.Collections.Generic;

public static class SceneTable
{
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "SplashScene", new[] { "SplashSceneController" } },
        { "MainMenuScene", new[] { "MainMenuSceneController" } },
        { "DeckScene", new[] { "DeckSceneController" } },
        { "MiniGameScene", new[] { "MiniGameSceneController", "MinigameManager", "LevelManager", "EntityFactory", "SpawnManager",
            "WaveManager", "LootManager", "PveDialogMessageManager", "PostBattleScreenManager", "AssetsPoolManager", "StatusFactory",
            "IA", "IATower", "ResourceButtonController", "TowerSkillButtonController",
            "DeckCharacter", "DeckCharacter", "DeckCharacter", "DeckCharacter", "DeckCharacter",
            "PowerButtonController", "PowerButtonController", "PowerButtonController" } },
        { "WorldMapScene", new[] { "WorldMapSceneController" } },
        { "WorldMapUIScene", new[] { "WorldMapUIManager", "TopBarController parent=WorldMapUIManager", "CurrencyButtonGroupController parent=TopBarController",
            "LeaderboardController parent=WorldMapUIManager", "StoreButtonControler parent=WorldMapUIManager", "TokenStoreButtonController parent=WorldMapUIManager",
            "PlayerTaskWorldButtonController parent=WorldMapUIManager", "CollectionButtonController parent=WorldMapUIManager", "CollectionButtonController parent=WorldMapUIManager",
            "CollectionButtonController parent=WorldMapUIManager", "CollectionButtonController parent=WorldMapUIManager", "CollectionButtonController parent=WorldMapUIManager",
            "MailboxBarController parent=WorldMapUIManager", "NotificationIconController type=PROMO parent=MailboxBarController",
            "ArenaSeasonManager parent=WorldMapUIManager", "LeaderboardRewardsTabController parent=LeaderboardController rewardsExtraElements=SeasonTimerController",
            "SeasonTimerController seasonWeekTimer=true parent=LeaderboardRewardsTabController active=false" } },
        { "DebugScene", new[] { "DebugSceneController" } },
        { "StoreScene", new[] { "StoreSceneController storeCardObjects=StoreEpisodeContent", "StoreEpisodeContent parent=StoreSceneController",
            "StoreOfferController parent=StoreSceneController", "StoreOfferController parent=StoreSceneController", "StoreOfferController parent=StoreSceneController",
            "StoreOfferController parent=StoreSceneController", "CurrencyButtonGroupController parent=StoreSceneController" } },
        { "StoreSceneRefactor", new[] { "StoreSceneRefactorController", "StoreCardsManager parent=StoreSceneRefactorController",
            "StoreCardTextColorsUtil parent=StoreSceneRefactorController", "CurrencyButtonGroupController parent=StoreSceneRefactorController" } },
        { "MissionMapScene", new[] { "MissionMapSceneController" } },
        { "MissionMapTransitionScene", new[] { "MissionMapTransitionController" } },
        { "PlayerTaskScene", new[] { "PlayerTaskSceneController" } },
        { "ComicScene", new[] { "ComicSceneController" } },
        // Popups
        { "InfoTestPopup", new[] { "InfoTestPopupController" } },
        { "CollectionScene", new[] { "CollectionSceneController" } },
        { "GemConfirmPopUp", new[] { "GemConfirmPopUpController" } },
        { "CurrencyShopScene", new[] { "CurrencyStoreSceneController currencyButtonControllers=CurrencyStoreButtonController",
            "CurrencyStoreButtonController currency=GEM offersList=CurrencyOfferController parent=CurrencyStoreSceneController",
            "CurrencyStoreButtonController currency=COIN offersList=CurrencyOfferController parent=CurrencyStoreSceneController",
            "CurrencyStoreButtonController currency=TICKET offersList=CurrencyOfferController parent=CurrencyStoreSceneController",
            "CurrencyStoreButtonController currency=HEART offersList=CurrencyOfferController parent=CurrencyStoreSceneController",
            "CurrencyOfferController parent=CurrencyStoreSceneController", "CurrencyOfferController parent=CurrencyStoreSceneController", "CurrencyOfferController parent=CurrencyStoreSceneController",
            "CurrencyOfferController parent=CurrencyStoreSceneController", "CurrencyOfferController parent=CurrencyStoreSceneController", "CurrencyOfferController parent=CurrencyStoreSceneController" } },
        { "ForceUpdatePopUp", new[] { "ForceUpdatePopUpController" } },
        { "RateUsPopUp", new[] { "RateUsSceneController" } },
        { "CollectRewardsPopUp", new[] { "CollectRewardsPopupController" } },
        { "PreBattlePopup", new[] { "PreBattlePopupController", "TowerRankUpItemController", "TowerRankUpItemController", "TowerRankUpItemController" } },
        { "EarnedLootResultsPopUp", new[] { "EarnedLootResultsPopUpController" } },
        { "HeroRewardPopup", new[] { "HeroRewardPopup" } },
        { "ChapterSelectionPopUp", new[] { "ChapterSelectionPopUpController" } },
        { "PvEPreBattlePopUp", new[] { "PvEPreBattlePopUpController" } },
        { "PurchasePopUp", new[] { "PurchasePopUpController" } },
        { "HowToGetPopup", new[] { "HowToGetPopupController" } },
        { "PromoBannerPopUp", new[] { "PromoBannerSceneController" } },
        { "TowerPowerPopUp", new[] { "TowerEarnedPopUpController" } },
        { "MonthlyLoginBonusPopup", new[] { "DailyBonusPopupController" } },
        { "DailyLoginPopup", new[] { "DailyBonusPopupController" } },
        { "StoreCustomInfoPopUp", new[] { "StoreCustomInfoPopUpController" } },
        { "StoreCardResultsPopUp", new[] { "StoreCardResultsPopUpController" } },
        { "PlayerTaskResultsPopUp", new[] { "PlayerTaskResultsPopupController" } },
        { "NukeResultsPopUp", new[] { "NukeResultsPopUpController" } },
        { "TowerItemPopup", new[] { "TowerItemPopupController" } },
        { "SettingsPopUp", new[] { "SettingsPopUpController", "MusicSettingsController parent=SettingsPopUpController", "SFXSettingsController parent=SettingsPopUpController",
            "PlayerInfoController parent=SettingsPopUpController", "TermsBehaviour parent=SettingsPopUpController" } },
    };
}
