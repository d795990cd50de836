/*
 * Declares a two-value enum for whether an area is unavailable or available.
 */
using GameLogic;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public enum AreaStatus
{
    UNAVAILABLE,
    AVAILABLE
}
