// Stands in for the game server: the parts of the player's profile (src/UserProfile.cs) that a
// request changed. An answer carries basicUserData always and these parts when changed.
using System;

[Flags]
public enum ProfilePart
{
    None = 0,
    Progress = 1 << 0,
    Deck = 1 << 1,
    CurrentTower = 1 << 2,
    NowPlaying = 1 << 3,
    Characters = 1 << 4,
    Towers = 1 << 5,
    Treasures = 1 << 6,
    Currencies = 1 << 7,
    GachaBox = 1 << 8,
    ArenaStore = 1 << 9,
    Tutorial = 1 << 10,
    Notifications = 1 << 11,
    Powers = 1 << 12,
    LastStage = 1 << 13,
    DailyBonus = 1 << 14,
    DailyTasks = 1 << 15,
    WeeklyTasks = 1 << 16,
    GlobalTasks = 1 << 17,
    StoreOffers = 1 << 18,
    XpItems = 1 << 19,
    Tasks = DailyTasks | WeeklyTasks | GlobalTasks,
    All = (1 << 20) - 1
}
