/*
 * Lists global effect kinds: camera shake and tints, scenario assets and audio assets.
 */
using UnityEngine;

public enum GlobalVfxType
{
    CAMERA_SHAKE,
    CAMERA_TINT,
    SCENARIO_ASSET,
    CAMERA_BG_TINT,
    AUDIO_ASSET
}
