using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The post-battle results panel (one for PvE, one for PvP): counts up the player experience,
/// coins, arena points and tokens earned, then opens one coffer per stage loot of the battle.
/// Loot is earned only when the battle was won; a lost battle shows the coffers closed.
/// </summary>
public class LootsNewResultsController : MonoBehaviour
{
    public Text tapToContinueText;

    public Text playerXpEarnedText;
    public Text coinsEarnedText;
    public Text pointsEarnedText;
    public Text arenaTokensText;
    public GameObject winStreakBonusObject;
    public Text winStreakBonusText;

    public TreasureObjectResultController[] lootSlots;

    /// <summary>
    /// Seconds that each counter takes to count up, and the pause between two coffers.
    /// </summary>
    public float counterDuration = 0.5f;
    public float lootRevealDelay = 0.3f;

    public IEnumerator SetBattleResultData(bool battleWon, PvpPostbattleStats postBattleStats)
    {
        gameObject.SetActive(true);
        tapToContinueText.gameObject.SetActive(false);

        bool hasWinStreakBonus = postBattleStats.winStreakBonusPoint > 0;
        winStreakBonusObject.SetActive(hasWinStreakBonus);
        if (hasWinStreakBonus)
        {
            winStreakBonusText.text = "+" + postBattleStats.winStreakBonusPoint;
        }

        yield return StartCoroutine(CountUp(playerXpEarnedText, postBattleStats.playerXpEarned));
        yield return StartCoroutine(CountUp(coinsEarnedText, postBattleStats.coinsEarned));
        yield return StartCoroutine(CountUp(pointsEarnedText, postBattleStats.pointsEarned));
        yield return StartCoroutine(CountUp(arenaTokensText, postBattleStats.arenaTokens));

        yield return StartCoroutine(ShowLoots(battleWon));
    }

    /// <summary>
    /// Counts from 0 to the value over counterDuration, e.g. "+0" ... "+150". Negative values
    /// (arena points lost) show their own sign.
    /// </summary>
    private IEnumerator CountUp(Text label, int value)
    {
        float elapsed = 0f;
        while (elapsed < counterDuration)
        {
            int shown = Mathf.RoundToInt(Mathf.Lerp(0f, value, elapsed / counterDuration));
            label.text = FormatAmount(shown);
            elapsed += Time.deltaTime;
            yield return null;
        }
        label.text = FormatAmount(value);
    }

    private static string FormatAmount(int value)
    {
        return value >= 0 ? "+" + value : value.ToString();
    }

    /// <summary>
    /// One slot per stage loot, in the order the stage granted them; spare slots are hidden and
    /// loot beyond the slots is not shown.
    /// </summary>
    private IEnumerator ShowLoots(bool battleWon)
    {
        List<StageRewardData> loots = LootManager.instance != null ? LootManager.instance.stageLoots : new List<StageRewardData>();

        for (int i = 0; i < lootSlots.Length; i++)
        {
            TreasureObjectResultController slot = lootSlots[i];
            if (i >= loots.Count)
            {
                slot.gameObject.SetActive(false);
                continue;
            }

            StageRewardData reward = loots[i];
            bool premium = reward._lootRarity == LootRarity.PREMIUM;
            slot.gameObject.SetActive(true);
            slot.ConfigureCoffer(battleWon, battleWon, premium);

            LootDM lootDM;
            if (battleWon && ClientDataModel.current.lootsDM.TryGetValue(reward._lootId, out lootDM))
            {
                slot.DisplayElement(new LootItemData(lootDM, reward._amount, reward._lootRarity));
            }

            yield return new WaitForSeconds(lootRevealDelay);
        }
    }
}
