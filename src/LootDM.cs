using GameLogic;

/// <summary>
/// Kinds of loot reward.
/// </summary>
public enum LootType
{
    CURRENCY,
    POWER,
    TREASURE,
    TOWER,
    HERO,
    PLAYERXP,
    XPITEM
}

/// <summary>
/// Whether a loot drop is premium or normal.
/// </summary>
public enum LootRarity
{
    PREMIUM,
    NORMAL
}
