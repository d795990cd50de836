/*
 * Stages the hire or evolve effect around the hero asset. It moves the asset to a centered spot,
 * runs the recruit or evolve VFX with the hero name and rarity, refreshes CollectionHeroCardLogic
 * partway through, then puts the asset back. The original position and scale are held in fields
 * between saving and restoring, so one call should finish before another starts.
 */
using System.Collections;
using UnityEngine;

public class CollectionHeroHireEvolveAnimationController : MonoBehaviour
{
    [SerializeField] private GameObject evolveBgVFXGO;
    [SerializeField] private AnimationClip evolveBgVFXAnimClip;
    [SerializeField] private Transform evolveCenteredTransform;
    [SerializeField] private RecruitVfxController evolveVFXController;
    [SerializeField] private RecruitVfxController recruitVFXController;

    private Vector3 oldPosition;
    private Vector3 oldScale;

    #region Public Methods

    public IEnumerator HireEvolveAnimation(bool hiringProcess, int rarity, string heroName, Transform heroAssetTransform)
    {
        SaveOldPositionAndScale(heroAssetTransform);

        AudioFactory.instance.PlaySfx(hiringProcess ? "SND4301" : "SND4321");

        RecruitVfxController vfxController = hiringProcess ? recruitVFXController : evolveVFXController;
        int currentRarity = rarity;
        // The total length follows the background clip: a 1.6 s intro, a middle of clip minus 1.6
        // minus 0.2, and a 0.2 s end. For example, a 3 s clip leaves a 1.2 s middle.
        float evolveAnimDuration = evolveBgVFXAnimClip.length;
        float evolveIntroAnimDuration = 1.6f;
        float evolveEndAnimDuration = 0.2f;

        vfxController.SetCharacterName(heroName);
        evolveBgVFXGO.SetActive(true);
        vfxController.ShowCharacterName(true);
        vfxController.ShowStarsContainer(true);
        vfxController.ActivateGameObject(true);

        AudioFactory.instance.PlaySfx("SND4322");
        vfxController.RunRecruitAnimation(currentRarity);

        AudioFactory.instance.PlaySfx("SND4323");
        SetNewPositionAndScale(heroAssetTransform);
        yield return new WaitForSeconds(evolveIntroAnimDuration);

        // At the end of the intro the card switches to the new stats, evolve button and skin, and
        // starts a looping celebration while the effect covers the asset.
        UpdateHeroStatsAndData();
        yield return new WaitForSeconds(evolveAnimDuration - evolveIntroAnimDuration - evolveEndAnimDuration);

        vfxController.ActivateGameObject(false);
        // The asset moves back to its saved place while hidden and reappears only after the end
        // wait, so the jump back isn't seen.
        heroAssetTransform.gameObject.SetActive(false);
        SetOldPositionAndScale(heroAssetTransform);
        yield return new WaitForSeconds(evolveEndAnimDuration);

        heroAssetTransform.gameObject.SetActive(true);
        evolveBgVFXGO.SetActive(false);
    }

    #endregion

    void SaveOldPositionAndScale(Transform heroAssetTransform)
    {
        // Saves world position but local scale, matching how SetNewPositionAndScale copies them
        // from the centered transform.
        oldPosition = heroAssetTransform.position;
        oldScale = heroAssetTransform.localScale;
    }

    void SetNewPositionAndScale(Transform heroAssetTransform)
    {
        heroAssetTransform.position = evolveCenteredTransform.position;
        heroAssetTransform.localScale = evolveCenteredTransform.localScale;
    }

    void SetOldPositionAndScale(Transform heroAssetTransform)
    {
        heroAssetTransform.localScale = oldScale;
        heroAssetTransform.position = oldPosition;
    }

    void UpdateHeroStatsAndData()
    {
        CollectionHeroCardLogic.instance.UpdateStats();
        CollectionHeroCardLogic.instance.UpdateHeroEvolveData();
        StartCoroutine(CollectionHeroCardLogic.instance.TriggerEternalHeroCelebration());
    }

}
