/*
 * Drives one hero's post-battle experience slot. Configure (or ConfigureEmpty) fills the name,
 * level label and both experience bars from the hero's cached pre-battle level and experience.
 * StartAnimation later runs a coroutine that fills the new bar up to the hero's current level and
 * experience, then sets animationCompleted, which the parent HeroesStatsUIController polls. The
 * coroutine checks flags in that parent so only one slot at a time starts the fill and level-up
 * sounds. SkipAnimation only raises a flag that the coroutine checks each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroRankSlotController : MonoBehaviour
{
    public Image heroIcon;
    public Image oldXpBar;
    public Image newXpBar;
    public Text heroName;
    public Text levelLabel;
    public Text percentageGainedLabel;
    public GameObject percentageGainedIndicatorObject;

    private CharacterDefinition characterDefinition;
    private int maxLevelCap;
    private int oldLevel;
    private int newLevel;
    private int oldXps;
    private int newXps;
    private int displayIndex;
    /// <summary>
    /// Set by SkipAnimation and checked each frame by every wait loop in UpdateXpAnimation, which
    /// then jumps to the final state.
    /// </summary>
    private bool skiped = false;

    private bool _animationCompleted = false;
    public bool animationCompleted{ get{ return _animationCompleted;} }
    
    private HeroesStatsUIController parentController;

    /// <summary>
    /// Seconds per full bar: a fill from 0 to 1 takes 0.5 s, and a fill from 0.2 to 1 takes 0.4 s.
    /// </summary>
    private float scaleTimeShowFactor = 0.5f;

    public void Start()
    {
    }

    public void StartAnimation()
    {
        StartCoroutine(UpdateXpAnimation());
    }

    public void SkipAnimation()
    {
        skiped = true;
    }

    public void Configure(CharacterDefinition charDef, int heroOldXp, int heroOldLevel, int displayIndex, HeroesStatsUIController parentController)
    {
        this.displayIndex = displayIndex;
        this.parentController = parentController;
        
        // Enables the icon and both bars, which ConfigureEmpty leaves untouched.
        SetActive(true);
        
        characterDefinition = charDef;
        CofigureValues(heroOldXp, heroOldLevel);
    }

    public void ConfigureEmpty(int displayIndex, HeroesStatsUIController parentController)
    {
        this.displayIndex = displayIndex;
        this.parentController = parentController;
        levelLabel.text = AppLocalization.instance.Get("empty_hero_slot");
    }
    
    public void CofigureValues(int heroOldXp, int heroOldLevel)
    {
        oldLevel = heroOldLevel;
        oldXps = heroOldXp;
        
        ConfigureBaseData();
        ConfigureXpBar();
    }

    public void ConfigureIcon(Sprite spt, Material mat)
    {
        // A null sprite leaves the icon's current sprite, material and enabled state unchanged.
        if(spt != null)
        {
            heroIcon.sprite = spt;
            heroIcon.material = mat;
            heroIcon.enabled = true;
        }
    }
    
    private void SetActive(bool active)
    {
        heroIcon.enabled = active;
        oldXpBar.enabled = active;
        newXpBar.enabled = active;
    }
    
    private void ConfigureBaseData()
    {
        if (heroName != null)
        {
            heroName.text = characterDefinition.characterDM.characterName;
        }

        maxLevelCap = characterDefinition.GetMaxLevelCap();
        
        levelLabel.text = oldLevel + "/" + maxLevelCap;
    }

    private void ConfigureXpBar()
    {
        // Levels are one-based while the curve lookup takes a zero-based index, so level 1 reads
        // index 0.
        int levelIndex = oldLevel - 1;
        float imageValue = HeroExpCurvesManager.instance.ExpRangePercentage(characterDefinition.characterDM.characterExpCurve, oldXps, levelIndex);
        // Both bars start at the same fill, and only newXpBar moves during the animation, so
        // oldXpBar marks the pre-battle progress.
        oldXpBar.fillAmount = imageValue;
        newXpBar.fillAmount = imageValue;
        
        Log.Debug(characterDefinition.characterId + " OLD XP: "+ oldXps + " NEW XP: " + characterDefinition.exp + " GAINED: " + (characterDefinition.exp - oldXps));
    }
    
    IEnumerator UpdateXpAnimation()
    {
        float waitTime = 1.0f;
        float currentTime = 0;
        while (currentTime < waitTime)
        {
            if (skiped) break;
            currentTime += Time.deltaTime;
            yield return null;
        }

        int newlevelIndex = characterDefinition.level - 1;
        // For example, old level 3 and current level 5 give 2, so the loop below runs three passes
        // labelled 3, 4 and 5. Equal levels give one pass, and a lower current level gives a
        // negative count and no pass.
        int diffLevels = characterDefinition.level - oldLevel;
        float expPercentage = HeroExpCurvesManager.instance.ExpRangePercentage(characterDefinition.characterDM.characterExpCurve, characterDefinition.exp, newlevelIndex);
        bool firstStep = true;
        bool fillSfxStarted = false;

        while (diffLevels >= 0)
        {
            levelLabel.text = (characterDefinition.level - diffLevels) + "/" + maxLevelCap;
            currentTime = 0;
            // Only the first pass starts from the bar's existing fill; later passes start empty
            // because the previous level was completed.
            float oldFillAmount = (firstStep) ? newXpBar.fillAmount : 0;
            // Intermediate passes fill to full, and the last pass stops at the progress within the
            // current level.
            float newFillAmountBar = (diffLevels == 0) ? expPercentage : 1;
            // If the target is below the start, this is zero or negative, so the inner loop does
            // not run and the bar stays unchanged.
            float scaleTimeShow = scaleTimeShowFactor * (newFillAmountBar - oldFillAmount);
            while (currentTime < scaleTimeShow)
            {
                if (skiped) break;
                currentTime += Time.deltaTime;
                newXpBar.fillAmount = Mathf.Lerp(oldFillAmount, newFillAmountBar, (currentTime / scaleTimeShow));
                // The fill sound starts at most once per slot, and only when no other slot's flag
                // is set in the parent.
                if (!fillSfxStarted && parentController != null && !parentController.IsOtherHeroPlayingXPFillingSFX(displayIndex))
                {
                    fillSfxStarted = true;
                    AudioFactory.instance.PlaySfx("SND1118");
                    parentController.SetHeroPlayingXPFillingSFX(displayIndex, true);
                }
                
                yield return null;
            }
            // After the first completed level both bars are cleared, so oldXpBar no longer shows
            // progress for the new level; the level-up sound plays at most once per slot.
            if (firstStep && diffLevels > 0)
            {
                oldXpBar.fillAmount = 0;
                newXpBar.fillAmount = 0;
                if (parentController != null && !parentController.IsOtherHeroPlayingXPLevelUpSFX(displayIndex))
                {
                    AudioFactory.instance.PlaySfx("SND1119");
                    parentController.SetHeroPlayingXPLevelUpSFX(displayIndex, true);
                }
            }

            diffLevels--;
            firstStep = false;
        }

        // Clears this slot's flags so other slots may start their sounds.
        if (parentController != null)
        {
            parentController.SetHeroPlayingXPFillingSFX(displayIndex, false);
            parentController.SetHeroPlayingXPLevelUpSFX(displayIndex, false);
        }

        // A skip breaks the fill loops midway, so the bar is snapped to its final value and held
        // for half a second.
        if (skiped)
        {
            newXpBar.fillAmount = expPercentage;
            yield return new WaitForSeconds(0.5f);
        }
        
        _animationCompleted = true;
        yield return null;
    }
}
