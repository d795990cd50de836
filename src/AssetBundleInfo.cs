/// <summary>
/// Holds an asset name together with an integer bundle id, as a small value type.
/// </summary>
public struct AssetBundleInfo
{
    public string assetName;
    public int bundleId;
}
