/*
 * Drives the collection screen's hero card. It looks up an owned hero by instance id, fills the
 * stats and rank-up panels, loads the hero's Spine asset into heroImageObject, and plays victory,
 * stat-popup and hire/evolve sequences on it. SetHeroCard is the entry point and needs Start to
 * have run first, because Start creates the PrefabProxy that loads the asset and caches the stats
 * text object. A first call for a hero loads the asset; later calls with isHeroUpdate true keep
 * the asset and float one label per changed stat instead. heroDef, assetObj and heroAssetSkeleton
 * are shared across the methods, and heroUpgradeEventRunning is shared with
 * CollectionLevelUpStatsLogic to keep upgrades from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reached by other collection components through instance, for example by the hire/evolve
/// animation controller and the level-up panel.
/// </summary>
public class CollectionHeroCardLogic : DisposableSingleton<CollectionHeroCardLogic>
{
    public CanvasGroup popUpCanvasGroup;
    public CanvasGroup loadingCanvasGroup;
    public GameObject heroImageObject;
    /// <summary>
    /// The loaded hero prefab instance, taken from heroProxyComponent.Prefab; it stays null until
    /// the first load has finished.
    /// </summary>
    GameObject assetObj;
    public CollectionEvolveButtonLogic evolveButtonLogic;
    public CollectionLevelUpStatsLogic levelUpAndStatsLogic;
    public CollectionRankUpLogic rankUpLogic;

    public GameObject heroAvatarLoadingIcon;
    public Text heroStatsText;
    private GameObject heroStatsTextObject;
    /// <summary>
    /// Local y that each stat label eases toward, starting from y = 0.
    /// </summary>
    public float heroStatsTargetHeight = 400f;

    [HideInInspector] public CollectionSceneController collectionController;
    [SerializeField] private CollectionHeroHireEvolveAnimationController hireEvolveAnimationController;

    private CharacterDefinition heroDef;
    /// <summary>
    /// Set once SetHeroCard has found a hero; until then Show returns without doing anything.
    /// </summary>
    private bool isSet = false;

    private SkeletonAnimation heroAssetSkeleton;
    /// <summary>
    /// Length in seconds of the victory animation, read after each asset load and used as the wait
    /// in HeroCelebration.
    /// </summary>
    private float heroVictoryAnimDuration;

    private PrefabProxy heroProxyComponent;

    /// <summary>
    /// True while a level-up or hire/evolve sequence plays; the level-up panel checks it before
    /// sending another request, and both sequences clear it when they end.
    /// </summary>
    private bool _heroUpgradeEventRunning = false;
    public bool heroUpgradeEventRunning
    {
        get
        {
            return _heroUpgradeEventRunning;
        }
        set
        {
            _heroUpgradeEventRunning = value;
        }
    }

    /// <summary>
    /// Both handles are kept so that either trigger method can stop a running celebration before it
    /// starts its own.
    /// </summary>
    private Coroutine heroCelebrationCR;
    private Coroutine eternalHeroCelebrationCR;
    
    IEnumerator Start()
    {
        // The proxy is added at runtime; GetHeroAsset loads the hero prefab through it.
        heroProxyComponent = heroImageObject.AddComponent<PrefabProxy>();
        rankUpLogic.Init();
        evolveButtonLogic.Init();

        gameObject.SetActive(true);
        heroStatsTextObject = heroStatsText.gameObject;
        yield break;
    }

    /// <summary>
    /// A normal call rebuilds the rank-up panel, the evolve button and the asset. An update call
    /// keeps the asset, floats the stat differences and refreshes the rank-up data.
    /// </summary>
    public void SetHeroCard(string charInstanceId, bool isHeroUpdate = false)
    {
        CharacterDefinition tempHeroDef;

        if (UserProfileManager.instance.userProfile.ownedCharacters.TryGetValue(charInstanceId, out tempHeroDef))
        {
            // Reference comparison: the same definition object means nothing changed, so only the
            // level-up button is re-enabled.
            if (heroDef == tempHeroDef)
            {
                levelUpAndStatsLogic.SetLevelUpButton();
                return;
            }

            // The old heroDef is still in place at this point, so the stat differences are
            // computed before heroDef is overwritten below.
            if (isHeroUpdate)
            {
                StartCoroutine(HeroStatsUpdateEvent(heroDef, tempHeroDef));
            }

            heroDef = tempHeroDef;

            levelUpAndStatsLogic.SetHeroData(heroDef, isHeroUpdate);

            if (!isHeroUpdate)
            {
                SetRankUpLogic(heroDef);
                SetEvolveButton(heroDef);
                StartCoroutine(GetHeroAsset());
            }
            else
            {
                rankUpLogic.UpdateRankUpDef(heroDef);
                // Rank 1 on an update is a hero just hired from rank 0, so the greyscale applied
                // to rank 0 heroes is removed and idle starts looping, as GetHeroAsset does for
                // ranked heroes.
                if (heroDef.rank == 1)
                {
                    if (assetObj != null)
                    {
                        assetObj.GetComponent<SkeletonRenderer>().FlagAsGreyscale(false);
                    }
                    heroAssetSkeleton.loop = true;
                    heroAssetSkeleton.AnimationName = EntityAnimation.idle_01.ToString();
                    SetRankUpLogic(heroDef);
                }
            }
            isSet = true;
        }
        else
        {
            Log.Error("Trying to set a Hero Card wth an invalid Hero Instance Id!!!");
        }
    }

    /// <summary>
    /// The loading icon shows and the old asset hides while the prefab loads by asset name and
    /// bundle id. The method then sets the sorting order and skin, and either greyscales the asset
    /// (rank 0) or loops idle, before caching the victory length. If the proxy returns no prefab,
    /// it stops before any of that setup.
    /// </summary>
    private IEnumerator GetHeroAsset(bool loadAsset = true)
    {
        if(loadAsset)
        {
            heroAvatarLoadingIcon.SetActive(true);

            if(assetObj != null)
                assetObj.SetActive(false);

            yield return StartCoroutine(
                heroProxyComponent.ChangeAssetCoroutine(heroDef.characterDM.assetName, heroDef.characterDM.asset2dAssetBundleId));
            assetObj = heroProxyComponent.Prefab;
            if (assetObj == null)
                yield break;

            assetObj.layer = LayerMask.NameToLayer("UI");
            // Example: a characterSize of 0.5 gives a uniform 0.8 scale on x and y, while z stays
            // 1.
            float heroDefCharacterSize = heroDef.characterDM.characterSize * 1.6f;
            assetObj.transform.localScale = new Vector3(heroDefCharacterSize, heroDefCharacterSize, 1f);
            assetObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            heroAvatarLoadingIcon.SetActive(false);
            assetObj.SetActive(true);
        }

        MeshRenderer mr = assetObj.GetComponent<MeshRenderer>();
        mr.sortingOrder = 2;

        heroAssetSkeleton = assetObj.GetComponent<SkeletonAnimation>();

        UpdateHeroSpineSkin();

        if(heroDef.rank == 0)
        {
            assetObj.GetComponent<SkeletonRenderer>().FlagAsGreyscale(true);
        }
        else
        {
            heroAssetSkeleton.loop = true;
            heroAssetSkeleton.AnimationName = EntityAnimation.idle_01.ToString();
        }

        Spine.Animation victoryAnim = heroAssetSkeleton.state.Data.skeletonData.FindAnimation(EntityAnimation.victory_01.ToString());
        // Falls back to 1 second when the skeleton has no victory_01 animation.
        heroVictoryAnimDuration = victoryAnim != null ? victoryAnim.duration : 1f;
    }

    /// <summary>
    /// Maps rarity to a skin, from COMMON "lv1" up to LEGENDARY "lv5". Reset rebuilds the skeleton
    /// so the new initial skin applies, which is how UpdateHeroEvolveData shows the evolved look
    /// once rarity has changed.
    /// </summary>
    private void UpdateHeroSpineSkin()
    {
        string skin = string.Empty;
        switch (heroDef.rarity)
        {
            case CharacterRarity.COMMON:
                skin = "lv1";
                break;

            case CharacterRarity.UNCOMMON:
                skin = "lv2";
                break;

            case CharacterRarity.RARE:
                skin = "lv3";
                break;

            case CharacterRarity.SUPERRARE:
                skin = "lv4";
                break;

            case CharacterRarity.LEGENDARY:
                skin = "lv5";
                break;
        }

        heroAssetSkeleton.initialSkinName = skin;
        heroAssetSkeleton.Reset();
    }

    void SetEvolveButton(CharacterDefinition def)
    {
        evolveButtonLogic.gameObject.SetActive(true);
        evolveButtonLogic.SetEvolveButton(def);
    }

    /// <summary>
    /// Called from the hire/evolve animation after UpdateStats, so the button and skin read the
    /// already refreshed heroDef.
    /// </summary>
    public void UpdateHeroEvolveData()
    {
        if (heroDef != null)
        {
            SetEvolveButton(heroDef);
            // Load evolved spine skin
            UpdateHeroSpineSkin();
        }
        else
        {
            Log.Error("heroDef is null for UpdateHeroEvolvedSkin!");
        }
    }

    void SetRankUpLogic(CharacterDefinition def)
    {
        rankUpLogic.Set(def);
    }

    public void UpdateHeroRankUpData()
    {
        if (heroDef != null)
        {
            SetRankUpLogic(heroDef);
        }
        else
        {
            Log.Error("heroDef is null for UpdateHeroRankUpData!");
        }
    }

    /// <summary>
    /// Re-runs SetHeroCard for the current hero's id. With the default true it takes the update
    /// path, so the profile must already hold the upgraded definition for differences to show.
    /// </summary>
    public void UpdateStats(bool isHeroUpgrade = true)
    {
        SetHeroCard(heroDef.id, isHeroUpgrade);
    }

    /// <summary>
    /// Loops victory then idle with no end of its own; it runs until a later call to either trigger
    /// method stops it.
    /// </summary>
    public IEnumerator TriggerEternalHeroCelebration()
    {
        if (heroCelebrationCR != null)
        {
            StopCoroutine(heroCelebrationCR);
        }

        if (eternalHeroCelebrationCR != null)
        {
            StopCoroutine(eternalHeroCelebrationCR);
        }

        eternalHeroCelebrationCR = StartCoroutine(EternalHeroCelebration());
        yield return eternalHeroCelebrationCR;
    }

    IEnumerator EternalHeroCelebration()
    {
        while (true)
        {
            yield return StartCoroutine(HeroCelebration());
        }
    }

    /// <summary>
    /// Stops any single or looping celebration so only one drives the skeleton, then plays one
    /// victory and waits for it to finish.
    /// </summary>
    public IEnumerator TriggerHeroCelebration()
    {
        if (heroCelebrationCR != null)
        {
            StopCoroutine(heroCelebrationCR);
        }

        if (eternalHeroCelebrationCR != null)
        {
            StopCoroutine(eternalHeroCelebrationCR);
        }
        
        heroCelebrationCR = StartCoroutine(HeroCelebration());
        yield return heroCelebrationCR;
    }

    /// <summary>
    /// Switches to victory_01, waits the cached victory length, then returns to idle_01.
    /// </summary>
    IEnumerator HeroCelebration()
    {
        heroAssetSkeleton.AnimationName = EntityAnimation.victory_01.ToString();
        yield return new WaitForSeconds(heroVictoryAnimDuration);

        heroAssetSkeleton.AnimationName = EntityAnimation.idle_01.ToString();
    }

    /// <summary>
    /// Builds one localized label per stat that changed and shows them one after another, each with
    /// a sound and a full float-up before the next. Unchanged stats add nothing, so with no changes
    /// no label appears.
    /// </summary>
    private IEnumerator HeroStatsUpdateEvent(CharacterDefinition oldDef, CharacterDefinition newDef)
    {
        StopCoroutine(HeroStatUpgradeMovement());

        List<string> heroStatLabelsList = new List<string>();
        GetHeroStatUpgradeLabel(newDef.hp, oldDef.hp, "stat_hp", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.atk, oldDef.atk, "stat_atk", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.batteryCost, oldDef.batteryCost, "stat_batteryCost", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.cooldown, oldDef.cooldown, "stat_cooldown", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.atkSpeed, oldDef.atkSpeed, "stat_atkSpeed", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.moveSpeed, oldDef.moveSpeed, "stat_moveSpeed", heroStatLabelsList);
        GetHeroStatUpgradeLabel(newDef.knockBack, oldDef.knockBack, "stat_knockBack", heroStatLabelsList);

        for(int i = 0; i < heroStatLabelsList.Count; i++)
        {
            heroStatsText.text = heroStatLabelsList[i];

            AudioFactory.instance.PlaySfx("SND4218");
            yield return StartCoroutine(HeroStatUpgradeMovement());
        }

        yield break;
    }

    /// <summary>
    /// Example: new 12.5 and old 10 give "+2.5" after the stat name. New 1.0 and old 1.3 give
    /// "-0.3", where the minus comes from the number itself, so only a space is prefixed.
    /// </summary>
    private void GetHeroStatUpgradeLabel(float newVal, float oldVal, string statNameKey, List<string> heroStatLabelsList)
    {
        float diff = (newVal - oldVal);
        if (diff != 0)
        {
            string labelSign = diff > 0 ? " +" : " ";
            heroStatLabelsList.Add(AppLocalization.instance.Get(statNameKey) + labelSign + diff.ToString("f1"));
        }
    }
    /// <summary>
    /// Integer stats use the same rule but are printed without decimals, for example "+15".
    /// </summary>
    private void GetHeroStatUpgradeLabel(int newVal, int oldVal, string statNameKey, List<string> heroStatLabelsList)
    {
        int diff = (newVal - oldVal);
        if (diff != 0)
        {
            string labelSign = diff > 0 ? " +" : " ";
            heroStatLabelsList.Add(AppLocalization.instance.Get(statNameKey) + labelSign + diff.ToString());
        }
    }

    /// <summary>
    /// Fades the popup in or out, closes the level-up, stats and blocked sub-screens, plays a sound
    /// when hiding and toggles the hero image.
    /// </summary>
    public void Show(bool show)
    {
        if (!isSet)
        {
            return;
        }

        StartCoroutine(CanvasGroupFadeLogic(popUpCanvasGroup, show));
        levelUpAndStatsLogic.HideMiniScreens();

        if (!show)
        {
            AudioFactory.instance.PlaySfx("SND4219");
        }

        Log.Debug("Hero name: " + heroDef.characterDM.characterName + ", power: " + heroDef.power.CeilToInt());
        heroImageObject.SetActive(show);
    }

    public void ActivateHeroAsset(bool show)
    {
        assetObj.SetActive(show);
    }

    /// <summary>
    /// Starts at alpha 0 to show or 1 to hide, then eases toward the target by a factor of 15 ×
    /// deltaTime per frame for a third of TRANSITION_TIME. Afterwards alpha is set to 1 and the
    /// active state to show, so a hidden group ends inactive at full alpha.
    /// </summary>
    IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        var alpha = show ? 0f : 1f;
        target.alpha = alpha;

        if (show && !target.gameObject.activeInHierarchy)
            target.gameObject.SetActive(true);

        var alphaTarget = show ? 1 : 0;

        float tCounter = WorldMapUIManager.TRANSITION_TIME / 3f;

        while (tCounter > 0)
        {
            alpha = Mathf.Lerp(alpha, alphaTarget, 15f * Time.deltaTime);
            target.alpha = alpha;
            tCounter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        target.alpha = 1;
        target.gameObject.SetActive(show);

        yield break;
    }

    /// <summary>
    /// Puts the label at y 0, eases it toward heroStatsTargetHeight for a third of TRANSITION_TIME,
    /// holds it for 0.25 s, then hides it.
    /// </summary>
    private IEnumerator HeroStatUpgradeMovement()
    {
        heroStatsTextObject.SetActive(true);
        Transform statTextTransform = heroStatsTextObject.transform;
        Vector3 pos = statTextTransform.localPosition;

        pos.y = 0f;
        statTextTransform.localPosition = pos;
        float targetYPos = heroStatsTargetHeight;

        float tCounter = WorldMapUIManager.TRANSITION_TIME / 3f;
        
        while (tCounter > 0)
        {
            pos.y = Mathf.Lerp(pos.y, targetYPos, 15f * Time.deltaTime);
            statTextTransform.localPosition = pos;
            tCounter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.25f);

        heroStatsTextObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// hiringProcess and the name are read before the animation, because the animation calls
    /// UpdateStats midway and replaces heroDef. Input is disabled only while the hire or evolve
    /// animation plays; afterwards one victory plays, the collection entry refreshes, the upgrade
    /// flag clears and the map UI checks for a tutorial.
    /// </summary>
    public IEnumerator PostEvolveHireEvent()
    {
        bool hiringProcess = heroDef.rank == 0;
        // The rarity enum's integer value plus one; for example, an enum value of 0 is passed as
        // 1.
        int rarity = (int)heroDef.rarity + 1;
        string heroName = heroDef.characterDM.characterName;

        EventInputSystem.instance.DisableEventSystem();

        yield return StartCoroutine(
            hireEvolveAnimationController.HireEvolveAnimation(hiringProcess, rarity, heroName, assetObj.transform)
        );

        EventInputSystem.instance.EnableEventSystem();

        yield return StartCoroutine(TriggerHeroCelebration());
        // heroDef here is already the refreshed definition set during the animation.
        collectionController.UpdateHeroCollectionAfterFirstEvolve(heroDef.id);

        heroUpgradeEventRunning = false;

        WorldMapUIManager.instance.CheckForTutorialAfterEvolve();

        yield break;
    }
}
