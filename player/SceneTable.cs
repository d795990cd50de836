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
        // The battle's parts are the content of its controller's object: they go when it goes.
        { "MiniGameScene", new[] { "MiniGameSceneController", "MinigameManager parent=MiniGameSceneController", "LevelManager parent=MiniGameSceneController",
            "EntityFactory parent=MiniGameSceneController", "SpawnManager parent=MiniGameSceneController", "WaveManager parent=MiniGameSceneController",
            "LootManager parent=MiniGameSceneController", "PveDialogMessageManager parent=MiniGameSceneController", "PostBattleScreenManager parent=MiniGameSceneController",
            "HeroesStatsUIController parent=PostBattleScreenManager heroesSlotControllers=5",
            "LootsNewResultsController parent=PostBattleScreenManager lootSlots=5 active=false", "AssetsPoolManager parent=MiniGameSceneController",
            "StatusFactory parent=MiniGameSceneController", "IA parent=MiniGameSceneController", "IATower parent=MiniGameSceneController",
            "ResourceButtonController parent=MiniGameSceneController", "TowerSkillButtonController parent=MiniGameSceneController",
            "DeckCharacter parent=MiniGameSceneController", "DeckCharacter parent=MiniGameSceneController", "DeckCharacter parent=MiniGameSceneController",
            "DeckCharacter parent=MiniGameSceneController", "DeckCharacter parent=MiniGameSceneController", "PowerButtonController parent=MiniGameSceneController",
            "PowerButtonController parent=MiniGameSceneController", "PowerButtonController parent=MiniGameSceneController" } },
        { "WorldMapScene", new[] { "WorldMapSceneController" } },
        { "WorldMapUIScene", new[] { "WorldMapUIManager", "TopBarController parent=WorldMapUIManager", "CurrencyButtonGroupController parent=TopBarController currencyButtons=6",
            "LeaderboardController parent=WorldMapUIManager", "StoreButtonControler parent=WorldMapUIManager", "TokenStoreButtonController parent=WorldMapUIManager",
            "PlayerTaskWorldButtonController parent=WorldMapUIManager", "CollectionButtonController parent=WorldMapUIManager.deckCanvas", "CollectionButtonController parent=WorldMapUIManager.deckCanvas",
            "CollectionButtonController parent=WorldMapUIManager.deckCanvas", "CollectionButtonController parent=WorldMapUIManager.deckCanvas", "CollectionButtonController parent=WorldMapUIManager.deckCanvas",
            "MailboxBarController parent=WorldMapUIManager", "NotificationIconController type=PROMO parent=MailboxBarController",
            "ArenaSeasonManager parent=WorldMapUIManager", "LeaderboardRewardsTabController parent=LeaderboardController rewardsExtraElements=SeasonTimerController rewardsSlotPrefab=LeaderboardRewardSlotController",
            "LeaderboardRewardSlotController parent=LeaderboardRewardsTabController lootItemDisplayLogic=3 rewardItems=3 rewardsIconsSelectedFrame=3",
            "SeasonTimerController seasonWeekTimer=true parent=LeaderboardRewardsTabController active=false",
            // The profile hides its texts' parents while its points bar moves: its parts sit in a panel.
            "PlayerProfileController parent=WorldMapUIManager nested=true" } },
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
        { "CollectionScene", new[] { "CollectionSceneController", "CollectionLevelUpStatsLogic parent=CollectionSceneController currentLevelTexts=1",
            "CollectionEvolveButtonLogic parent=CollectionSceneController currentEvolveTexts=1",
            "CollectionRarityStarsLogic parent=CollectionSceneController currentRarityStars=5 evolveRarityStars=5" } },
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
        // The slot prefab's collect button holds its label, a Text (here the button stands as that label).
        { "CollectRewardsPopUp", new[] { "CollectRewardsPopupController collectRewardSlot=CollectRewardSlotController",
            "CollectRewardSlotController parent=CollectRewardsPopupController collectButton=UIAppLocalize", "UIAppLocalize parent=CollectRewardSlotController" } },
        { "PreBattlePopup", new[] { "PreBattlePopupController", "TowerRankUpItemController parent=PreBattlePopupController",
            "TowerRankUpItemController parent=PreBattlePopupController", "TowerRankUpItemController parent=PreBattlePopupController" } },
        { "EarnedLootResultsPopUp", new[] { "EarnedLootResultsPopUpController" } },
        { "HeroRewardPopup", new[] { "HeroRewardPopup", "WholeHeroResultController parent=HeroRewardPopup",
            "CollectionRarityStarsLogic parent=WholeHeroResultController currentRarityStars=5 evolveRarityStars=5" } },
        { "ChapterSelectionPopUp", new[] { "ChapterSelectionPopUpController" } },
        { "PvEPreBattlePopUp", new[] { "PvEPreBattlePopUpController" } },
        { "PurchasePopUp", new[] { "PurchasePopUpController" } },
        { "HowToGetPopup", new[] { "HowToGetPopupController", "UnifiedItemPrefabController parent=HowToGetPopupController lootRarityStarsObjects=5" } },
        { "PromoBannerPopUp", new[] { "PromoBannerSceneController" } },
        { "TowerPowerPopUp", new[] { "TowerEarnedPopUpController" } },
        { "MonthlyLoginBonusPopup", new[] { "DailyBonusPopupController", "DailyBonusItemController parent=DailyBonusPopupController",
            "UnifiedItemPrefabController parent=DailyBonusItemController lootRarityStarsObjects=5" } },
        { "DailyLoginPopup", new[] { "DailyBonusPopupController", "DailyBonusItemController parent=DailyBonusPopupController",
            "UnifiedItemPrefabController parent=DailyBonusItemController lootRarityStarsObjects=5" } },
        { "StoreCustomInfoPopUp", new[] { "StoreCustomInfoPopUpController" } },
        { "StoreCardResultsPopUp", new[] { "StoreCardResultsPopUpController" } },
        { "PlayerTaskResultsPopUp", new[] { "PlayerTaskResultsPopupController", "TreasureObjectResultController parent=PlayerTaskResultsPopupController",
            "TreasureObjectResultController parent=PlayerTaskResultsPopupController", "TreasureObjectResultController parent=PlayerTaskResultsPopupController" } },
        { "NukeResultsPopUp", new[] { "NukeResultsPopUpController" } },
        { "TowerItemPopup", new[] { "TowerItemPopupController" } },
        { "SettingsPopUp", new[] { "SettingsPopUpController", "MusicSettingsController parent=SettingsPopUpController", "SFXSettingsController parent=SettingsPopUpController",
            "PlayerInfoController parent=SettingsPopUpController", "TermsBehaviour parent=SettingsPopUpController" } },
    };
}
