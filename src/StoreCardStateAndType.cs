/*
 * Declares store card states numbered from one and card types numbered from zero; both enums end
 * in MAX.
 */
using GameLogic;
using Norronor;
using UnityEngine;
using UnityEngine.UI;

public enum StoreCardState
{
    NORMAL = 1,
    EXPANDED,
    MAX
}

public enum StoreCardType
{
    DAILY,
    ARENA,
    PREMIUM,
    MAX
}
