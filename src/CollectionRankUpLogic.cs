using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rank panel of the hero card: the hero's rank and its level out of the level cap. Once an
/// owned hero reaches the cap, the rank-up button asks the server to raise its rank; the card then
/// refreshes from the updated profile. A hero below the cap is refused with a message.
/// </summary>
public class CollectionRankUpLogic : MonoBehaviour
{
    public Text rankText;
    public Text levelCapText;
    public GameObject rankUpGroup;
    public Button rankUpButton;

    private CharacterDefinition cachedHeroDef;
    private bool requestRunning = false;

    public void Init()
    {
        cachedHeroDef = null;
        requestRunning = false;
        rankUpGroup.SetActive(false);
    }

    /// <summary>
    /// A new hero is shown: its rank data replaces the last one.
    /// </summary>
    public void Set(CharacterDefinition def)
    {
        requestRunning = false;
        UpdateRankUpDef(def);
    }

    /// <summary>
    /// The shown hero's definition changed (level up, evolve, rank up).
    /// </summary>
    public void UpdateRankUpDef(CharacterDefinition def)
    {
        cachedHeroDef = def;
        if (def == null)
        {
            rankUpGroup.SetActive(false);
            return;
        }

        bool owned = def.rank > 0;
        rankText.text = def.rank.ToString();
        levelCapText.text = owned ? def.level + "/" + def.GetMaxLevelCap() : string.Empty;

        bool canRankUp = CanRankUp(def);
        rankUpGroup.SetActive(canRankUp);
        rankUpButton.interactable = canRankUp && !requestRunning;
    }

    public void OnRankUpButtonClick()
    {
        if (cachedHeroDef == null || requestRunning || DisposableSingleton<CollectionHeroCardLogic>.instance.heroUpgradeEventRunning)
        {
            return;
        }

        if (!CanRankUp(cachedHeroDef))
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2506");
            string message = string.Format(Singleton<AppLocalization>.instance.Get("collection_rankup_locked_desc"), cachedHeroDef.GetMaxLevelCap());
            Log.Debug("CollectionRankUpLogic: " + cachedHeroDef.id + " refused: " + message);
            PopupManager.ShowPopup(PopupModelBuilder.Ok(Singleton<AppLocalization>.instance.Get("collection_rankup_locked_title"), message, PopupSceneRegistry.InfoTestPopup));
            return;
        }

        requestRunning = true;
        rankUpButton.interactable = false;
        DisposableSingleton<CollectionHeroCardLogic>.instance.heroUpgradeEventRunning = true;
        Singleton<AudioFactory>.instance.PlaySfx("SND4214");

        CharacterDefinition oldDef = cachedHeroDef;
        Singleton<SessionManager>.instance.CardRankUpRequest(delegate (DefaultResponse response)
        {
            requestRunning = false;
            DisposableSingleton<CollectionHeroCardLogic>.instance.heroUpgradeEventRunning = false;

            CharacterDefinition newDef;
            if (Singleton<UserProfileManager>.instance.userProfile.ownedCharacters.TryGetValue(oldDef.id, out newDef))
            {
                AnalyticsRankUp(oldDef, newDef);
            }

            // Goes through SetHeroCard, which calls UpdateRankUpDef with the new definition.
            DisposableSingleton<CollectionHeroCardLogic>.instance.UpdateStats();
        }, oldDef.id);
    }

    /// <summary>
    /// An owned hero at its level cap, while the cap is below the last level of the experience
    /// curves.
    /// </summary>
    private static bool CanRankUp(CharacterDefinition def)
    {
        return def.rank > 0 && def.level >= def.GetMaxLevelCap() && !IsLastLevel(def.GetMaxLevelCap());
    }

    /// <summary>
    /// A cap at the last level of the experience curves can't be raised by another rank.
    /// </summary>
    private static bool IsLastLevel(int level)
    {
        return level >= ClientDataModel.current.levelsDM.Count;
    }

    private void AnalyticsRankUp(CharacterDefinition oldDef, CharacterDefinition newDef)
    {
        var rankUp = new ReportingUtils.HeroRankUp();
        rankUp.heroInfo = new ReportingUtils.HeroCollectionInfo();
        rankUp.heroInfo.heroId = oldDef.characterDM.characterId;
        rankUp.heroInfo.heroName = oldDef.characterDM.characterName;
        rankUp.heroInfo.heroType = oldDef.characterDM.characterType.ToString();
        rankUp.heroInfo.heroRarity = oldDef.rarity.ToString();
        rankUp.heroInfo.heroClass = oldDef.characterDM.characterClass.ToString();
        rankUp.heroInfo.heroAttackType = oldDef.characterDM.characterAttackType.ToString();
        rankUp.heroInfo.heroHp = oldDef.hp;
        rankUp.heroInfo.heroAttack = oldDef.atk;
        rankUp.heroInfo.heroAttackSpeed = oldDef.atkSpeed;
        rankUp.heroInfo.heroMoveSpeed = oldDef.moveSpeed;
        rankUp.heroInfo.heroLevel = oldDef.level;
        rankUp.heroInfo.heroRank = oldDef.rank;
        rankUp.toRank = newDef.rank;
        rankUp.isMaxRank = IsLastLevel(newDef.GetMaxLevelCap());
        // The data model lists no treasures spent on a hero rank-up.
        rankUp.rankUpReqs = new RankUpReqDetailDM[0];
        rankUp.rankUpTreasures = new TreasureDM[0];
        Reporting.RankUpHero(rankUp);
    }
}
