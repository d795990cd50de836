using System;
using System.Collections.Generic;

/// <summary>
/// A skill's visual asset (skillAssetsDM, keyed by id). Callers use the values as AssetDM, so it
/// derives from it: id, assetName and bundleId (-1: under Resources) and their Read/Write come from
/// AssetDM. Written by hand, not by thriftgen, which would declare the inherited fields again.
/// </summary>
[Serializable]
public class SkillAssetDM : AssetDM, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    public SkillAssetDM()
    {
    }
}
