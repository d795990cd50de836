/*
 * Fills the post-battle hero slots from the player's deck and runs their experience animations
 * together. ConfigureIcons must run first: it configures a slot for each owned deck hero and
 * records it in the active list. ShowHeroRankUps then starts that list and drains it as each slot
 * reports completion. The two dictionaries, keyed by deck index, let slots ask whether another
 * slot is already playing the fill or level-up sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZallaNex;

public class HeroesStatsUIController : MonoBehaviour
{
    public HeroRankSlotController[] heroesSlotControllers;
    private List<HeroRankSlotController> hrActiveControllers = new List<HeroRankSlotController>();
    Dictionary<int, bool> isHeroPlayingXPFillingSFX = new Dictionary<int, bool>();
    Dictionary<int, bool> isHeroPlayingXPLevelUpSFX = new Dictionary<int, bool>();

    public void ConfigureIcons()
    {
        // Slots are packed: unowned deck heroes are skipped without using a slot, but each slot
        // keeps its deck index as display index. For example, owned deck entries 0 and 2 fill
        // slots 0 and 1 with indexes 0 and 2.
        int lastConfigured = 0;
        for(int i = 0; i < MinigameManager.instance.playerDeck.Length; i++)
        {
            CharacterDefinition charDef = null;
            if (!UserProfileManager.instance.userProfile.ownedCharacters.TryGetValue(MinigameManager.instance.playerDeck[i], out charDef)) continue;
            
            // Dictionary.Add throws on an existing key, so this method can run only once per
            // controller instance.
            isHeroPlayingXPFillingSFX.Add(i, false);
            isHeroPlayingXPLevelUpSFX.Add(i, false);
            
            heroesSlotControllers[lastConfigured].Configure(charDef, UserProfileManager.instance.cachedOldHeroXps[i], UserProfileManager.instance.cachedOldHerolevels[i], i, this);
            heroesSlotControllers[lastConfigured].ConfigureIcon(LevelManager.instance.deckButtonsList[i].characterIcon.sprite,
                LevelManager.instance.deckButtonsList[i].characterIcon.material);
            hrActiveControllers.Add(heroesSlotControllers[lastConfigured]);
            lastConfigured++;
        }
        // Only slots at or beyond the deck length are shown as empty; slots left over by skipped
        // heroes keep their prior state.
        for (int i = MinigameManager.instance.playerDeck.Length; i < heroesSlotControllers.Length; i++)
        {
            heroesSlotControllers[i].ConfigureEmpty(i, this);
        }
    }

    public bool IsOtherHeroPlayingXPFillingSFX(int index)
    {
        // Returns true when any deck index other than the caller's is flagged; the caller's own
        // entry is ignored.
        foreach(var item in isHeroPlayingXPFillingSFX)
        {
            if (item.Key == index) continue;
            if (item.Value == true) return true;
        }
        return false;
    }

    public void SetHeroPlayingXPFillingSFX(int index, bool itsPlaying)
    {
        // Indexes never registered by ConfigureIcons are ignored.
        if (isHeroPlayingXPFillingSFX.ContainsKey(index))
        {
            isHeroPlayingXPFillingSFX[index] = itsPlaying;
        }
    }

    public bool IsOtherHeroPlayingXPLevelUpSFX(int index)
    {
        foreach (var item in isHeroPlayingXPLevelUpSFX)
        {
            if (item.Key == index) continue;
            if (item.Value == true) return true;
        }
        return false;
    }

    public void SetHeroPlayingXPLevelUpSFX(int index, bool itsPlaying)
    {
        if (isHeroPlayingXPLevelUpSFX.ContainsKey(index))
        {
            isHeroPlayingXPLevelUpSFX[index] = itsPlaying;
        }
    }

    public void SkipAnimations()
    {
        Log.Debug("LootsNewResultsController : SkipAnimations:");
        // Skips the slots at positions below the profile deck length, whether or not they were
        // configured.
        for(int i = 0; i < UserProfileManager.instance.userProfile.deck.Length; i++)
        {
            heroesSlotControllers[i].SkipAnimation();
        }
    }

    public IEnumerator ShowHeroRankUps()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < hrActiveControllers.Count; i++)
        {
            hrActiveControllers[i].StartAnimation();
        }

        // Each frame removes at most one finished slot; the break is needed because removing from
        // the list invalidates the foreach enumerator. The routine ends once every started slot
        // has reported completion, leaving the list empty.
        while (hrActiveControllers.Count > 0)
        {
            foreach(HeroRankSlotController hSlotController in hrActiveControllers)
            {
                if (hSlotController.animationCompleted)
                {
                    hrActiveControllers.Remove(hSlotController);
                    break;
                }
            }
            yield return null;
        }
        yield return null;
    }
}
