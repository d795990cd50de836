using System;
using System.Collections;
using UI_Scripts.GuiLogic.WorldMap;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using System.Diagnostics;

using System.Linq;

using Stopwatch = System.Diagnostics.Stopwatch;

/// <summary>
/// PreBattle popup controller logic.
/// </summary>
public class PreBattlePopupController : PopupController 
{
    private const string LAST_POWERS_USED_KEY = "LAST_POWERS_USED_KEY";

    /// <summary>
    /// Maximum amount of spawned animations, allowed to play no matter how much currency is required for playing.
    /// </summary>
    private const int CURRENCY_ANIMATIONS_CAP = 12;

    /// <summary>
    /// Total duration of currency animation.
    /// Currency animation consists of spawning currency icons.
    /// </summary>
    private const float TOTAL_CURRENCY_ANIMATION_DURATION = 0.6f;

    private enum Tab
    {
        NONE,
        Powers,
        Towers,
		Friends
    }

    /// <summary>
    /// The current tab selected.
    /// </summary>
    private Tab currentTab;

    protected PreBattlePopupDataModel preBattleModel;

    /// <summary>
    /// The power card prefab, this handle the whole content of the power card.
    /// </summary>
    public GameObject powerCardPrefab;

    /// <summary>
    /// The tower card prefab, this handle the whole content of the tower card.
    /// </summary>
    public TowerCardSlotController towerCardPrefab;

    /// <summary>
    /// The highlight for the powers tab.
    /// </summary>
    public GameObject highLightPowers;

    /// <summary>
    /// The highlight for the towers tab.
    /// </summary>
    public GameObject highLightTowers;

    /// <summary>
    /// The highlight for the friends tab.
    /// </summary>
    public GameObject highLightFriends;

    /// <summary>
    /// The powers tab object.
    /// </summary>
    public GameObject powersTab;

    /// <summary>
    /// The towers tab object.
    /// </summary>
    public GameObject towersTab;

	/// <summary>
	/// The frineds tab object.
	/// </summary>
	public GameObject friendsTab;

    /// <summary>
    /// The powers tab controller component.
    /// </summary>
    public CanvasGroup powersCanvasGroupTab;

    /// <summary>
    /// The towers tab controller component.
    /// </summary>
    public CanvasGroup towersCanvasGroupTab;

	/// <summary>
	/// The friends tab controller component.
	/// </summary>
	public CanvasGroup friendsCanvasGroupTab;

    /// <summary>
    /// The tower detail component to view the tower detail.
    /// </summary>
    public TowerDetailController towerDetailController;

    /// <summary>
    /// Canvas group for background
    /// </summary>
    public CanvasGroup popupCanvasGroup;

    /// <summary>
    /// The container for the powers list.
    /// </summary>
    public RectTransform powerContentTransform;

    /// <summary>
    /// The container for the towers list.
    /// </summary>
    public RectTransform towerContentTransform;

    /// <summary>
    /// Play button transform.
    /// </summary>
    public Transform playButtonTransform;

    /// <summary>
    /// Play button amount currency text.
    /// </summary>
    public Text playButtonAmountText;

    /// <summary>
    /// Image that represents currency icon.
    /// </summary>
    public Image currencyImage;

    /// <summary>
    /// Spawn point for all animations.
    /// </summary>
    public GameObject currencyAnimationSpawnPoint;

    /// <summary>
    /// Current tower selected when the player plays the stage.
    /// </summary>
    private string selectedTowerId;

    /// Currency tinting components
    public List<UICurrencyTinting> currencyTintingComponent = new List<UICurrencyTinting>();
    
    /// <summary>
    /// All animation prefabs that spawn when playing the stage. Should be in the order corresponding to Currency.
    /// </summary>
    public List<GameObject> currencyAnimationPrefabs = new List<GameObject>();

    /// <summary>
    /// All the selected powers keys usted for playing this stage.
    /// </summary>
    private List<string> selectedPowersIds;

    /// <summary>
    /// All the powers ordered in a list.
    /// </summary>
    private List<PowerDM> sortedPowersDM;

    /// <summary>
    /// All available powers list to auto select. They are going to be selected by default when opening the powers tab.
    /// </summary>
    private List<PowerDM> powersToAutoSelect;

    /// <summary>
    /// Save the last card selected in order to unselect when new card selected.
    /// </summary>
    private TowerCardSlotController lastTowerCardSelected;

    private List<TowerCardSlotController> towersSlotControllers = new List<TowerCardSlotController>();

    private KeyValueStorage kvs;

    private List<PowerCardSlotController> powersSlotControllers;

    private bool isCurrencyEnough
    {
        get { return CurrencyChecker.UserHasEnoughCurrency(playCostCurrency, playCost); }
    }

    /// <summary>
    /// How much power cost are you paying for the pre-battle.
    /// </summary>
    private int currentSelectedPowersCost;

    private bool powersPopulated;
    private bool towersPopulated;
    private bool friendsPopulated;

    private long analyticsStartTime;
    private Stopwatch stopwatch;

    private bool playButtonPressed;
    private int playCost;
    private Currency playCostCurrency;

    private bool lockBackbutton;

    #region monobehaviour

    void Awake()
    {
        Init();
        preBattleModel = popUpModel as PreBattlePopupDataModel;

        // Registration is cleared in CloseRoutine just before the popup closes.
        WorldMapUIManager.instance.PrebattleRegistration(this);

        towerDetailController.OpenClose(false, true);

        KeyValueStorage.Init();
        kvs = KeyValueStorage.Instance( KeyValueStorage.Storage.PREBATTLE );

        sortedPowersDM = new List<PowerDM>(ClientDataModel.current.powersDM.Values);
        // Sorting by required level puts unlocked powers first in the scroll view; the subtraction
        // assumes small level values that cannot overflow.
        sortedPowersDM.Sort((x, y) => x.requiredUserLevel - y.requiredUserLevel);
        selectedPowersIds = new List<string>(sortedPowersDM.Count);
        powersSlotControllers = new List<PowerCardSlotController>(sortedPowersDM.Count);

        PreparePowersToAutoSelectList();
        // Opening the powers tab populates it, which applies the auto selection prepared on the
        // line above.
        ClickOnPowersButton();

        PveStageDataDM stageSetup = MissionProgressManager.instance.currentStagePrebattleData;
        if ( stageSetup != null)
        {
            SetPlayCurrency( stageSetup.currencyId );
            SetPlayCost(stageSetup.currencyCost);

            // A zero cost hides the currency icon; the button text still shows "x0".
            if ( stageSetup.currencyCost == 0 ) {
                currencyImage.gameObject.SetActive(false);
            }
            else {
                SetupCurrencyIcon( stageSetup.currencyId  );
            }
        }
        else
        {

            // Without stage data the cost falls back to tickets from the store config, and the
            // currency icon is left as set in the editor.
            SetPlayCurrency( Currency.TICKET.ToString() );
            SetPlayCost(ClientDataModel.current.storeConfigDM.ticketRequirementPerStage);
        }

        AssignBackButton();
        PrepareAnalytics();
    }

    private void AssignBackButton()
    {
        TopBarController.instance.ShowBackButton(delegate()
        {
            if(CurrencyButtonGroupController.instance != null){
                if (SceneTransitionManager.currentSceneModel.scene == SceneRegistry.WorldMapScene){
                    CurrencyButtonGroupController.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.WorldMap);
                }else{
                    CurrencyButtonGroupController.instance.SetDisplayMode(CurrencyButtonGroupController.DisplayMode.Adventure);
                }
            }

            Close(true);
        }, false);
    }

    private void SetPlayCost(int amount)
    {
        playCost = amount;
        if (playButtonAmountText != null)
        {
            playButtonAmountText.text = "x" + amount;
        }
        else
        {
            Log.Error("playButtonAmountText not set in editor!");
        }
    }

    IEnumerator Start()
    {
        // Ask for bootstrap to continue        
        
        if (InitializationManager.instance.CurrentState < InitializationManager.State.BootReady)
        {
            // Waits for exactly BootReady before going online, then waits again until the state
            // reaches at least BootReady.
            while ( InitializationManager.instance.CurrentState != InitializationManager.State.BootReady)
            {
                yield return null;
            }   
            InitializationManager.instance.GoOnline();

            //Wait until is ready.
            while (InitializationManager.instance.CurrentState < InitializationManager.State.BootReady)
            {
                yield return null;
            }   
        }

        Text playText = playButtonAmountText;

       	// TE00024 is tried only when TE00028 was not shown and the player owns more than one
       	// tower.
       	if ( !TutorialManager.instance.ShowTutorialMessageAndHighlight("TE00028", playText.transform.position, true, ClickOnPlayButton) ){
            if(UserProfileManager.instance.userProfile.ownedTowers.Count > 1)
			{
				TutorialManager.instance.ShowTutorialHighlight("TE00024", highLightTowers.transform.position, ClickOnTowersButton);
			}
        }
    }

    #endregion

    #region open close

    public void Close()
    {
        Close(false);
    }

    public override void Close(bool fromBackButton = false)
    {
        // While the friend UI is open every close request is ignored, including from the back
        // button.
        if (lockBackbutton)
        {
            return;
        }

        // A back press with the tower detail open closes only the detail view and keeps the popup.
        if (!playButtonPressed && towerDetailController.canvasGroup.gameObject.activeInHierarchy)
        {
            towerDetailController.OpenClose(false, false);
            return;
        }

        // Closing without playing undoes the faked coin display so it shows the real balance
        // again.
        if (!playButtonPressed)
        {
            CurrencyButtonGroupController.instance.FakeCurrencyValue(Currency.COIN,
                UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount());
        }

        WorldMapUIManager.instance.ShowMailboxElement(!playButtonPressed);
        WorldMapUIManager.instance.ShowBottomUIElements(!playButtonPressed);

        if (AudioFactory.instance != null)
        {
            AudioFactory.instance.PlaySfx("SND6021");
        }

        //We hide the backbutton when back button is pressed.
        TopBarController.instance.HideBackButton(true);
        TopBarController.instance.ShowUserRankButton(false);

        foreach (TowerCardSlotController tController in towersSlotControllers)
        {
            tController.HideTowerAsset();
        }
        EventInputSystem.instance.EnableEventSystem();

        // When play was pressed the popup disappears without fading, and the battle launch in
        // StartPlaying follows this call.
        StartCoroutine(CloseRoutine(useAnimation: !playButtonPressed));

    }

    private IEnumerator CloseRoutine(bool useAnimation = true )
    {
        
        if (useAnimation)
        {
            yield return StartCoroutine(CanvasGroupFadeLogic(popupCanvasGroup, false));
        }
        else
        {
            // The wait stands in for the fade time so the popup unregisters and closes at a
            // similar moment.
            yield return new WaitForSeconds(0.55f);
        }

        WorldMapUIManager.instance.PrebattleRegistration(null);
        //Close the blur background
        WorldMapUIManager.instance.shouldCloseBlurBackground = true;

        PopupManager.ClosePopup(popUpModel);
    }

    private IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        float alpha = show ? 0 : 1;
        float alphaTarget;

        target.alpha = alpha;
        target.gameObject.SetActive(true);

        alphaTarget = show ? 1 : 0;
        // The loop runs a fixed time, a third of TRANSITION_TIME, and alpha eases toward the
        // target by a frame-rate dependent factor; the final assignment snaps it exactly to the
        // target.
        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;

        while (counter > 0)
        {
            alpha = Mathf.Lerp(alpha, alphaTarget, 5 * 3f * Time.deltaTime);
            target.alpha = alpha;

            counter -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        target.alpha = alphaTarget;
    }
    #endregion

    #region powers tab

    #region util
    private float cardPowerPrefabWidth
    {
        get { return ((RectTransform)powerCardPrefab.transform).rect.width; }
    }
    
    private float cardTowerPrefabWidth
    {
        get { return ((RectTransform)towerCardPrefab.transform).rect.width; }
    }
    #endregion

    /// <summary>
    /// Each card is 190px length. In order to have a 3 rows scroll view, we need to multiply numbersOfElements / 3
    /// and take the ceiling amount.
    /// </summary>
    /// <param name="elementsCounter"></param>
    private void SetPowersAreaContainerWidth(int elementsCounter)
    {
        powerContentTransform.sizeDelta = new Vector2(elementsCounter*cardPowerPrefabWidth, powerContentTransform.sizeDelta.y);
    }

    /// <summary>
    /// Each card is 190px length. In order to have a 3 rows scroll view, we need to multiply numbersOfElements / 3
    /// and take the ceiling amount.
    /// </summary>
    /// <param name="elementsCounter"></param>
    private void SetTowersAreaContainerWidth(int elementsCounter)
    {
        towerContentTransform.sizeDelta = new Vector2(elementsCounter * cardTowerPrefabWidth, towerContentTransform.sizeDelta.y);
    }

    /// <summary>
    /// This function calculates the most optimal combination of powers to be selected. Starting from the mostly used powers (found in preferences)
    /// and then tries to add the cheapest remaining powers while the player has enough coins.
    /// </summary>
    private void PreparePowersToAutoSelectList()
    {
        int availableCoins = UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount();
        string powersKeyString = kvs.GetValue<string>(LAST_POWERS_USED_KEY);
        // An empty or missing stored value gives no previous choices rather than one empty id.
        string[] powersKeys = string.IsNullOrEmpty(powersKeyString) ? new string[0] : powersKeyString.Split(',');
        
        List<PowerDM> options = new List<PowerDM>();
        powersToAutoSelect = new List<PowerDM>(powersKeys.Length);

        for (int i = 0; i < powersKeys.Length; i++)
        {
            // Stored ids may name powers no longer in the data model; they are logged and skipped.
            PowerDM power = ClientDataModel.current.powersDM.TryGetValue(powersKeys[i]);
            if (power == null)
            {
                Log.Error("Trying to set powers autoselect with missing power id [{0}] from lastPowersUsedId with index [{1}]", powersKeys[i], i);
                continue;
            }
            options.Add(power);
        }

        // Sort them by ascending coin cost, since we'd rather select more, but cheaper, powers.
        options.Sort((x, y) => x.coinCost - y.coinCost);
        Dictionary<Power, int> ownedPowers = UserProfileManager.instance.userProfile.powers;
        int coinCounter = 0;

        for (int i = 0; i < options.Count; ++i)
        {
            // Owned powers cost nothing and are always taken, even after coins run short for
            // earlier options, because the loop only stops on an unaffordable paid power.
            if (ownedPowers != null && ownedPowers.TryGetValue(options[i].power) > 0)
            {
                powersToAutoSelect.Add(options[i]);
            }
            else if (coinCounter + options[i].coinCost <= availableCoins)
            {
                coinCounter += options[i].coinCost;
                powersToAutoSelect.Add(options[i]);
            }
            else
            {
                break; // no point in considering other options
            }
        }
        // The top bar shows the coins left after the auto selected paid powers; nothing is spent
        // until the stage starts.
        CurrencyButtonGroupController.instance.FakeCurrencyValue(Currency.COIN, UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount() - coinCounter);
    }

    private void PopulatePowers()
    {
        if (powersPopulated) return;

        UserProfile profile = UserProfileManager.instance.userProfile;
        var ownedPowers = profile.powers;
        int powersCounter = 0;
        
        foreach (PowerDM powerDM in sortedPowersDM)
        {
            //Instantiate the power card into the scroll view.
            GameObject powerCardGo = Instantiate(powerCardPrefab);
            powerCardGo.transform.SetParent(powerContentTransform);
            powerCardGo.name = "PowerCard_" + powersCounter;
            Vector3 newPos = new Vector3(powersCounter * cardPowerPrefabWidth, 0, 0);
            powerCardGo.transform.localScale = Vector3.one;
            powerCardGo.transform.localPosition = newPos;

            PowerCardSlotController pcs = powerCardGo.GetComponent<PowerCardSlotController>();

            int powerAmount = 0;
            
            if (ownedPowers != null)
            {
                ownedPowers.TryGetValue(powerDM.power, out powerAmount);
            }

            bool locked = profile.basicUserData.level < powerDM.requiredUserLevel;
            pcs.Populate(powerDM, powerAmount, locked);
            pcs.clickHandler += NewPowerCardSelected;

            // Clicking goes through NewPowerCardSelected, so selectedPowersIds and
            // currentSelectedPowersCost are built up exactly as by a user tap. Locked cards ignore
            // the click.
            if (powersToAutoSelect.Contains(powerDM))
            {
                pcs.ClickOnCard();
            }

            powersSlotControllers.Add(pcs);
            powersCounter++;

            // After the last real card one extra empty card is added, so the content width counts
            // sortedPowersDM.Count + 1 cards.
            if (powersCounter == sortedPowersDM.Count)
            {
                powerCardGo = Instantiate(powerCardPrefab);
                powerCardGo.transform.SetParent(powerContentTransform);
                powerCardGo.name = "PowerCard_" + powersCounter;
                newPos = new Vector3(powersCounter * cardPowerPrefabWidth, 0, 0);
                powerCardGo.transform.localScale = Vector3.one;
                powerCardGo.transform.localPosition = newPos;
                pcs = powerCardGo.GetComponent<PowerCardSlotController>();
                pcs.CreateEmpty();
                powersCounter++;
            }


        }

        SetPowersAreaContainerWidth(powersCounter);

        powersPopulated = true;
    }

    #endregion

    #region towers tab
    private void PopulateTowers()
    {

        if (towersPopulated) return;

        UserProfile profile = UserProfileManager.instance.userProfile;

		// If currentTowerId is not among the owned towers, FirstOrDefault yields a default pair
		// and currentTower is null, which the comparison below dereferences.
		TowerDefinition currentTower = profile.ownedTowers.Where(t => t.Key == profile.currentTowerId).FirstOrDefault().Value;
        int towerCounter = 0;

        List<TowerDM> towerList = new List<TowerDM>(ClientDataModel.current.heroTowersDM.Values);
        towerList.Sort(SortTowers);

        foreach (TowerDM towerDM in towerList)
        {
            // Towers neither owned nor offered to the player get no card and do not advance the
            // position counter.
            if ( towerDM.owned == false && towerDM.availableForPlayer == false )
            {
                continue;
            }
            //Instantiate the tower card into the scroll view.
            TowerCardSlotController tcGo = Instantiate(towerCardPrefab);
            towerContentTransform.transform.MakeChild(tcGo.transform);
            // Spacing uses the power card width, not cardTowerPrefabWidth, while the container
            // width below uses the tower card width.
            tcGo.transform.localPosition = new Vector3(towerCounter * cardPowerPrefabWidth, 0, 0);

            //The towerCard is owned.
            if (towerDM.owned)
            {
                tcGo.Populate(towerDM.towerDefinition, NewTowerCardSelected, OnInfoButton);
                
                if ( currentTower.towerDM.towerId == towerDM.towerId ){
                    NewTowerCardSelected( tcGo );
                }else{
                    //We are trying to add the TE00025 tutorial.
                    if ( TutorialManager.instance.ShowTutorialHighlight("TE00025", tcGo.equipButton.transform.position, tcGo.OnEquipClicked) ){
                        Log.Debug("Tutorial TE00025 done! Waiting for TE00026 execution.");
                        // After the TE00025 highlight, equipping this card runs the TE00026 step
                        // instead of the plain equip callback.
                        tcGo.equipCb = ShowTowerAfterOnCLickTutorial;
                    }
                    tcGo.Unselect();
                }
                
            }
                //The tower isn't owned yet.
            else
            {
                tcGo.PopulateNotOwnedTower(towerDM, NewTowerCardSelected);
            }
            towersSlotControllers.Add(tcGo);
            towerCounter++;
        }

        SetTowersAreaContainerWidth(towerCounter);
        towersPopulated = true;
    }

    private int SortTowers(TowerDM a, TowerDM b)
    {
        // Owned towers always come before unowned ones; within each group sortIndex orders them
        // ascending.
        if ( a.owned != b.owned )
        {
            return a.owned ? -1 : 1;
        }
        
        return a.sortIndex - b.sortIndex;
    }

    private void ShowTowerAfterOnCLickTutorial( TowerCardSlotController tcs )
    {
        NewTowerCardSelected(tcs);
        Text playText = playButtonAmountText;
		TutorialManager.instance.ShowTutorialHighlight("TE00026", playText.transform.position, ClickOnPlayButton);
    }
    
    #endregion

    #region friends tab
    private void PopulateFriends()
    {
        if (friendsPopulated) return;

        
        friendsPopulated = true;
    }
    #endregion

    #region tab buttons
    /// <summary>
    /// Prepare the tab for activating it by enabling the canvas group and Game Object
    /// </summary>
    private void PrepareTab(GameObject tabObject, CanvasGroup cgTab)
    {
        cgTab.interactable = false;
        cgTab.blocksRaycasts = false;
        cgTab.alpha = 0;
        tabObject.SetActive(true);
    }

    /// <summary>
    /// Set the tab as active and for selection.
    /// </summary>
    private void ActiveTab(CanvasGroup cgTab)
    {
        
        cgTab.interactable = true;
        cgTab.blocksRaycasts = true;
        cgTab.alpha = 1;
    }

    /// <summary>
    /// Deactive a tab
    /// </summary>
    private void DeactiveTab(GameObject tabObject)
    {
        tabObject.SetActive(false);
    }

    public void NewPowerCardSelected(PowerCardSlotController pcs)
    {
        if (pcs.locked)
        {
            return;
        }
        //Its already selected, we need to unselect it.
        if (selectedPowersIds.Remove(pcs.powerId))
        {
            //If it's not a free power card, remove coins. Free power cards come from favorite powers and are considered plays with 0 cost
            if (pcs.userAmount == 0)
            {
                currentSelectedPowersCost -= pcs.coinCost;
                CurrencyButtonGroupController.instance.FakeCurrencyValue(Currency.COIN,
                    UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount() - currentSelectedPowersCost);
            }

            pcs.Unselect();
            Log.Debug("PreBattlePopupController.ClickOnCard(), unselect PowerId: " + pcs.powerId);
        }
        else
        {
            //If it's free card (from favorites) do not apply costs, it's already "payed"
            //Select the tower card and update currency amount needed.
            //Free cards from favorites are the ones selected by default, since no cost applies, skip cost check
            if (pcs.userAmount > 0)
            {
                pcs.Select();
                selectedPowersIds.Add(pcs.powerId);
                Text playText = playButtonAmountText;
				TutorialManager.instance.ShowTutorialMessageAndHighlight("TE00033", playText.transform.position, true, ClickOnPlayButton);

            } //Check if player has enough coins, if has, select the card.
            else if (currentSelectedPowersCost + pcs.coinCost <= UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount())
            {
                currentSelectedPowersCost += pcs.coinCost;
                CurrencyButtonGroupController.instance.FakeCurrencyValue(Currency.COIN,
                    UserProfileManager.instance.userProfile.GetCurrencyCoinsAmount() - currentSelectedPowersCost);

                pcs.Select();
                selectedPowersIds.Add(pcs.powerId);
            }
            // If not we switch to the store to let the player buy more coins
            else
            {
                // Returning here leaves the card unselected and skips the debug log.
                CurrencyButtonGroupController.instance.ShowCurrencyStoreButton((int)Currency.COIN);
                return;
            }
            Log.Debug("PreBattlePopupController.ClickOnCard(), selectedPowerId: " + pcs.powerId);
        }
    }

    private void OnInfoButton(TowerCardSlotController tcs)
    {
        towersTab.SetActive(false);
        towerDetailController.OpenClose(true);

        //Configure the tower detail controller
        towerDetailController.Configure(ClientDataModel.current.heroTowersDM.TryGetValue(tcs.towerId).towerDefinition, newTdef =>
        {
            //Refresh the TCS button selected.
            tcs.Populate(newTdef, NewTowerCardSelected, OnInfoButton);

        }, () =>
        {
            if ( towersTab != null ){
                //Reactivate the towers tab
                towersTab.SetActive(true);
            }
        });

        //Assign new back button
        TopBarController.instance.ShowBackButton(() =>
        {
            // Closing the detail view restores the normal back button, which closes the whole
            // popup.
            towerDetailController.OpenClose(false);
            AssignBackButton();
        }, false);
    }

    private void NewTowerCardSelected(TowerCardSlotController tcs)
    {
        TowerDM towerDM = ClientDataModel.current.heroTowersDM.TryGetValue(tcs.towerId);
        if (towerDM.owned)
        {
            if (lastTowerCardSelected != null)
            {
                lastTowerCardSelected.Unselect();
            }

            tcs.Select();
            // Only owned towers can become the selected tower; unowned ones open the how-to-get
            // popup and leave the selection unchanged.
            selectedTowerId = towerDM.towerDefinition.id;
            lastTowerCardSelected = tcs;
        }
        else
        {
            HowToGetModel model = PopupModelBuilder.HowToGetModel(tcs.towerId, LootType.TOWER, "0/1", null);
            PopupManager.ShowPopup( model );
        }

        Log.Debug("PreBattlePopupController.ClickOnCard(), selectedTowerId: " + selectedTowerId);
    }

    public void ClickOnPowersButton()
    {
        ClickOnTabButton(Tab.Powers, powersTab, powersCanvasGroupTab);
    }

    public void ClickOnTowersButton()
    {
        ClickOnTabButton(Tab.Towers, towersTab, towersCanvasGroupTab);
    }

    public void ClickOnFriendsButton()
    {
        int friendMinLevel = ClientDataModel.current.generalConfigDM.friendInviteUnlockLevel;

        if ( UserProfileManager.instance.userProfile.basicUserData.level < friendMinLevel )
        {
            AudioFactory.instance.PlaySfx( "SND3102" );
            string title = string.Format(AppLocalization.instance.Get("friend_invite_not_enough_lvl_t"), friendMinLevel);
            string message = string.Format(AppLocalization.instance.Get("friend_invite_not_enough_lvl_m"), friendMinLevel);
            PopupManager.ShowPopup( PopupModelBuilder.Ok( title, message, PopupSceneRegistry.InfoTestPopup));
            return;
        }

        var previousTab = currentTab;
        // Anything other than the powers tab, including towers, is restored as the towers tab when
        // the friend UI closes.
        GameObject goTab = (previousTab == Tab.Powers) ? powersTab : towersTab;
        CanvasGroup cgTab = (previousTab == Tab.Powers) ? powersCanvasGroupTab : towersCanvasGroupTab;
        
        EventInputSystem.instance.DisableEventSystem ();
        // Input and the back button stay locked until the friend invitation UI reports closing
        // through the callback.
        lockBackbutton = true;

        LCDController.instance.OpenFriendInvitationUI(
            () => {
                EventInputSystem.instance.EnableEventSystem ();
                lockBackbutton = false;
                if ( this.gameObject != null ){
                    ClickOnTabButton(previousTab, goTab, cgTab);
                }
            }
        );
        ClickOnTabButton(Tab.Friends, friendsTab, friendsCanvasGroupTab);
    }

    private void ClickOnTabButton(Tab selectedTab, GameObject gameObjectTab, CanvasGroup cvGroupTab){
        // Unity's overloaded null check is true once the component is destroyed, which can happen
        // before the friend UI callback fires.
        if (this == null)
        {
            return;
        }

        // Reselecting the current tab is a no-op, and each Populate call is guarded by its flag,
        // so cards are built only once per popup.
        if(currentTab == selectedTab) return;
        currentTab = selectedTab;

        if(towerDetailController != null)    towerDetailController.OpenClose(false);

        DeactiveTab(powersTab);
        DeactiveTab(towersTab);
		DeactiveTab(friendsTab);



        PrepareTab(gameObjectTab, cvGroupTab);
        //Enable highlight
        if(highLightPowers != null)     highLightPowers.SetActive(selectedTab == Tab.Powers);
        if(highLightTowers != null)     highLightTowers.SetActive(selectedTab == Tab.Towers);
        if(highLightFriends != null)    highLightFriends.SetActive(selectedTab == Tab.Friends);

        //Populate the tab if needed
        if (selectedTab == Tab.Powers)
        {
            PopulatePowers();
        }
        else if (selectedTab == Tab.Towers)
        {
            PopulateTowers();
        }
        else if (selectedTab == Tab.Friends)
        {
            PopulateFriends();
        }

        if ( AudioFactory.instance != null ){
            AudioFactory.instance.PlaySfx( "SND3102" );
        }

        //Select the tab
        ActiveTab(cvGroupTab);
    }

    #endregion

    #region Buttons

    public void ClickOnPlayButton()
    {
        //Allow only one press
        if ( playButtonPressed ){
            return;
        }

        // The entry cost is only checked here; the currency itself is spent by the play action.
        if (!isCurrencyEnough)
        {
            string currencyKey = string.Format("currency_name_{0}_plural", playCostCurrency);
            string currencyName = AppLocalization.instance.Get(currencyKey);
            string title = string.Format(AppLocalization.instance.Get("currency_not_enough_title"),  currencyName);
            string desc = string.Format(AppLocalization.instance.Get("currency_not_enough_desc"), currencyName);

            PopupManager.ShowPopup(PopupModelBuilder.CancelOk(title, desc,() => {
                CurrencyButtonGroupController.instance.ShowCurrencyStoreButton((int)playCostCurrency);
            }, scene: PopupSceneRegistry.InfoTestPopup));
            return;
        }

        // Without a pre-battle model nothing starts and playButtonPressed stays false.
        if (preBattleModel != null)
        {
            playButtonPressed = true; 
            StartCoroutine( PlayCurrencyAnimation() );
        }
    }

    /// <summary>
    /// Spawns set amount of currency specific prefabs, to animate spending this currency for playing a stage.
    /// </summary>
    private IEnumerator PlayCurrencyAnimation()
    {
        AudioFactory.instance.PlaySfx("SND3106");
        this.entryAnimationDone = false;
        EventInputSystem.instance.DisableEventSystem ();

        if ( currencyAnimationPrefabs == null 
            || currencyAnimationPrefabs.Count == 0 
            || currencyAnimationPrefabs.Count <= (int)playCostCurrency 
            ){
            Log.Warning("WARNING! No animation prefabs assigned to PreBattlePopup");
            this.StartPlaying();
            yield break;
        }

        // Index follows the Currency enum order; reordering the enum or the inspector list plays
        // the wrong currency animation.
        GameObject prefabGO = currencyAnimationPrefabs[(int)playCostCurrency];
        if (prefabGO == null)
        {
            Log.Info("No currency animation for currency '{0}'. Ignoring.", playCostCurrency);

            this.StartPlaying();
            yield break;
        }

        // A free stage spawns nothing; this check also keeps the division below from using zero or
        // a negative cost.
        if (playCost <= 0)
        {
            this.StartPlaying();
            yield break;
        }

        // The prefab is loaded again by path through the asset helper; the list entry only
        // supplies the name, so it must match a prefab under WorldMap/UI.
        string prefabName = "WorldMap/UI/" + prefabGO.name + ".prefab";

        int counter = 0;
        // With playCost 3 each spawn waits 0.2s, so the full loop takes
        // TOTAL_CURRENCY_ANIMATION_DURATION; above the cap the loop stops at 12 spawns, so with
        // playCost 30 it waits 12 × 0.02s and ends early. playCost is at least 1 here, so the
        // division is safe.
        float durationPerCycle = TOTAL_CURRENCY_ANIMATION_DURATION / playCost;

        // Might not spawn as many prefabs as requested due to cap
        while (counter < playCost && counter < CURRENCY_ANIMATIONS_CAP)
        {
            counter++;

            StartCoroutine(AssetInstantiatorHelper.instance.InstantiatePrefabCoroutine(currencyAnimationSpawnPoint, prefabName, -1));
            if (CurrencyButtonGroupController.instance != null)
            {
                CurrencyButtonGroupController.instance.DisplaySpendOneCurrency();
            }
            yield return new WaitForSeconds(durationPerCycle);
        }

        yield return new WaitForSeconds(0.35f);
        this.StartPlaying();
    }

    /// <summary>
    /// This function sorts the player's selected powers by a coin cost in descending order and saves them to preferences
    /// so they can be immediately selected next time player opens the preBattle popup.
    /// </summary>
    private void StartPlaying()
    {
        this.entryAnimationDone = true;
        // Sorted by ascending coin cost, which is the order PreparePowersToAutoSelectList also
        // sorts into when reading the value back.
        selectedPowersIds.Sort((x, y) =>
                    ClientDataModel.current.powersDM[x].coinCost - ClientDataModel.current.powersDM[y].coinCost);
        UserProfileManager.instance.coinsSpentOnPowers = currentSelectedPowersCost;
        // The comma joined list is the format that PreparePowersToAutoSelectList splits on, so ids
        // must not contain commas.
        kvs.SetValue(LAST_POWERS_USED_KEY, string.Join(",", selectedPowersIds.ToArray()));

        // Close runs before the play action while playButtonPressed is true, so it takes the
        // no-fade path and keeps the faked coin value.
        Close();
        preBattleModel.playAction(selectedPowersIds, selectedTowerId);

        SendAnalytics();
    }

    /// <summary>
    /// Loads the currency icon into UI.
    /// </summary>
    /// <param name="currencyId">ID of the currency entity in Data Model.</param>
    private void SetupCurrencyIcon(string currencyId)
    {
        CurrencyDM dm = ClientDataModel.current.currenciesDM[currencyId];
        StartCoroutine(AssetInstantiatorHelper.instance.ConfigureTexture(currencyImage, dm.assetPath, dm.bundleId));
    }

    /// <summary>
    /// Sets the currency to be used in this level.
    /// </summary>
    /// <param name="currencyId"></param>
    private void SetPlayCurrency(string currencyId)
    {
        playCostCurrency = MissionProgressManager.instance.GetCurrencyById(currencyId);
        foreach (var tintingComponent in currencyTintingComponent)
        {
            tintingComponent.currency = playCostCurrency;
        }
    }

    #endregion

    #region Analytics

    private void PrepareAnalytics()
    {
        analyticsStartTime = TimeUtility.DeviceTs;
        if (this.stopwatch == null)
        {
            stopwatch = Stopwatch.StartNew();
        }
        stopwatch.Reset();
        stopwatch.Start();
        ReportingUtils.GenerateNewBattleId();
    }

    private void SendAnalytics()
    {
        stopwatch.Stop();
        if (!IsPlayingPvE())
        {
            // The scene duration is sent only for stages without PvE data, in whole seconds
            // through integer division.
            Reporting.PreBattleScene(analyticsStartTime, stopwatch.ElapsedMilliseconds / 1000, ReportingUtils.GetCurrentBattleId());
        }

        for (int i = 0; i < powersSlotControllers.Count; i++)
        {
            if (powersSlotControllers[i] != null && powersSlotControllers[i].isSelected())
            {
                ReportingUtils.PowerSelectedPreBattle powerSelectedPreBattle = new ReportingUtils.PowerSelectedPreBattle()
                {
                    timestamp = powersSlotControllers[i].selectedTimestamp,
                    itemId = powersSlotControllers[i].powerId,
                    battleId = ReportingUtils.GetCurrentBattleId()
                };

                // An owned power counts as free and reports no coins; otherwise the card's coin
                // cost is reported as spent.
                if(powersSlotControllers[i].userAmount > 0){
                    powerSelectedPreBattle.isFree = true;
                }else{
                    powerSelectedPreBattle.qtyCoinsSpent = powersSlotControllers[i].coinCost;
                }

                if (IsPlayingPvE())
                {
                    PveStageDataDM stageSetup = MissionProgressManager.instance.currentStagePrebattleData;
                    // stageSetup is known to be non-null here because IsPlayingPvE just checked
                    // the same field.
                    bool fromDNA = GameStateVariables.instance.IsUsingFromDNASceneForPveStage( stageSetup.pveStageDataId );

                    ReportingUtils.PvEPowerSelectedPreBattle pvePowerSelectedPreBattle = new ReportingUtils.PvEPowerSelectedPreBattle( powerSelectedPreBattle, fromDNA );
                    Reporting.PvEPreBattleSceneSelectedPowers(pvePowerSelectedPreBattle);
                }
                else
                {
                    Reporting.PreBattleSceneSelectedPowers(powerSelectedPreBattle);
                }
            }
        }
    }

    private bool IsPlayingPvE()
    {
        PveStageDataDM stageSetup = MissionProgressManager.instance.currentStagePrebattleData;
        return (stageSetup != null);
    }
    #endregion

}
