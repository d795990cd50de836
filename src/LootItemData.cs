using System;

/// <summary>
/// One loot the player earned, as the earned-loot popups show it: the loot's data model entry,
/// the amount, its rarity and an optional title and description that replace the loot's own
/// texts (empty means "use the loot's own").
/// </summary>
public class LootItemData
{
    public LootDM lootDm;
    public int lootAmount;
    public LootRarity lootRarity;
    public string lootTitle;
    public string lootDescription;

    public LootItemData(LootDM lootDm, int lootAmount)
        : this(lootDm, lootAmount, LootRarity.NORMAL, string.Empty, string.Empty)
    {
    }

    public LootItemData(LootDM lootDm, int lootAmount, LootRarity lootRarity)
        : this(lootDm, lootAmount, lootRarity, string.Empty, string.Empty)
    {
    }

    /// <summary>
    /// A null title or description is kept as empty, since the popups compare them with
    /// string.Empty to fall back to the loot's own texts.
    /// </summary>
    public LootItemData(LootDM lootDm, int lootAmount, LootRarity lootRarity, string lootTitle, string lootDescription)
    {
        this.lootDm = lootDm;
        this.lootAmount = lootAmount;
        this.lootRarity = lootRarity;
        this.lootTitle = lootTitle ?? string.Empty;
        this.lootDescription = lootDescription ?? string.Empty;
    }
}
