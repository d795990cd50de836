/*
 * Fills the hero card's info panel and runs coin-paid level-ups. SetHeroData, called by
 * CollectionHeroCardLogic, writes the texts, computes the exp bar and the coins needed to finish
 * the current level, and caches the definition that the buttons, stats view and analytics read
 * later. A level-up goes from LevelUpSpendCoinsButtonLogic through a server request to
 * LevelUpSequenceLogic. That sequence fills the bar, has the hero card refresh and celebrate, then
 * reloads the cached definition. isLevelUpReady and the card's heroUpgradeEventRunning flag block
 * a second request until the sequence ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectionLevelUpStatsLogic : MonoBehaviour
{
    public Text heroName;
    public Text heroClassDescription;
    public Text heroSentence;
    public Text heroPower;
    public Text heroRankLevel;
    public Text heroLevelCap;
    public Button levelUpButton;
    public Text[] currentLevelTexts;
    
    public Image levelExpFilling;    

    public GameObject levelupMiniscreen;
    public GameObject statsMiniscreen;

    public CollectionStatsViewLogic statsLogic;

    public Button expByCoinsButton;
    public Text expByCoinsLabel;
    public Text expByCoinsPowerLabel;

    public GameObject levelUpGroupObject;
    public GameObject levelUpBlockedObject;

    public GameObject levelUpLockedCapObject;
    public Text levelUpLockedCapLabel;
    public GameObject levelUpLockedCapMaxReached;
    public GameObject levelUpLockedCapDescription;

    /// <summary>
    /// Coins needed to finish the current level, set in SetHeroData; it is also reported as coins
    /// spent in analytics.
    /// </summary>
    private int requiredCoins;

    CharacterDefinition cachedHeroDef;

    /// <summary>
    /// True when the exp curve gives no cost for a next level; it chooses which blocked-screen
    /// message shows.
    /// </summary>
    bool levelUpCapReached = false;

    /// <summary>
    /// Remembered so that SetHeroData redraws the stats mini-screen if it was open.
    /// </summary>
    bool isStatsViewActive = false;

    bool isLevelUpReady = true;

    /// <summary>
    /// Compares requiredCoins with the amount of the second entry in the profile's currencies list.
    /// </summary>
    bool isCurrencyEnough { get { return requiredCoins <= UserProfileManager.instance.userProfile.currencies[1].amount; } }

    public void SetHeroData(CharacterDefinition def, bool isHeroUpdate)
    {
        heroName.text = def.characterDM.characterName;
        heroClassDescription.text = def.characterDM.characterClassText + " " + def.characterDM.characterAttackTypeText;
        heroSentence.text = AppLocalization.instance.Get(def.characterDM.characterId + "_sentence");
        // Rank 0 heroes show the blocked panel and return before any level, exp or cost text is
        // written or the definition is cached.
        levelUpGroupObject.SetActive(def.rank != 0);
        levelUpBlockedObject.SetActive(def.rank == 0);

        if (def.rank == 0)
            return;

        heroPower.text = def.power.CeilToInt().ToString();
        heroRankLevel.text = def.rank.ToString();
        heroLevelCap.text = def.GetMaxLevelCap().ToString();

        expByCoinsPowerLabel.text = def.power.CeilToInt().ToString();

        int currentLevel = 0;
        int currentExp = def.exp;

        float expPercentage = 1f;
        // The level is found from total exp on the hero's curve, and the percentage of progress
        // within that level is used directly as the bar fill.
        currentLevel = HeroExpCurvesManager.instance.ExpRangeBinarySearch(def.characterDM.characterExpCurve, currentExp);
        expPercentage = HeroExpCurvesManager.instance.ExpRangePercentage(def.characterDM.characterExpCurve, currentExp, currentLevel);
        levelExpFilling.fillAmount = expPercentage;

        float leftPercentagePoints = 1f - expPercentage;

        float levelUpCostOverall = HeroExpCurvesManager.instance.GetLevelUpCostForNextLevel(def.characterDM.characterExpCurve, currentLevel);
        if (levelUpCostOverall != -1f)
        {
            levelUpCapReached = false;
            // Scales the cost by the unfilled share and rounds up. Example: a cost of 1000 with
            // the bar at 35% gives 0.65 × 1000 = 650 coins, and a result of 650.2 would become
            // 651.
            requiredCoins = Mathf.CeilToInt(levelUpCostOverall * leftPercentagePoints);
        }
        else
        {
            // -1 means there is no next level; requiredCoins keeps its earlier value and the
            // max-reached screen is shown.
            levelUpCapReached = true;
            ShowLevelUpBlockedScreen();
        }

        expByCoinsLabel.text = requiredCoins.ToString();

        for(int i = 0; i < currentLevelTexts.Length; i++)
        {
            currentLevelTexts[i].text = AppLocalization.instance.Get("level") + " " + def.level;
        }

        // During an upgrade update the button is left as the running sequence set it.
        if (!isHeroUpdate)
        {
            levelUpButton.interactable = true;
        }

        cachedHeroDef = def;

        levelUpLockedCapObject.SetActive(false);
        
        if(isStatsViewActive)
        {
            DisplayStats(true);
        }
    }

    public void SetLevelUpButton()
    {
        levelUpButton.interactable = true;
    }

    /// <summary>
    /// Reports analytics and plays the open sound only when opening; closing plays a different
    /// sound.
    /// </summary>
    public void StatsButtonOnClick(bool show)
    {
        if (show)
            AnalyticsShowStats();

        if (show)
        {
            AudioFactory.instance.PlaySfx("SND4209");
        }
        else
        {
            AudioFactory.instance.PlaySfx("SND2002");
        }

        DisplayStats(show);
    }

    void DisplayStats(bool show)
    {
        // Stats are refreshed from the cached definition on every call, including when hiding.
        statsLogic.SetHeroStats(cachedHeroDef);
        statsMiniscreen.SetActive(show);
        isStatsViewActive = show;
    }

    /// <summary>
    /// Below the cap this toggles the level-up mini-screen; at the cap, opening shows the blocked
    /// screen instead. Either way the level-up button is disabled while open and re-enabled on
    /// close.
    /// </summary>
    public void LevelUpScreenLogic(bool show)
    {
        if(cachedHeroDef.level < cachedHeroDef.GetMaxLevelCap())
        {
            levelupMiniscreen.SetActive(show);
        }
        else if (show)
        {
            ShowLevelUpBlockedScreen();
        }

        if (show)
        {
            levelUpButton.interactable = false;

            AudioFactory.instance.PlaySfx("SND4212");
        }
        else
        {
            levelUpButton.interactable = true;

            AudioFactory.instance.PlaySfx("SND4217");
        }
    }

    void LevelUpLockedScreenLogic()
    {
        levelUpLockedCapLabel.text = AppLocalization.instance.Get("level") + " " + cachedHeroDef.level.ToString() + "/" + cachedHeroDef.GetMaxLevelCap().ToString();
    }

    /// <summary>
    /// Shows the max-reached message when the curve has no next level; otherwise it shows the
    /// description with a "level current/cap" label.
    /// </summary>
    void ShowLevelUpBlockedScreen()
    {        
        levelUpLockedCapMaxReached.SetActive(levelUpCapReached);
        levelUpLockedCapDescription.SetActive(!levelUpCapReached);

        if (!levelUpCapReached)
            LevelUpLockedScreenLogic();

        levelUpLockedCapObject.SetActive(true);
    }

    public void HideLevelUpBlockedScreen()
    {
        levelUpButton.interactable = true;
        levelUpLockedCapObject.SetActive(false);
    }

    public void HideMiniScreens()
    {
        levelupMiniscreen.SetActive(false);
        levelUpLockedCapObject.SetActive(false);
        statsMiniscreen.SetActive(false);
        levelUpButton.interactable = true;
    }

    public void LevelUpSpendCoinsButtonLogic()
    {
        Log.Debug("level Up spend coins button pressed. isLevelUpReady? " + isLevelUpReady + ", current hero level: " 
                    + cachedHeroDef.level + ", current hero level cap: " + cachedHeroDef.GetMaxLevelCap());
        // Runs only when no level-up from this panel is pending and the hero card isn't already in
        // an upgrade.
        if (isLevelUpReady && !CollectionHeroCardLogic.instance.heroUpgradeEventRunning)
        {
            if (isCurrencyEnough)
            {
                // Both flags and the coin button are locked before the request, so repeated taps
                // can't send a second one; LevelUpSequenceLogic unlocks them.
                isLevelUpReady = false;

                expByCoinsButton.interactable = false;

                AudioFactory.instance.PlaySfx("SND4214");

                CollectionHeroCardLogic.instance.heroUpgradeEventRunning = true;

                SessionManager.instance.CardLevelUpRequest((response) =>
                {
                    // Reported before the refresh, so the analytics read the hero as it was before
                    // the purchase.
                    AnalyticsLevelUpCard();

                    LevelUpSequenceConfirmation();

                }, cachedHeroDef.id);
            }
            else
            {
                PopupManager.ShowPopup(
                    PopupModelBuilder.ShowConfirmPopUp(AppLocalization.instance.Get("coin_notEnough_title"), 
                    AppLocalization.instance.Get("coin_notEnough_desc"), Currency.COIN));
            }
        }
    }

    void LevelUpSequenceConfirmation()
    {
        StartCoroutine(LevelUpSequenceLogic());
    }

    /// <summary>
    /// The bar fills before UpdateStats, because UpdateStats re-runs SetHeroData, which sets the
    /// bar to the new level's progress. The upgrade flag clears only after the celebration
    /// finishes.
    /// </summary>
    private IEnumerator LevelUpSequenceLogic()
    {
        yield return StartCoroutine(FillLeftExpPointsInBar());

        CollectionHeroCardLogic.instance.UpdateStats();

        yield return StartCoroutine(CollectionHeroCardLogic.instance.TriggerHeroCelebration());

        CollectionHeroCardLogic.instance.heroUpgradeEventRunning = false;

        CharacterDefinition tempDef;
        // Reloaded from the profile so that the cap check below uses the new level.
        if (UserProfileManager.instance.userProfile.ownedCharacters.TryGetValue(cachedHeroDef.id, out tempDef))
        {
            cachedHeroDef = tempDef;
        }

        CollectionHeroCardLogic.instance.collectionController.UpdateHeroCollectionAfterFirstEvolve(cachedHeroDef.id);

        // Reaching the cap closes the mini-screen and opens the blocked screen.
        if (cachedHeroDef.level >= cachedHeroDef.GetMaxLevelCap())
        {
            levelupMiniscreen.SetActive(false);
            ShowLevelUpBlockedScreen();
        }

        expByCoinsButton.interactable = true;

        isLevelUpReady = true;
    }

    /// <summary>
    /// Adds 0.05 to the fill each frame until full; from 0.40 that takes roughly 12 frames. The
    /// sound counter drops by 0.025 per frame and resets to 0.05 after it reaches 0, so the fill
    /// sound plays on the first frame and then on every second frame.
    /// </summary>
    private IEnumerator FillLeftExpPointsInBar()
    {
        float barFillingSfxCount = 0f;
        float barFillingSfxInterval = 0.05f;

        while (levelExpFilling.fillAmount < 1f)
        {
            levelExpFilling.fillAmount += 0.05f;

            barFillingSfxCount -= 0.025f;
            if (barFillingSfxCount <= 0)
            {
                AudioFactory.instance.PlaySfx("SND4215");
                barFillingSfxCount = barFillingSfxInterval;
            }

            yield return new WaitForEndOfFrame();
        }

        // Emptied for the next level before SetHeroData writes the real progress.
        levelExpFilling.fillAmount = 0;

        AudioFactory.instance.PlaySfx("SND4216");
        barFillingSfxCount = 0f;

        yield return new WaitForEndOfFrame();

        yield break;
    }

    private void AnalyticsLevelUpCard()
    {
        var levelUp = new ReportingUtils.LevelUpHero();
        levelUp.heroInfo = new ReportingUtils.HeroCollectionInfo();
        levelUp.heroInfo.heroId = cachedHeroDef.characterDM.characterId;
        levelUp.heroInfo.heroName = cachedHeroDef.characterDM.characterName;
        levelUp.heroInfo.heroType = cachedHeroDef.characterDM.characterType.ToString();
        levelUp.heroInfo.heroRarity = cachedHeroDef.rarity.ToString();
        levelUp.heroInfo.heroClass = cachedHeroDef.characterDM.characterClass.ToString();
        levelUp.heroInfo.heroAttackType = cachedHeroDef.characterDM.characterAttackType.ToString();
        levelUp.heroInfo.heroHp = cachedHeroDef.hp;
        levelUp.heroInfo.heroAttack = cachedHeroDef.atk;
        levelUp.heroInfo.heroAttackSpeed = cachedHeroDef.atkSpeed;
        levelUp.heroInfo.heroMoveSpeed = cachedHeroDef.moveSpeed;
        levelUp.heroInfo.heroLevel = cachedHeroDef.level;
        levelUp.heroInfo.heroRank = cachedHeroDef.rank;
        // cachedHeroDef still holds the level before the purchase here, so the target is one level
        // higher.
        levelUp.toLevel = cachedHeroDef.level + 1;
        // Counts as max level when the new level equals the number of entries in levelsDM.
        levelUp.isMaxLevel = cachedHeroDef.level + 1 == ClientDataModel.current.levelsDM.Count;
        levelUp.qtyCoinsSpent = requiredCoins;
        Reporting.LevelUpHero(levelUp);
    }

    private void AnalyticsShowStats()
    {
        var heroStats = new ReportingUtils.HeroStats();
        heroStats.heroInfo = new ReportingUtils.HeroCollectionInfo();
        heroStats.heroInfo.heroId = cachedHeroDef.characterDM.characterId;
        heroStats.heroInfo.heroName = cachedHeroDef.characterDM.characterName;
        heroStats.heroInfo.heroType = cachedHeroDef.characterDM.characterType.ToString();
        heroStats.heroInfo.heroRarity = cachedHeroDef.rarity.ToString();
        heroStats.heroInfo.heroClass = cachedHeroDef.characterDM.characterClass.ToString();
        heroStats.heroInfo.heroAttackType = cachedHeroDef.characterDM.characterAttackType.ToString();
        heroStats.heroInfo.heroHp = cachedHeroDef.hp;
        heroStats.heroInfo.heroAttack = cachedHeroDef.atk;
        heroStats.heroInfo.heroAttackSpeed = cachedHeroDef.atkSpeed;
        heroStats.heroInfo.heroMoveSpeed = cachedHeroDef.moveSpeed;
        heroStats.heroInfo.heroLevel = cachedHeroDef.level;
        heroStats.heroInfo.heroRank = cachedHeroDef.rank;
        Reporting.ShowpHeroStats(heroStats);
    }

}
