/// <summary>
/// Declares character type, class, attack type, rarity and experience-curve enums; rarity values
/// rise from COMMON at zero to LEGENDARY at four.
/// </summary>
public enum CharacterType
{
    HERO,
    MONSTER
}

public enum CharacterClass
{
    BALANCE,
	TANK,
    DAMAGE,
    RUNNER
}

public enum CharacterAttackType
{
    RANGED,
    MELEE
}

public enum CharacterRarity
{
    COMMON,
    UNCOMMON,
    RARE,
    SUPERRARE,
    LEGENDARY
}

public enum CharacterExpCurve
{
    SLOW,
    NORMAL,
    FAST
}
