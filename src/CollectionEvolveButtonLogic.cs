/*
 * Shows a hero's treasure progress toward its next evolution and handles the evolve button.
 * SetEvolveButton caches the definition, shows either the evolve button or the DNA-info button,
 * fills the "stored/required" texts and bar, and loads the treasure icon; OnEnable resumes that
 * load if it was put off while inactive. OnEvolveButtonClick either sends an evolve request and
 * then runs the post-evolve event and analytics, or opens a how-to-get popup. Readiness is
 * recomputed from cachedHeroDef and the profile's treasures on every read of isEvolveReady.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectionEvolveButtonLogic : MonoBehaviour
{
    public Text[] currentEvolveTexts;
    public Image currentEvolveFilling;
    public Image heroIcon;
    public GameObject evolveObjects;
    public Button evolveButtonLogic;
    public CollectionRarityStarsLogic currentRarityStarsLogic;
    public GameObject evolveThunderVFX;
    public AnimationClip evolveThunderAnim;
    public GameObject evolveButtonGO;
    public GameObject DNAInfoButtonGO;

    /// <summary>
    /// False while an icon for cachedHeroIconPath is still owed, which makes OnEnable start the
    /// load.
    /// </summary>
    private bool imageIsSet = false;
    private CharacterDefinition cachedHeroDef;
    private string cachedHeroIconPath = string.Empty;
    /// <summary>
    /// Owned by this component; LoadHeroDnaAsset destroys the previous proxy and sprite when it
    /// installs new ones.
    /// </summary>
    private Texture2DProxy iconProxy;
    private Sprite iconSprite;

    /// <summary>
    /// Requires cachedHeroDef to be set.
    /// </summary>
    bool isHeroRarityLegendary
    {
        get { return cachedHeroDef.rarity == CharacterRarity.LEGENDARY; }
    }

    /// <summary>
    /// Unowned (rank 0) and legendary heroes need their current rarity's requirement, and owned
    /// heroes need the requirement of the rarity enum value one above. Legendary heroes are never
    /// ready.
    /// </summary>
    bool isEvolveReady
    {
        get
        { 
            if (cachedHeroDef == null)
            {
                return false;
            }

            //Figure out the ammount required to evolve
            //If the hero is not owned, the amount required is the amount to unlock
            int amountRequired = cachedHeroDef.rank == 0 || isHeroRarityLegendary ? ClientDataModel.rarityRequirements[cachedHeroDef.rarity] : ClientDataModel.rarityRequirements[(CharacterRarity)((int)cachedHeroDef.rarity + 1)];

            //Figure out the ammount in storage for this hero
            Treasure currentHeroTreasures;
            int amountInStorage = 0;
            if (Singleton<UserProfileManager>.instance.userProfile.treasures.TryGetValue(cachedHeroDef.characterDM.character_treasureId, out currentHeroTreasures))
            {
                amountInStorage = currentHeroTreasures.amount;
            }

            return amountInStorage >= amountRequired && !isHeroRarityLegendary;
        }
    }

    void OnEnable()
    {
        if (!imageIsSet && !string.IsNullOrEmpty(cachedHeroIconPath))
        {
            StartCoroutine(LoadHeroDnaAsset(cachedHeroIconPath));
        }
    }

    public void Init()
    {
        currentRarityStarsLogic.Init();
    }

    /// <summary>
    /// Shows at most one of the two buttons; a legendary hero shows neither.
    /// </summary>
    void ConfigureDNAOrEvolveButton()
    {
        evolveButtonGO.SetActive(!isHeroRarityLegendary && isEvolveReady);
        DNAInfoButtonGO.SetActive(!isHeroRarityLegendary && !isEvolveReady);
    }

    /// <summary>
    /// When the hero is ready and owned, the next rarity's stars are previewed. When it is ready
    /// but unowned, tutorial TE00008 is tried first and TE00037 if that call returns false.
    /// </summary>
    public void SetEvolveButton(CharacterDefinition def)
    {
        currentRarityStarsLogic.ShowCurrentRarityStars(def.rarity);
        cachedHeroDef = def;

        ConfigureDNAOrEvolveButton();

        if (isEvolveReady)
        {
            if (def.rank != 0)
            {
                currentRarityStarsLogic.ShowEvolveRarityStars(def.rarity, true);
            }
            else if (!Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight(TutorialTextIndex.TE00008, evolveButtonLogic.transform.position, false, OnEvolveButtonClick))
            {
                Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight(TutorialTextIndex.TE00037, evolveButtonLogic.transform.position, false, OnEvolveButtonClick);
            }
        }

        //Figure out the amount required to evolve
        //If the hero is not owned, the amount required is the amount to unlock
        int amountRequired = def.rank == 0 || def.rarity == CharacterRarity.LEGENDARY ? ClientDataModel.rarityRequirements[def.rarity] : ClientDataModel.rarityRequirements[(CharacterRarity)((int)def.rarity + 1)];

        //Figure out the amount in storage for this hero
        Treasure currentHeroTreasures;
        int amountInStorage = 0;
        if (Singleton<UserProfileManager>.instance.userProfile.treasures.TryGetValue(def.characterDM.character_treasureId, out currentHeroTreasures))
        {
            amountInStorage = currentHeroTreasures.amount;
        }

        evolveButtonLogic.interactable = isEvolveReady;

        foreach (Text txt in currentEvolveTexts)
        {
            txt.text = amountInStorage.ToString() + "/" + amountRequired.ToString();
            // Legendary heroes show the localized "max" string instead of the count.
            txt.text = def.rarity == CharacterRarity.LEGENDARY ? Singleton<AppLocalization>.instance.Get("max") : txt.text;
        }

        // Example: 6 stored of 20 required gives a fill of 0.3; the fill is capped at 1.
        currentEvolveFilling.fillAmount = Mathf.Min((float)amountInStorage / (float)amountRequired, 1f);

        //Cache to display when needed
        cachedHeroIconPath = def.characterDM.character_treasureId;
        imageIsSet = false;

        // When the object is inactive, OnEnable starts this load later.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadHeroDnaAsset(cachedHeroIconPath));
        }
    }

    /// <summary>
    /// Hides the icon and adds a new Texture2DProxy component, then waits for the asset. If
    /// cachedHeroIconPath changed during the wait, the new proxy is discarded so a stale icon
    /// cannot overwrite a newer one. Otherwise the old proxy and sprite are destroyed and a sprite
    /// covering the whole texture, pivot at zero, is shown. An unknown treasure id leaves the icon
    /// hidden and imageIsSet false.
    /// </summary>
    IEnumerator LoadHeroDnaAsset(string treasureId)
    {
        heroIcon.gameObject.SetActive(false);
        {
            TreasureDM treasureDm = null;
            if (ClientDataModel.current.heroTreasuresDM.TryGetValue(treasureId, out treasureDm))
            {
                Texture2DProxy tp = gameObject.AddComponent<Texture2DProxy>();
                yield return StartCoroutine(tp.ChangeAssetCoroutine(treasureDm.assetPath, treasureDm.bundleId));
                if (treasureId != cachedHeroIconPath)
                {
                    Destroy(tp);
                    yield break;
                }
                if (iconProxy != null)
                {
                    Destroy(iconProxy);
                }
                if (iconSprite != null)
                {
                    Destroy(iconSprite);
                }
                iconProxy = tp;
                heroIcon.gameObject.SetActive(true);
                iconSprite = Sprite.Create(tp.texture, new Rect(0f, 0f, (float)tp.texture.width, (float)tp.texture.height), Vector2.zero);
                heroIcon.sprite = iconSprite;
                imageIsSet = true;
            }
        }
    }

    /// <summary>
    /// Ignored while CollectionHeroCardLogic.heroUpgradeEventRunning is set. Setting that flag and
    /// disabling the button before the request blocks repeat clicks. The response callback starts
    /// the post-evolve event and analytics without inspecting the response.
    /// </summary>
    public void OnEvolveButtonClick()
    {
        if (!DisposableSingleton<CollectionHeroCardLogic>.instance.heroUpgradeEventRunning)
        {
            if (isEvolveReady)
            {
                DisposableSingleton<CollectionHeroCardLogic>.instance.heroUpgradeEventRunning = true;

                evolveButtonLogic.interactable = false;

                Singleton<AudioFactory>.instance.PlaySfx("SND4210");

                Singleton<SessionManager>.instance.CardEvolveRequest(delegate(DefaultResponse response)
                {
                    StartCoroutine(PostEvolveEvent());

                    AnalyticsEvolveCard();

                }, cachedHeroDef.id);
            }
            else
            {
                // When the hero is not ready, the popup receives the first progress text, such as
                // "3/10".
                Singleton<AudioFactory>.instance.PlaySfx("SND2506");

                HowToGetPopupController.AnalyticContainer aCon = new HowToGetPopupController.AnalyticContainer()
                {
                    treasureType = HowToGetPopupController.AnalyticTreasureType.HERO,
                    characterDM = cachedHeroDef.characterDM
                };

                var model = PopupModelBuilder.HowToGetModel(
                    cachedHeroDef.characterDM.character_treasureId,
                    LootType.TREASURE, currentEvolveTexts[0].text, aCon
                );

                PopupManager.ShowPopup(model);
            }
        }
    }

    /// <summary>
    /// Starts the card logic's post-evolve coroutine on this component and returns after one frame.
    /// </summary>
    private IEnumerator PostEvolveEvent()
    {
        StartCoroutine(DisposableSingleton<CollectionHeroCardLogic>.instance.PostEvolveHireEvent());

        yield return null;
    }

    /// <summary>
    /// Rank 0 reports an unlock; any other rank reports an evolution to the rarity enum value one
    /// above. Both reports put the current rarity's requirement in qtyHeroTreasuresSpent.
    /// </summary>
    private void AnalyticsEvolveCard()
    {
        if (cachedHeroDef.rank == 0)
        {
            ReportingUtils.UnlockHeroCollection unlockHeroCollection = new ReportingUtils.UnlockHeroCollection();
            unlockHeroCollection.heroInfo = new ReportingUtils.HeroCollectionInfo();
            unlockHeroCollection.heroInfo.heroId = cachedHeroDef.characterDM.characterId;
            unlockHeroCollection.heroInfo.heroName = cachedHeroDef.characterDM.characterName;
            unlockHeroCollection.heroInfo.heroType = cachedHeroDef.characterDM.characterType.ToString();
            unlockHeroCollection.heroInfo.heroRarity = cachedHeroDef.rarity.ToString();
            unlockHeroCollection.heroInfo.heroClass = cachedHeroDef.characterDM.characterClass.ToString();
            unlockHeroCollection.heroInfo.heroAttackType = cachedHeroDef.characterDM.characterAttackType.ToString();
            unlockHeroCollection.heroInfo.heroHp = cachedHeroDef.hp;
            unlockHeroCollection.heroInfo.heroAttack = cachedHeroDef.atk;
            unlockHeroCollection.heroInfo.heroAttackSpeed = cachedHeroDef.atkSpeed;
            unlockHeroCollection.heroInfo.heroMoveSpeed = cachedHeroDef.moveSpeed;
            unlockHeroCollection.heroInfo.heroLevel = cachedHeroDef.level;
            unlockHeroCollection.heroInfo.heroRank = cachedHeroDef.rank;
            unlockHeroCollection.placeWasObtained = EarnedLootPopUpDataModel.EarnedComingFrom.COLLECTION.ToString();
            unlockHeroCollection.qtyHeroTreasuresSpent = ClientDataModel.rarityRequirements[cachedHeroDef.rarity];
            Reporting.UnlockHero(unlockHeroCollection);
        }
        else
        {
            ReportingUtils.EvolveHero evolveHero = new ReportingUtils.EvolveHero();
            evolveHero.heroInfo = new ReportingUtils.HeroCollectionInfo();
            evolveHero.heroInfo.heroId = cachedHeroDef.characterDM.characterId;
            evolveHero.heroInfo.heroName = cachedHeroDef.characterDM.characterName;
            evolveHero.heroInfo.heroType = cachedHeroDef.characterDM.characterType.ToString();
            evolveHero.heroInfo.heroRarity = cachedHeroDef.rarity.ToString();
            evolveHero.heroInfo.heroClass = cachedHeroDef.characterDM.characterClass.ToString();
            evolveHero.heroInfo.heroAttackType = cachedHeroDef.characterDM.characterAttackType.ToString();
            evolveHero.heroInfo.heroHp = cachedHeroDef.hp;
            evolveHero.heroInfo.heroAttack = cachedHeroDef.atk;
            evolveHero.heroInfo.heroAttackSpeed = cachedHeroDef.atkSpeed;
            evolveHero.heroInfo.heroMoveSpeed = cachedHeroDef.moveSpeed;
            evolveHero.heroInfo.heroLevel = cachedHeroDef.level;
            evolveHero.heroInfo.heroRank = cachedHeroDef.rank;
            evolveHero.toRarity = ((CharacterRarity)((int)cachedHeroDef.rarity + 1)).ToString();
            evolveHero.isMaxEvol = ((int)cachedHeroDef.rarity + 1) == 4 ? true : false;
            evolveHero.qtyHeroTreasuresSpent = ClientDataModel.rarityRequirements[cachedHeroDef.rarity];
            Reporting.EvolveHero(evolveHero);
        }
    }
}
