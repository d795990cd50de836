/*
 * Enumerates entity animation clips, with none as the zero default.
 */
using UnityEngine;
using Spine;


public enum EntityAnimation
{
    none,
    walk_01,
    attack_01,
    knockback_01,
    death_01,
    idle_01,
    victory_01,
    damage_01,
}
