// The scene table that the start registers: scene name to the scene's root controller types
// (by name, so a scene whose controller is not in the build only warns). Scene and popup names
// are those of SceneRegistry and PopupSceneRegistry (src/HistoryManager.cs).
using System.Collections.Generic;

public static class SceneTable
{
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "SplashScene", new[] { "SplashSceneController" } },
        { "MainMenuScene", new[] { "MainMenuSceneController" } },
        { "DeckScene", new[] { "DeckSceneController" } },
        { "MiniGameScene", new[] { "MiniGameSceneController" } },
        { "WorldMapScene", new[] { "WorldMapSceneController" } },
        { "WorldMapUIScene", new[] { "WorldMapUIManager", "TopBarController", "CurrencyButtonGroupController", "LeaderboardController", "StoreButtonControler", "TokenStoreButtonController", "PlayerTaskWorldButtonController" } },
        { "DebugScene", new[] { "DebugSceneController" } },
        { "StoreScene", new[] { "StoreSceneController" } },
        { "StoreSceneRefactor", new[] { "StoreSceneRefactorController", "StoreCardsManager", "StoreCardTextColorsUtil", "CurrencyButtonGroupController" } },
        { "MissionMapScene", new[] { "MissionMapSceneController" } },
        { "MissionMapTransitionScene", new[] { "MissionMapTransitionController" } },
        { "PlayerTaskScene", new[] { "PlayerTaskSceneController" } },
        { "ComicScene", new[] { "ComicSceneController" } },
        // Popups
        { "InfoTestPopup", new[] { "InfoTestPopupController" } },
        { "CollectionScene", new[] { "CollectionSceneController" } },
        { "GemConfirmPopUp", new[] { "GemConfirmPopUpController" } },
        { "CurrencyShopScene", new[] { "CurrencyStoreSceneController" } },
        { "ForceUpdatePopUp", new[] { "ForceUpdatePopUpController" } },
        { "RateUsPopUp", new[] { "RateUsSceneController" } },
        { "CollectRewardsPopUp", new[] { "CollectRewardsPopupController" } },
        { "PreBattlePopup", new[] { "PreBattlePopupController" } },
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
        { "SettingsPopUp", new[] { "SettingsPopUpController" } },
    };
}
