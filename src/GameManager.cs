/// <summary>
/// Declares the game mode, PvE or PvP, and the game type, with NONE last.
/// </summary>
public enum GameTypeMode
{
    PVE,
    PVP
}

public enum GameType
{
    PLAYER_VS_CPU,
    PLAYER_VS_WAVE,
    NONE
}
