/*
 * Declares the two sides, left or right, that a dialog can sit on.
 */
using GameLogic;
using UnityEngine;
using UnityEngine.UI;

public enum DialogPosition
{
    LEFT,
    RIGHT
}
