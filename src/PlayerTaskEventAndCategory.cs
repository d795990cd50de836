/*
 * Declares the events a player task can track and whether a task is daily, weekly or global.
 */
using UnityEngine;

public enum PlayerTaskEvent
{
    PLAY_STAGES,
    CLEAR_STAGES,
    PLAY_PVP,
    WIN_PVP,
    BUY_STORE_OFFERS,
    PROMOTE_HEROES,
    RANK_HEROES,
    LEVEL_HEROES,
    RECRUIT_HEROES,
    BUY_TOKEN_OFFERS,
    PLAYER_TASKS,
    MAX_WIN_STREAK
}

public enum PlayerTaskCategory
{
    DAILY,
    WEEKLY,
    GLOBAL
}
