using System;

/// <summary>
/// The experience range of one player level, built by ClientDataModel.PostProcess from
/// playerLevelExpRequirementDM into ClientDataModel.indexedExpByLevel. Not on the wire.
/// </summary>
[Serializable]
public class PlayerXPBounds
{
    /// <summary>Experience at which the level starts.</summary>
    public int currentXp;

    /// <summary>Experience at which the next level starts; equals currentXp on the last level.</summary>
    public int nextLevelXp;

    /// <summary>Whether reaching this level shows the rate-us screen.</summary>
    public bool showRankUpScreen;

    public int heroLevelCap;
}
