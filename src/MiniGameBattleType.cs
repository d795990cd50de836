/*
 * Declares the mini-game battle kinds: PvP, PvE or normal.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MiniGameBattleType
{
    PVP,
    PVE,
    NORMAL
}
