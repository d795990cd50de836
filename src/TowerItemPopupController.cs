/*
 * Runs a popup where the player spends tower XP items on one owned tower and pays a currency tax
 * to apply them. Initialize resolves the tower and the tax currency, then UpdateUI rebuilds one
 * list row per tower-type XP item and resets the pending selection. Each plus or minus press on a
 * row goes through OnXpItemUsed, which updates the selection and recomputes projected XP, level
 * and tax via RefreshUseAmount, RefreshXpAmount and FillXPBar. FillXPBar animates the bar across
 * levels and locks the row buttons until it finishes. OnPayButton sends the selection to the
 * session manager and, on response, reports analytics and closes, passing the refreshed tower
 * back.
 */
using GameLogic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TowerItemPopupController : PopupController
{
    public TowerItemListController towerListPrefab;

    [Header("UI References")]
    public GameObject emptyListContainer;
    public GameObject listContainer;
    public GameObject applyCurrencyContainer;
    public Text xpText;
    public Text taxText;
    public Text nameLabel;
    public Button payButton;
    public Image tower2dImage;
    public Image taxImage;
    public ProgressBarController xpBar;

    /// <summary>
    /// Set in Initialize; its tDefId selects the tower, and its closeAction receives the tower on
    /// close after a paid upgrade.
    /// </summary>
    private TowerItemModel towerItemModel;
    /// <summary>
    /// The pending selection, mapping XP item id to the number queued; it holds only positive
    /// counts and UpdateUI rebuilds it empty.
    /// </summary>
    private Dictionary<string, int> xpItemUsed;
    private List<TowerItemListController> towerItemList = new List<TowerItemListController>();
    /// <summary>
    /// towerChanged becomes true only after a successful pay response; initialized stays false
    /// until the first UpdateUI has drawn the bar.
    /// </summary>
    private bool towerChanged, initialized;
    /// <summary>
    /// lastDisplayedLevel is the level number the bar text shows (potentialLevel + 1), or -1 before
    /// the first draw; maxLevelXp is the ceiling for projected XP; startingXp is the tower's XP
    /// before any selection.
    /// </summary>
    private int lastDisplayedLevel = -1, maxLevelXp, startingXp;
    private TowerDefinition tDef;
    /// <summary>
    /// Handle of the bar-fill sound, which is stopped when the animation completes or the popup
    /// closes, but only if it loaded without error.
    /// </summary>
    private AsyncResult<ulong> xpBarFillingSoundIndex;

    private void Start()
    {
        Init(true);

        // Initialize reads the user profile and the data model, so it is run on the initialization
        // manager's OnlineReady state rather than directly here.
        Singleton<InitializationManager>.instance.ExecuteOnState(InitializationManager.State.OnlineReady, Initialize);
    }

    private void Initialize()
    {
        towerItemModel = popUpModel as TowerItemModel;

        // Outside the editor, a missing model aborts setup and leaves the popup unpopulated, with
        // initialized still false.
        if (towerItemModel == null)
        {
            if (Application.isEditor)
            {
                //Placeholder code for debug only

                var tower = new List<TowerDefinition>(Singleton<UserProfileManager>.instance.userProfile.ownedTowers.Values)[0];

                towerItemModel = new TowerItemModel()
                {
                    closeAction = (TowerDefinition td) => { Log.Debug("Close callback"); },
                    tDefId = tower.id
                };
            }
            else
            {
                Log.Error("TowerItemPopupController popup model is null");
                return;
            }

        }

        tDef = Singleton<UserProfileManager>.instance.userProfile.ownedTowers[towerItemModel.tDefId];

        nameLabel.text = Singleton<AppLocalization>.instance.Get(tDef.towerDM.towerName);
        StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.ConfigureTexture(tower2dImage, tDef.towerDM.iconAssetPath, tDef.towerDM.iconAssetBundleId));

        // The tax currency comes from the first tower-type XP item found; OnPayButton repeats the
        // same lookup.
        var xpTowerTaxItem = ClientDataModel.current.xPItemsDM.Values.Where(t => t.xpItemType == XpItemType.TOWER).FirstOrDefault();
        var currencyType = ClientDataModel.current.currenciesDM[xpTowerTaxItem.tax_CurrencyId];
        StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.ConfigureTexture(taxImage, currencyType.assetPath, currencyType.bundleId));

        // UpdateUI runs before initialized is set, so the first FillXPBar call takes its instant,
        // unanimated branch.
        UpdateUI();
        initialized = true;
    }

    private void DisplayXpItems()
    {
        // This local holds the owned counts from the profile, not the pending-selection field of
        // the same name.
        var xpItemUsed = Singleton<UserProfileManager>.instance.userProfile.xpItems;

        var xpItems = ClientDataModel.current.xPItemsDM.Values.ToList<XPItemDM>();

        // Sorted ascending by xpAmount, so the rows run from the smallest XP item to the largest.
        xpItems.Sort((first, second) => first.xpAmount - second.xpAmount);

        foreach (var xp in xpItems)
        {
            if (xp.xpItemType != XpItemType.TOWER) continue;

            int amountOwned = 0;

            if (xpItemUsed != null)
            {
                amountOwned = xpItemUsed.TryGetValue(xp.xpItemId);
            }


            var missionsRankUpItemController = Instantiate(towerListPrefab);
            listContainer.transform.MakeChild(missionsRankUpItemController.transform);

            // Each row reports its plus and minus presses back through OnXpItemUsed.
            missionsRankUpItemController.Configure(xp, amountOwned, OnXpItemUsed);

            towerItemList.Add(missionsRankUpItemController);
        }
    }

    private void UpdateUI()
    {
        var userProfile = Singleton<UserProfileManager>.instance.userProfile;

        emptyListContainer.SetActive(userProfile.xpItems == null || userProfile.xpItems.Count == 0);

        // Re-read so that a rebuild reflects the tower as the profile stores it now.
        tDef = Singleton<UserProfileManager>.instance.userProfile.ownedTowers[towerItemModel.tDefId];

        if (towerItemList != null)
        {
            for (int i = towerItemList.Count - 1; i > -1; i--)
            {
                TowerItemListController unityMissionsRankUpItemController = towerItemList[i];
                Destroy(unityMissionsRankUpItemController.gameObject);
            }
        }

        towerItemList = new List<TowerItemListController>();
        xpItemUsed = new Dictionary<string, int>();

        // Projected XP is capped at the XP of the level just below the cap; with a cap of 10, this
        // is TowerLevelToXp(9).
        maxLevelXp = TowerLevelUtils.TowerLevelToXp(userProfile.currentTowerLevelCap - 1);
        startingXp = tDef.xp;

        DisplayXpItems();

        // The selection is empty at this point, so this draws the tower's current XP and level.
        RefreshUseAmount(true);
    }

    private void RefreshUseAmount(bool hasAddedXP)
    {
        // Example: startingXp 900 plus a selection worth 200, against maxLevelXp 1000, gives 1000
        // rather than 1100.
        int tempXp = Mathf.Min(maxLevelXp, startingXp + GetTotalXPIncrease());

        int potentialLevel = TowerLevelUtils.TowerXpToLevel(tempXp);

        var taxAmount = GetTotalTax();

        // The pay panel stays hidden while the tax sums to zero, such as when nothing is selected.
        applyCurrencyContainer.SetActive(taxAmount > 0);
        taxText.text = taxAmount.ToString();
        RefreshXpAmount(potentialLevel, tempXp, hasAddedXP);
    }

    private void RefreshXpAmount(int potentialLevel, int tempXp, bool hasAddedXP)
    {
        var userProfile = Singleton<UserProfileManager>.instance.userProfile;

        int currentLevelXp = TowerLevelUtils.TowerLevelToXp(potentialLevel);
        int nextLevelXp = TowerLevelUtils.TowerLevelToXp(potentialLevel + 1);

        // currentDelta is the XP into the projected level and nextDelta is the XP that level
        // spans; with level XP 300 and 600 and tempXp 450, the text reads 150/300.
        int currentDelta = tempXp - currentLevelXp;
        int nextDelta = nextLevelXp - currentLevelXp;

        // At or past cap minus one the tower counts as maxed: every row button locks and the bar
        // shows the final level span as full, for example 300/300.
        if (potentialLevel >= userProfile.currentTowerLevelCap - 1)//maxed level
        {
            towerItemList.ForEach(t => t.TryEnableButtons(false));

            currentLevelXp = TowerLevelUtils.TowerLevelToXp(userProfile.currentTowerLevelCap - 2);
            nextLevelXp = TowerLevelUtils.TowerLevelToXp(userProfile.currentTowerLevelCap - 1);
            nextDelta = nextLevelXp - currentLevelXp;
            currentDelta = nextDelta;
            potentialLevel = userProfile.currentTowerLevelCap - 1;
        }
        else
        {
            // Below the cap, plus buttons are re-enabled.
            // FillXPBar then disables all buttons again until its animation completes.
            towerItemList.ForEach(t => t.TryEnablePlusButton(true));
        }


        xpText.text = currentDelta + "/" + nextDelta;

        FillXPBar(potentialLevel, hasAddedXP, true, currentDelta, nextDelta);

    }

    private void FillXPBar(int potentialLevel, bool hasAddedXP, bool doAnimationWhenFulfilling, int currentDelta, int nextDelta)
    {
        // The first draw, during Initialize, sets both bars straight to the fraction, with no
        // level-up callbacks.
        if (!initialized)
        {
            float fillAmount = ((float)currentDelta) / nextDelta;
            xpBar.FillForegroundBar(fillAmount, false, true, true, null, null);
            xpBar.FillBackgroundBar(fillAmount, false, true, true, null, null);
            xpBar.SetBarText(string.Format(Singleton<AppLocalization>.instance.Get("XpTower_Level"), potentialLevel + 1));
            lastDisplayedLevel = potentialLevel + 1;
            // The foreground bar is shown only while the displayed level equals the tower's stored
            // level.
            xpBar.ShowForegroundBar(tDef.level == potentialLevel + 1);
            return;
        }

        // Counts the level boundaries crossed since the last draw, in either direction; if level 3
        // is shown and potentialLevel is 4 (level 5), this gives 2.
        int calculatedLevel = Mathf.Abs(potentialLevel + 1 - lastDisplayedLevel);

        float percentage = ((float)currentDelta) / nextDelta;
        // Whole levels crossed plus the fraction into the new level, for example 2 + 0.5 = 2.5,
        // passed where the first draw passes a plain fraction.
        float animationSpeed = calculatedLevel + percentage;
        // Adding is limited by the levels left before the cap and removing by the level shown;
        // with cap 10 and level 8 shown, an add of 2.5 is cut to 2.
        float limit = hasAddedXP ? Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap - lastDisplayedLevel : lastDisplayedLevel;
        animationSpeed = Mathf.Min(limit, animationSpeed);

        System.Action onLevelUp = null;

        if (calculatedLevel > 0)
        {
            // Copied so the callback counts from the level shown before this call, because the
            // field itself is overwritten below.
            var initialCounter = lastDisplayedLevel;
            onLevelUp = () =>
            {
                int counter = hasAddedXP ? ++initialCounter : --initialCounter;

                xpBar.SetBarText(string.Format(Singleton<AppLocalization>.instance.Get("XpTower_Level"), counter));

                // Resets the background bar to empty when adding, or to full when removing, only
                // for levels from 2 up to cap minus one.
                if (counter < Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap && counter - 1 > 0)
                    xpBar.FillBackgroundBar(hasAddedXP ? 0 : 1, false, true, true, null, null);

                xpBar.ShowForegroundBar(tDef.level == counter);
                string sfx = hasAddedXP ? "SND3226" : "SND3229";
                Singleton<AudioFactory>.instance.PlaySfx(sfx);
            };
        }

        towerItemList.ForEach(t => t.TryEnableButtons(false));

        // When the fill ends, rows below the cap get both buttons back; at the cap only minus
        // returns, so XP can be removed but not added.
        System.Action onComplete = () =>
        {
            if (potentialLevel < Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap - 1)
            {
                towerItemList.ForEach(t => t.TryEnableButtons(true));
            }
            else
            {
                towerItemList.ForEach(t => t.TryEnableMinusButton(true));
            }
            if (xpBarFillingSoundIndex != null && !xpBarFillingSoundIndex.error && xpBarFillingSoundIndex.isDone)
            {
                Singleton<AudioManager>.instance.StopSfxBySoundIndex(xpBarFillingSoundIndex.value);
            }
        };

        xpBar.FillBackgroundBar(animationSpeed, true, doAnimationWhenFulfilling, hasAddedXP, onLevelUp, onComplete);

        // Recorded now, so the next call measures the levels crossed from this target.
        lastDisplayedLevel = potentialLevel + 1;

        string xpChangeSfx = hasAddedXP ? "SND3225" : "SND3228";

        xpBarFillingSoundIndex = Singleton<AudioFactory>.instance.PlaySfx(xpChangeSfx);
    }

    private int GetTotalXPIncrease()
    {
        ClientDataModel clientDataModel = ClientDataModel.current;
        int totalXp = 0;

        // Sums xpAmount times the queued count; three of a 50-XP item and one 200-XP item give
        // 350.
        foreach (KeyValuePair<string, int> pair in xpItemUsed)
        {
            var xpAmount = clientDataModel.xPItemsDM.TryGetValue(pair.Key);

            totalXp += xpAmount.xpAmount * pair.Value;
        }

        return totalXp;
    }

    private int GetTotalTax()
    {
        ClientDataModel clientDataModel = ClientDataModel.current;
        int totalTax = 0;

        // The same walk as GetTotalXPIncrease, but over taxAmount, which gives the currency cost
        // of the selection.
        foreach (KeyValuePair<string, int> pair in xpItemUsed)
        {
            var xpAmount = clientDataModel.xPItemsDM.TryGetValue(pair.Key);

            totalTax += xpAmount.taxAmount * pair.Value;
        }

        return totalTax;
    }

    private void OnXpItemUsed(string xpItemId, bool add)
    {
        if (add)
        {
            if (xpItemUsed.ContainsKey(xpItemId))
            {
                xpItemUsed[xpItemId] = xpItemUsed[xpItemId] + 1;
            }
            else
            {
                xpItemUsed.Add(xpItemId, 1);
            }
        }
        else
        {
            // Removal assumes the id was added earlier; the dictionary indexer throws for an
            // absent key.
            int amount = xpItemUsed[xpItemId];

            // A count that reaches zero removes its key, so an empty dictionary means nothing is
            // selected.
            if (amount == 1)
            {
                xpItemUsed.Remove(xpItemId);
            }
            else
            {
                xpItemUsed[xpItemId] = amount - 1;
            }
        }

        // Passes the direction on, so the bar animates up for a plus and down for a minus.
        RefreshUseAmount(add);
    }

    public void OnPayButton()
    {
        var xpTowerTaxItem = ClientDataModel.current.xPItemsDM.Values.Where(t => t.xpItemType == XpItemType.TOWER).FirstOrDefault();

        var currency = ClientDataModel.current.currenciesDM.TryGetValue(xpTowerTaxItem.tax_CurrencyId);

        var coinsSpent = GetTotalTax();

        if (Singleton<UserProfileManager>.instance.HasEnoughCurrency(currency.currency, coinsSpent))
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND3230");
            // The whole selection is sent with the tower, and the popup closes only in the
            // response callback.
            Singleton<SessionManager>.instance.TowerUseItem(tDef, xpItemUsed, (DefaultResponse r) =>
            {
                // Marks the change so that Close hands the refreshed tower to closeAction.
                towerChanged = true;
                SendTowerLeveledUpAnalytic(coinsSpent);
                Close();
            });
        }
        else
        {
            // need more money, go to shop
            PopupManager.ShowPopup(PopupModelBuilder.ShowCurrencyStorePopUp(currency.currency));
        }
    }

    public void Close()
    {
        // The override below plays no sound, so this wrapper adds the close sound.
        Singleton<AudioFactory>.instance.PlaySfx("SND3222");
        Close(false);
    }

    public override void Close(bool fromBackButton = false)
    {
        PopupManager.ClosePopup(towerItemModel);

        if (towerChanged)
        {
            // Re-read from the profile so closeAction gets the tower as it is after the upgrade,
            // not the tDef cached before paying.
            TowerDefinition currentTDef = Singleton<UserProfileManager>.instance.userProfile.ownedTowers[tDef.id];
            towerItemModel.closeAction(currentTDef);
        }
        if (xpBarFillingSoundIndex != null && !xpBarFillingSoundIndex.error && xpBarFillingSoundIndex.isDone)
        {
            Singleton<AudioManager>.instance.StopSfxBySoundIndex(xpBarFillingSoundIndex.value);
        }
    }

    private void SendTowerLeveledUpAnalytic(int coinsSpent)
    {
        // Read after the TowerUseItem response, so the level, upgrade and max-level values
        // describe the upgraded tower.
        TowerDefinition currentTDef = Singleton<UserProfileManager>.instance.userProfile.ownedTowers[towerItemModel.tDefId];
        var TowerLeveledUp = new ReportingUtils.TowerLeveledUp
        {
            towerId = currentTDef.towerId,
            skillId = currentTDef.towerDM.skillId,
            newLevel = currentTDef.level, 
            towerUpgrade = currentTDef.upgradeLevel + 1,
            isMaxLevel = currentTDef.isAtMaxLevel,
            qtyCoinsSpent = coinsSpent
        };

        Reporting.TowerLeveledUp(TowerLeveledUp);
    }
}
