/*
 * Declares an interface that reports network reachability, one that is told when store buying
 * starts and finishes, registries naming popups and scenes, and a parameterless destroy handler
 * delegate. Both registries end with a _NULL member.
 */
using UnityEngine;
using GameLogic;
using Norronor;

#region Historyables

public interface INetworkStatusProvider
{
    NetworkReachability GetReachability();
}

/// <summary>
/// Two notifications bracket a purchase: one when buying starts and one when it finishes.
/// </summary>
public interface IStoreOfferContainerController
{
    void HandleOnBuyingStarted();
    void HandleOnBuyingFinished();
}

/// <summary>
/// Values are positional, so names shared with SceneRegistry, such as InfoTestPopup or
/// CollectionScene, carry different numbers in the two enums.
/// </summary>
public enum PopupSceneRegistry
{
    InfoTestPopup,
    CollectionScene,
    GemConfirmPopUp,
    CurrencyShopScene,
    ForceUpdatePopUp,
    RateUsPopUp,
    CollectRewardsPopUp,
    PreBattlePopup,
    EarnedLootResultsPopUp,
    HeroRewardPopup,
    ChapterSelectionPopUp,
    PvEPreBattlePopUp,
    PurchasePopUp,
    HowToGetPopup,
    PromoBannerPopUp,
    TowerPowerPopUp,
    MonthlyLoginBonusPopup,
    DailyLoginPopup,
    StoreCustomInfoPopUp,
    StoreCardResultsPopUp,
    PlayerTaskResultsPopUp,
    NukeResultsPopUp,
    TowerItemPopup,
    SettingsPopUp,
    _NULL
}

public enum SceneRegistry
{
    SplashScene,
    MainMenuScene,
    DeckScene,
    MiniGameScene,
    InfoTestPopup,
    WorldMapScene,
    DebugScene,
    StoreScene,
    StoreSceneRefactor,
    CollectionScene,
    GemConfirmPopUp,
    CurrencyShopScene,
    RateUsPopUp,
    WorldMapUIScene,
    MissionMapScene,
    MissionMapTransitionScene,
    PlayerTaskScene,
    ComicScene,
    _NULL
}

public delegate void SceneModelDestroyHandler();

#endregion Historyables
