/*
 * Declares the two gacha kinds, normal and box.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GachaType
{
    NORMAL,
    BOX
}
