/*
 * Declares entity asset types; a Spine asset is the only member.
 */
using UnityEngine;
using Spine;


public enum EntityAssetType
{
    SPINE_ASSET,
}
