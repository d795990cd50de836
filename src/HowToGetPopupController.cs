/*
 * A popup that lists every source of one item and sends the player to the chosen one. Awake sets
 * up the popup and hands Initialize to InitializationManager for the OnlineReady state. Initialize
 * reads a HowToGetModel, shows the item slot and title, then adds one row per source found in
 * ItemLocationManager, in a fixed order ending with the sorted campaign stages. Each row's
 * callback sends analytics and then navigates, several of them through coroutines with a timed
 * transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HowToGetPopupController : PopupController
{
    /// <summary>
    /// Instantiated once per Initialize into unifiedContainer; howToGetPrefab is instantiated once
    /// per row into listContainer.
    /// </summary>
    public UnifiedItemPrefabController unifiedPrefab;

    public GameObject unifiedContainer;
    public GameObject listContainer;

    public HowToGetItemController howToGetPrefab;

    public Text titleText;

    /// <summary>
    /// Set in Initialize; SendAnalytics and Close read it, so both depend on Initialize having run.
    /// </summary>
    HowToGetModel howToGetModel;

    // Use this for initialization
    void Awake()
    {
        this.Init(true);
        Singleton<InitializationManager>.instance.ExecuteOnState(InitializationManager.State.OnlineReady, Initialize);
    }

    void Initialize()
    {
        howToGetModel = popUpModel as HowToGetModel;
        // In the editor a missing model is replaced with a sample one, so the popup can be
        // previewed. In builds it logs and stops, leaving the popup empty.
        if(howToGetModel == null)
        {
            if (Application.isEditor)
            {
                howToGetModel = new HowToGetModel()
                {
                    treasureId = "TR0009",
                    lootType = LootType.TREASURE
                };
            }
            else
            {
                Log.Error("HowToGetPopupController popup model is null");
                return;
            }
        }

        //units
        UnifiedItemPrefabController unifiedSlot = Instantiate(this.unifiedPrefab);
        unifiedContainer.transform.MakeChild(unifiedSlot.transform);
        StartCoroutine(unifiedSlot.InitWithTreasureId(howToGetModel.treasureId, howToGetModel.lootType));
        // A non-empty amountString replaces the slot's quantity text.
        if (!string.IsNullOrEmpty(this.howToGetModel.amountString))
        {
            unifiedSlot.quantityText.text = this.howToGetModel.amountString;
        }

        LootUtility.LootDataProxy lootData = LootUtility.GetLootData(howToGetModel.lootType, howToGetModel.treasureId);
        titleText.text = AppLocalization.instance.Get(lootData.name);

        //Get list of data for each item
        ItemLocation itemLocation = Singleton<ItemLocationManager>.instance.itemLocations.TryGetValue(howToGetModel.treasureId);
        // Returning here leaves the slot and title shown but no rows.
        if (itemLocation == null)
        {
            Log.Error("HowToGetPopupController: Couldn't find item locations for id {0}", howToGetModel.treasureId);
            return;
        }

        //Token store
        if (itemLocation.tokenStore.Count > 0)
        {
            // The row is added even below the unlock level; the level check only sets its
            // available flag.
            bool itemAvailable = UserProfileManager.instance.userProfile.basicUserData.level >= ClientDataModel.current.generalConfigDM.tokenStoreUnlockLevel;

            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            howToGetItem.ConfigureTokenStore(
                null,
                GoToTokenStore,
                itemAvailable
            );
        }

        //Store
        if (itemLocation.store.Count > 0)
        {
            bool itemAvailable = UserProfileManager.instance.userProfile.basicUserData.level >= ClientDataModel.current.generalConfigDM.storeUnlockLevel;

            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            howToGetItem.ConfigureStore(
                null,
                GoToStore,
                itemAvailable
            );
        }

        //Arena battle
        if (itemLocation.arenaBattle.Count > 0)
        {
            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            // Arena availability comes from mission progress, not from a level threshold.
            bool availableArenaBattle = Singleton<MissionProgressManager>.instance.IsPlayerAbleToPlayArena();
            howToGetItem.ConfigureArena(
                null, 
                GoToArena,
                availableArenaBattle);
        }

        //Arena leaderboard
        if (itemLocation.arenaLeaderboard.Count > 0)
        {
            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            // Unlike the other navigable rows, this one gets no availability flag.
            howToGetItem.ConfigureArenaLeaderboard(
                null, 
                GoToLeaderboard);
        }

        //Level Up
        foreach (var levelConfig in itemLocation.levelUp)
        {
            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            howToGetItem.ConfigureLevelUp(
                levelConfig,
                null
            );
        }

        //Daily Login
        if (itemLocation.dailyLogin.Count > 0)
        {
            // The daily login row gets no callback, so it offers no navigation.
            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            howToGetItem.ConfigureDailyLogin(
                null, 
                null);
        }

        //Stages
        ClientDataModel cdm = ClientDataModel.current;
        List<PveStageDataDM> pveList = new List<PveStageDataDM>();
        // Stage ids with no entry in the data model are skipped silently.
        foreach (var pveId in itemLocation.pve)
        {
            var pveDataDm = cdm.pveStageDataDM.TryGetValue(pveId);
            if (pveDataDm == null) continue;
            pveList.Add(pveDataDm);
        }
        // Stages in the same chapter are ordered by their index in that chapter's stage id array,
        // and stages in different chapters by displayOrder. Example: displayOrder 2 against 5
        // gives -3, so the first stage comes first. Indices 0 against 3 in one chapter also give
        // -3.
        pveList.Sort((PveStageDataDM a, PveStageDataDM b) =>
        {
            //Two pve stage in correct chapter order
            if (a.pveChapterDM.chapterId == b.pveChapterDM.chapterId)
            {
                //Compare by the order in daatamodel (idnum in Excel Row Pos)
                int aOrder = Array.IndexOf(a.pveChapterDM.pveStageDataIds, a.pveStageDataId);
                int bOrder = Array.IndexOf(b.pveChapterDM.pveStageDataIds, b.pveStageDataId);
                return aOrder - bOrder;
            }

            return a.pveChapterDM.displayOrder - b.pveChapterDM.displayOrder;
        });

        foreach (var pveDataDm in pveList)
        {
            HowToGetItemController howToGetItem = Instantiate(this.howToGetPrefab);
            listContainer.transform.MakeChild(howToGetItem.transform);
            // A stage counts as available only when its chapter is playable and the stage itself
            // is unblocked.
            var available = Singleton<MissionProgressManager>.instance.IsChapterPlayable(pveDataDm.pveChapterDM) && Singleton<MissionProgressManager>.instance.IsStageUnblocked(pveDataDm);

            howToGetItem.ConfigurePVE(
                pveDataDm.pveStageDataId, 
                GoToPve,
                available
            );
        }
    }

    /// <summary>
    /// The coroutine runs on the InitializationManager singleton rather than on this popup, so it
    /// does not depend on this popup's GameObject once ClearAllPopUps runs.
    /// </summary>
    void GoToStore(string storeId)
    {
        this.SendAnalytics(ItemLocation.LocationType.STORE);
        Singleton<InitializationManager>.instance.StartCoroutine(this.GoToStoreCoroutine());
    }

    /// <summary>
    /// Clears any pending stage target and all popups, shows the guided transition screen and
    /// leaves the collection view. After 1.5 seconds it removes the screen and opens the store. The
    /// token store and leaderboard coroutines follow the same steps.
    /// </summary>
    IEnumerator GoToStoreCoroutine()
    {
        Singleton<GameStateVariables>.instance.goingToPveStageDataId = null;
        PopupManager.ClearAllPopUps();
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(true);
        WorldMapUIManager.instance.CollectionPreviousButtonOnClick();
        yield return new WaitForSeconds(1.5f);
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(false);
        WorldMapUIManager.instance.StoreButtonLogic();
    }

    void GoToTokenStore(string tokenStoreId)
    {
        this.SendAnalytics(ItemLocation.LocationType.TOKEN_STORE);
        Singleton<InitializationManager>.instance.StartCoroutine(this.GoToTokenStoreCoroutine());
    }

    IEnumerator GoToTokenStoreCoroutine()
    {
        Singleton<GameStateVariables>.instance.goingToPveStageDataId = null;
        PopupManager.ClearAllPopUps();
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(true);
        WorldMapUIManager.instance.CollectionPreviousButtonOnClick();
        yield return new WaitForSeconds(1.5f);
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(false);
        WorldMapUIManager.instance.TokenStoreButtonLogic();
    }

    /// <summary>
    /// Three cases: outside the world map scene it clears popups, loads that scene and drops the
    /// last target stage. In the world map with the collection view not NORMAL, it backs out of the
    /// collection. Otherwise it just closes this popup and presses the previous button.
    /// </summary>
    void GoToArena(string arenaId)
    {
        this.SendAnalytics(ItemLocation.LocationType.ARENA);
        Singleton<GameStateVariables>.instance.goingToPveStageDataId = null;
        if (SceneTransitionManager.currentSceneModel.scene != SceneRegistry.WorldMapScene)
        {
            PopupManager.ClearAllPopUps();
            WorldMapUIManager.instance.GoToWorldMapScene();
            Singleton<MissionProgressManager>.instance.CleanLastTargetStageData();
            return;
        }
        if (WorldMapUIManager.instance.collectionState != CollectionViewState.NORMAL)
        {
            PopupManager.ClearAllPopUps();
            WorldMapUIManager.instance.CollectionPreviousButtonOnClick();
            return;
        }
        Close();
        WorldMapUIManager.instance.PreviousButtonOnClick();
    }

    void GoToLeaderboard(string id)
    {
        SendAnalytics(ItemLocation.LocationType.ARENA_LEADERBOARD);
        Singleton<InitializationManager>.instance.StartCoroutine(GoToLeaderboardCoroutine());
    }

    IEnumerator GoToLeaderboardCoroutine()
    {
        PopupManager.ClearAllPopUps();
        Singleton<GameStateVariables>.instance.goingToPveStageDataId = null;
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(true);
        WorldMapUIManager.instance.CollectionPreviousButtonOnClick();
        yield return new WaitForSeconds(1.5f);
        WorldMapUIManager.instance.SetGuidedScreenOnTransition(false);
        TopBarController.instance.OpenLeaderboardOnSection(TopBarController.LeaderboardSections.Rewards);
    }

    /// <summary>
    /// The indexer throws if pveId is missing, but stage rows are only built from ids already found
    /// in the data model. The target stage is stored before the scene change, which scrolls to it.
    /// </summary>
    void GoToPve(string pveId)
    {
        SendAnalytics(ItemLocation.LocationType.STAGE);
        PopupManager.ClearAllPopUps();
        var cdm = ClientDataModel.current;
        var pveDataDm = cdm.pveStageDataDM[pveId];
        Singleton<GameStateVariables>.instance.goingToPveStageDataId = pveDataDm.pveStageDataId;
        WorldMapUIManager.instance.GoToSpecificMissionMapSceneForceScrollToStage(pveDataDm.pveChapterDM, pveDataDm.pveStageDataId);
    }

    /// <summary>
    /// A tower definition in the analytic data selects the tower report, flagged by whether the
    /// treasure type is TOWER. Otherwise the character report is sent. Missing analytic data only
    /// logs a warning, so navigation still goes ahead.
    /// </summary>
    private void SendAnalytics(ItemLocation.LocationType destinationType)
    {
        if (this.howToGetModel.analytic == null)
        {
            Log.Warning("Analytic info holder is invalid for 'HowToGetPopup'. Impossible to send analytics!");
            return;
        }
        if (this.howToGetModel.analytic.towerDefinition != null)
        {
            var towerDefinition = this.howToGetModel.analytic.towerDefinition;
            ReportingUtils.TowerTreasuresWhereToFind analyticInfo = new ReportingUtils.TowerTreasuresWhereToFind()
            {
                towerId = towerDefinition.towerId,
                skillId = towerDefinition.towerDM.skillId,
                towerLevel = towerDefinition.level,
                towerUpgrade = towerDefinition.upgradeLevel,
                treasureId = this.howToGetModel.treasureId,
                destinyType = destinationType
            };
            Reporting.TowerUpgradeHowToGet(analyticInfo, this.howToGetModel.analytic.treasureType == AnalyticTreasureType.TOWER);
        }
        else
        {
            Reporting.ReportHowToGet(this.howToGetModel.analytic.characterDM, destinationType, this.howToGetModel.analytic.treasureType, this.howToGetModel.treasureId);
        }

    }

    public void Close()
    {
        Close(false);
    }

    /// <summary>
    /// Plays the close sound, then asks PopupManager to close the popup registered under this
    /// model.
    /// </summary>
    public override void Close(bool fromBackButton = false)
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND2002");
        PopupManager.ClosePopup(this.howToGetModel);
    }

    public enum AnalyticTreasureType
    {
        HERO,
        TREASURE,
        TOWER
    }

    public class AnalyticContainer
    {
        public AnalyticTreasureType treasureType;
        public CharacterDM characterDM;
        public TowerDefinition towerDefinition;
    }
}
