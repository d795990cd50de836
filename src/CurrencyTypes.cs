/// <summary>
/// Lists currency kinds, and separately two known currency names in camel case.
/// </summary>
public enum Currency
{
    GEM,
    COIN,
    TICKET,
    HEART,
    TOKEN,
    NUKE
}

public enum KnownCurrency
{
    softCurrency,
    playingEnergy
}
