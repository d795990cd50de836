using System.Collections;
using UnityEngine;

/// <summary>
/// The content of the earned loot popup: either one earned loot (ConfigureLoots, then
/// ShowEarnedLootsCR reveals it) or the player's level-up (ConfigureLevelUp). The popup may be
/// closed once IsCanSkipFinished is true; closing calls skipAnimation and waits for
/// IsDisplayFinished.
/// </summary>
public class LootEarnedResultController : MonoBehaviour
{
    public TreasureObjectResultController treasureResult;
    public LevelUpResultController levelUpResult;

    /// <summary>
    /// Seconds before the loot may be skipped, and seconds the reveal lasts when not skipped.
    /// </summary>
    public float minimumShowTime = 0.5f;
    public float revealDuration = 1.5f;

    private bool canSkipFinished = false;
    private bool displayFinished = false;
    private bool skipped = false;
    private bool showingLevelUp = false;
    private LootItemData lootData;

    public bool IsCanSkipFinished
    {
        get { return canSkipFinished; }
    }

    public bool IsDisplayFinished
    {
        get { return displayFinished; }
    }

    public void ConfigureLoots(LootItemData lootItemData)
    {
        lootData = lootItemData;
        showingLevelUp = false;
        canSkipFinished = false;
        displayFinished = false;
        skipped = false;

        levelUpResult.gameObject.SetActive(false);
        treasureResult.gameObject.SetActive(true);
        if (lootData == null || lootData.lootDm == null)
        {
            Log.Error("LootEarnedResultController.ConfigureLoots: no loot to show");
            return;
        }
        treasureResult.DisplayElement(lootData);
    }

    /// <summary>
    /// The level-up display ends when its animation ends or is skipped.
    /// </summary>
    public void ConfigureLevelUp()
    {
        showingLevelUp = true;
        canSkipFinished = true;
        displayFinished = false;
        skipped = false;

        treasureResult.gameObject.SetActive(false);
        levelUpResult.gameObject.SetActive(true);
        levelUpResult.Init(() => { displayFinished = true; });
    }

    public IEnumerator ShowEarnedLootsCR()
    {
        if (lootData == null || lootData.lootDm == null)
        {
            canSkipFinished = true;
            displayFinished = true;
            yield break;
        }

        float elapsed = 0f;
        while (elapsed < minimumShowTime)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        canSkipFinished = true;

        while (elapsed < revealDuration && !skipped)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        displayFinished = true;
    }

    public void skipAnimation()
    {
        skipped = true;
        if (showingLevelUp)
        {
            if (!displayFinished)
            {
                levelUpResult.SkipAnimation();
            }
        }
        else if (canSkipFinished)
        {
            displayFinished = true;
        }
    }
}
