/*
 * Declares notification kinds and icon kinds; the icon kinds add NONE at zero and TOWER_UPGRADE.
 */
using Facebook.Unity;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;

public enum NotificationType
{
    HERO,
    ARENASTORE,
    NORMALSTORE,
    REWARD,
    PROMO
}

public enum NotificationIconType
{
    NONE,
    HERO,
    NORMAL_STORE,
    REWARD,
    PROMO,
    TOWER_UPGRADE
}
