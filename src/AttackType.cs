/// <summary>
/// Enumerates three attack kinds, with NONE as the default zero value.
/// </summary>
public enum AttackType
{
    NONE,
    SPOT,
    SPLASH
}
