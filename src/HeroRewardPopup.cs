/*
 * Shows the popup for a hero obtained as loot, with a recruit animation for a new hero won in
 * battle. Awake resolves the hero from the loot id, checks whether the player already had it and
 * sets up either the daily-login streak or the battle animation; Start then runs
 * ShowTreasurePopup, which sends unlock analytics, plays the optional animation and configures the
 * result panel. After the animation the popup closes by itself; in the other cases a skip button
 * appears after messageShownDelay. Close stops the popup's sounds and dismisses only once the
 * panel display and entry animation are both finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroRewardPopup : PopupController {
    [SerializeField]
    private Image popupBgWhiteImage;
    [SerializeField]
    private GameObject popupShinyVfx;

    public WholeHeroResultController wholeheroResultController;
    public GameObject dailyBonusContainer;
    public Text daysInARowText;
    public GameObject skipButton;

    private CharacterDM heroDM;
	private CharacterDefinition cachedHeroDef;

    private bool userNewHeroAnimation = false;
    [SerializeField] private GameObject newWholeHeroAnimationBgGO;
    [SerializeField] private RecruitVfxController recruitVfxController;

    private EarnedLootPopUpDataModel heroLootModel;
    private LootItemData currentlootDM;
    private bool userAlreadyOwnsHero;

    /// <summary>
    /// Seconds before the skip button appears when there is no new-hero animation.
    /// </summary>
    public float messageShownDelay = 2f;
    /// <summary>
    /// Fixed timings for the background intro, the recruit intro, the hero display before hiding,
    /// and the vanish before closing.
    /// </summary>
    private float getWholeHeroBgIntroDuration = 1.5f;
    private float getWholeHeroIntroDuration = 1.6f;
    private float getWholeHeroShowHeroAnimDuration = 2.7f;
    private float getWholeHeroVanishAnimDuration = 0.45f;
    /// <summary>
    /// Results of each PlaySfx call, kept so StopAllSfx can stop the sounds that started.
    /// </summary>
    private List<AsyncResult<ulong>> sfxIndexList = new List<AsyncResult<ulong>>();

    public void Awake() {
        //This will make sure that all req. components are assigned.
        Init(true);
        // Assumes the popup model is an EarnedLootPopUpDataModel; Init(true) is called before the
        // model is read.
        heroLootModel = popUpModel as EarnedLootPopUpDataModel;
        currentlootDM = heroLootModel.lootData;

        entryAnimationDone = false;

        skipButton.SetActive(false);
        dailyBonusContainer.SetActive(false);

        // A missing hero stops setup here, and ShowTreasurePopup then exits on the null heroDM.
        heroDM = GetHeroDM(currentlootDM.lootDm.lootId);
        if (heroDM == null)
        {
            Log.Error("HeroDM is null");
            return;
        }

        userAlreadyOwnsHero = Singleton<UserProfileManager>.instance.userProfile.UserAlreadyHadThisHero(heroDM.characterId);

        //CHECK IF LOGIN
        if (heroLootModel.comingFrom == EarnedLootPopUpDataModel.EarnedComingFrom.DAILY_LOGIN)
        {
            // A daily-login popup without streak data keeps the container hidden and stops setup,
            // leaving the new-hero animation off.
            if(heroLootModel.dailyInfo == null)
            {
                Log.Error(" HeroRewardPopup.Awake: is coming from daily_login but dailyInfo object is null "); 
                return;
            }
            dailyBonusContainer.SetActive(true);
            daysInARowText.text = heroLootModel.dailyInfo.streakAmount.ToString();
        }

        //IF BATTLE
        else if (heroLootModel.comingFrom == EarnedLootPopUpDataModel.EarnedComingFrom.BATTLE && !userAlreadyOwnsHero)
        {
            // A battle reward for a hero the player did not already have replaces the shiny
            // background with the full recruit animation.
            popupShinyVfx.SetActive(false);
            popupBgWhiteImage.enabled = false;
            userNewHeroAnimation = true;
        }
    }

    public void Start()
    {
        StartCoroutine(ShowTreasurePopup());
    }

    public IEnumerator ShowTreasurePopup() {
        if (heroDM == null) {
            yield break;
        }

        if (!userAlreadyOwnsHero)
        {
            SendWholeHeroAnalytics();
        }

        if (userNewHeroAnimation) {
            yield return StartCoroutine(ShowNewGetHeroAnimation());
        }

        ConfigureCompleteHeroPanel(userNewHeroAnimation);
	}

    /// <summary>
    /// Runs about 3.2 seconds: after 0.1 s the background and first sound, 1.5 s later the recruit
    /// VFX and second sound, and 1.6 s after that the name and stars.
    /// </summary>
    private IEnumerator ShowNewGetHeroAnimation() {
        yield return new WaitForSeconds(0.1f);

        newWholeHeroAnimationBgGO.SetActive(true);
        sfxIndexList.Add(AudioFactory.instance.PlaySfx("SND4301"));

        yield return new WaitForSeconds(getWholeHeroBgIntroDuration);
        recruitVfxController.ActivateGameObject(true);
        sfxIndexList.Add(AudioFactory.instance.PlaySfx("SND4302"));

        // The rarity enum value is shifted by one, so a value of 0 is passed as 1.
        int heroRarity = (int)heroDM.characterRarity + 1;
        recruitVfxController.RunRecruitAnimation(heroRarity);
        recruitVfxController.SetCharacterName(heroDM.characterName);

        yield return new WaitForSeconds(getWholeHeroIntroDuration);
        recruitVfxController.ShowCharacterName(true);
        recruitVfxController.ShowStarsContainer(true);

        yield return null;
    }

    private void ConfigureCompleteHeroPanel(bool newHeroAnimation) {
        wholeheroResultController.ConfigureHero(heroDM, newHeroAnimation);

        if (newHeroAnimation) {
            StartCoroutine(WaitForAutoClose());
        } else {
            StartCoroutine(ReadyForSkip());
        }
    }

    /// <summary>
    /// After 2.7 s the hero is hidden and the VFX switched off; 0.45 s later entryAnimationDone is
    /// set, so CloseRoutine's check on it passes.
    /// </summary>
    private IEnumerator WaitForAutoClose() {
        yield return new WaitForSeconds(getWholeHeroShowHeroAnimDuration);

        wholeheroResultController.HideHero();
        recruitVfxController.ActivateGameObject(false);

        yield return new WaitForSeconds(getWholeHeroVanishAnimDuration);

        entryAnimationDone = true;
        Close();
    }

    /// <summary>
    /// Adds Time.deltaTime each frame; with messageShownDelay at 2 and 60 fps the loop ends after
    /// about 120 frames, then the skip button shows and entryAnimationDone is set.
    /// </summary>
    private IEnumerator ReadyForSkip() {
        float currentTime = 0f;
        while (currentTime < messageShownDelay) {
            currentTime += Time.deltaTime;
            yield return null;
        }
            
        skipButton.SetActive(true);
        entryAnimationDone = true;
    }

	/// <summary>
	/// Maps the loot id to a hero id through lootHeroesDM, then to that hero's CharacterDM; if
	/// either lookup fails it logs a warning and returns null.
	/// </summary>
	CharacterDM GetHeroDM(string lootId) {
		LootHeroesDM lootHeroesDM;
		CharacterDM characterDM;
		if (ClientDataModel.current.lootHeroesDM.TryGetValue(lootId, out lootHeroesDM)
			&& ClientDataModel.current.heroesDM.TryGetValue(lootHeroesDM.characterId, out characterDM)) 
		{
			return characterDM;
		}
		Log.Warning("Hero LootId {0} not found !", lootId);
		return null;	
    }

    private void SendWholeHeroAnalytics()
    {
        if (heroDM != null)
        {
            CharacterDefinition heroDef = Singleton<UserProfileManager>.instance.userProfile.GetOwnedHeroById(heroDM.characterId);
            if (heroDef != null)
            {
                //Analytics: Send unlock hero event
                ReportingUtils.UnlockHeroCollection unlockHero = new ReportingUtils.UnlockHeroCollection();
                unlockHero.heroInfo = new ReportingUtils.HeroCollectionInfo();
                unlockHero.heroInfo.heroId = heroDef.characterDM.characterId;
                unlockHero.heroInfo.heroName = heroDef.characterDM.characterName;
                unlockHero.heroInfo.heroType = heroDef.characterDM.characterType.ToString();
                unlockHero.heroInfo.heroRarity = heroDef.rarity.ToString();
                unlockHero.heroInfo.heroClass = heroDef.characterDM.characterClass.ToString();
                unlockHero.heroInfo.heroAttackType = heroDef.characterDM.characterAttackType.ToString();
                unlockHero.heroInfo.heroHp = heroDef.hp;
                unlockHero.heroInfo.heroAttack = heroDef.atk;
                unlockHero.heroInfo.heroAttackSpeed = heroDef.atkSpeed;
                unlockHero.heroInfo.heroMoveSpeed = heroDef.moveSpeed;
                unlockHero.heroInfo.heroLevel = heroDef.level;
                unlockHero.heroInfo.heroRank = heroDef.rank;
                unlockHero.placeWasObtained = heroLootModel.comingFrom.ToString();
                // Indexed by rarity, so rarityRequirements must hold an entry for the hero's
                // rarity.
                unlockHero.qtyHeroTreasuresSpent = ClientDataModel.rarityRequirements[heroDef.rarity];
                Reporting.UnlockHero(unlockHero);
            }
        }
    }

    private Coroutine closeCR;
    public void Close()
    {
        Close(false);
    }

    /// <summary>
    /// Each call restarts CloseRoutine and stops the sounds, even when CloseRoutine then declines
    /// to close.
    /// </summary>
    public override void Close(bool fromBackButton = false)
    {
        if (closeCR != null) 
            StopCoroutine(closeCR);
        
        closeCR = StartCoroutine(CloseRoutine());
        StopAllSfx();
    }

    void StopAllSfx() {
        if (sfxIndexList != null) {
            foreach (AsyncResult<ulong> item in sfxIndexList) {
                // Only finished results without error hold a valid sound index.
                if (item != null && ! item.error && item.isDone) {
                    AudioManager.instance.StopSfxBySoundIndex(item.value);
                }
            }
        }
    }

    private IEnumerator CloseRoutine()
    {
		// A Close before the result panel has finished and the entry animation is done dismisses
		// nothing; a later Close call is needed.
		if (!wholeheroResultController.IsDisplayFinished || !entryAnimationDone) {
			yield break;
		}

        // The dismiss action runs before the popup is removed.
        if (popUpModel != null && heroLootModel.onDismissAction != null) {
            heroLootModel.onDismissAction();
        }

        PopupManager.ClosePopup(popUpModel);
        yield break;
    }
}
