using System;

/// <summary>
/// The player's daily login bonus as the profile keeps it: the same record as the daily login
/// answer's payload (the last claim, how many rewards of the current set were claimed, the
/// consecutive-day streak and whether the first set was completed).
/// </summary>
[Serializable]
public class DailyBonusInfo : DailyBonusInfoObject
{
}
