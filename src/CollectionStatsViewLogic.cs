using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stats mini screen of the hero card: one label per stat of the hero's current definition.
/// </summary>
public class CollectionStatsViewLogic : MonoBehaviour
{
    public Text hpText;
    public Text atkText;
    public Text dpsText;
    public Text atkSpeedText;
    public Text moveSpeedText;
    public Text rangeText;
    public Text batteryCostText;
    public Text cooldownText;
    public Text knockBackText;

    /// <summary>
    /// A null definition (no hero shown yet) leaves the labels as they are.
    /// </summary>
    public void SetHeroStats(CharacterDefinition def)
    {
        if (def == null)
        {
            return;
        }

        hpText.text = FormatStat(def.hp);
        atkText.text = FormatStat(def.atk);
        dpsText.text = FormatStat(def.dps);
        atkSpeedText.text = FormatStat(def.atkSpeed);
        moveSpeedText.text = FormatStat(def.moveSpeed);
        rangeText.text = FormatStat(def.characterDM.range);
        batteryCostText.text = FormatStat(def.batteryCost);
        cooldownText.text = FormatStat(def.cooldown);
        knockBackText.text = FormatStat(def.knockBack);
    }

    /// <summary>
    /// Whole values show no decimals (250), others one decimal (1.5), as the stat gain labels do.
    /// </summary>
    private static string FormatStat(float value)
    {
        return value == Mathf.Floor(value) ? ((int)value).ToString() : value.ToString("f1");
    }
}
