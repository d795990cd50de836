/*
 * Declares the buy animation styles and the four sides a tooltip can sit on.
 */
using GameLogic;
using UnityEngine;


public enum BuyAnimation
{
    NONE,
    NORMAL,
    PREMIUM
}

public enum TooltipLocation
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}
