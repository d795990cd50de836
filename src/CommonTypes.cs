/// <summary>
/// Gathers shared enums for account kind, error codes, powers, prefab colors, stage status and
/// team, plus a struct of post-PvP-battle rewards and a parameterless click delegate.
/// </summary>
public enum AccountType
{
    NONE,
    FB,
    GUEST,
    MOBAGE
}

/// <summary>
/// Values are implicit, so inserting a member shifts the number of every later code.
/// </summary>
public enum ErrorCode
{
    None,
    Deserialize,
    Exception,
    Communication,
    OutOfSync,
    UnknownError,
    API,
    DataModelUpdateRequired,
    BinaryUpdateRequired,
    SessionExpired,
    Maintenance,
    Flood,
    Profanity,
    IncorrectName,
    IncorrectNameLength,
    Facebook,
    OutOfEventUseItem,
    OutOfEventChallengeComplete,
    UserBanned
}

public enum Power
{
    WIND,
    FREEZE,
    SHIELD,
    LIGHTNING,
    OVERDRIVE
}

public enum PrefabColor
{
    GREEN,
    YELLOW,
    WHITE,
    PURPLE
}

/// <summary>
/// Two transition states sit between the locked, unlocked and cleared steps.
/// </summary>
public enum StageStatus
{
    Locked,
    UnlockTransition,
    Unlocked,
    ClearTransition,
    Cleared
}

/// <summary>
/// NEUTRAL is zero, so an unset Team value reads as NEUTRAL, not NONE.
/// </summary>
public enum Team
{
    NEUTRAL,
    HERO,
    ENEMY,
    NONE
}

public struct PvpPostbattleStats
{
    public int playerXpEarned;
    public int coinsEarned;
    public int pointsEarned;
    public int winStreakBonusPoint;
    public int arenaTokens;
}

public delegate void OnClickDelegate();
