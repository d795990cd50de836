/*
 * Declares collection sort orders and view states, both numbered from one, so a default zero value
 * matches no named member.
 */
using UnityEngine;
using UnityEngine.UI;

public enum CollectionSorting
{
    RARITY = 1,
    NEWEST,
    POWER
}

public enum CollectionViewState
{
    NORMAL = 1,
    EXPANDED,
    TRANSITION,
    SELECTION,
    OFF
}
