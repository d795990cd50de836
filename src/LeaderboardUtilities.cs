/*
 * Singleton holding sprite sets for the four leagues; GetLeagueIcon picks the set for a league and
 * returns the entry for a 1-based grade.
 */
using UnityEngine;
using Loading;
using Com.LiƤ.Collection;

public class LeaderboardUtilities : DisposableSingleton<LeaderboardUtilities>
{
    public enum LeagueType
    {
        Bronze,
        Silver,
        Gold,
        Diamond
    }

    public Sprite[] bronzeIcons;
    public Sprite[] silverIcons;
    public Sprite[] goldIcons;
    public Sprite[] diamondIcon;

    public Sprite GetLeagueIcon(LeagueType league, int grade)
    {
        Sprite[] sprites = null;

        if (league == LeagueType.Bronze)
        {
            sprites = bronzeIcons;
        }
        else if (league == LeagueType.Silver)
        {
            sprites = silverIcons;
        }
        else if (league == LeagueType.Gold)
        {
            sprites = goldIcons;
        }
        else if (league == LeagueType.Diamond)
        {
            sprites = diamondIcon;
        }

        // Grade 1 maps to index 0, so Gold grade 3 returns goldIcons[2]. A grade past the array's
        // end logs an error and returns null.
        if (sprites != null && (grade - 1) < sprites.Length)
        {
            return sprites[grade - 1];
        }
        else
        {
            Log.Error("League icon not found; " + league + " , grade: " + grade);
        }

        return null;
    }
}
