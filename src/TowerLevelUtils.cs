/*
 * Converts tower experience to levels and back using the client data tables. It also turns
 * experience into progress within the current level, capped one below the profile's tower level
 * cap.
 */
using UnityEngine;

public class TowerLevelUtils
{
    public static int TowerXpToLevel(int xp)
    {
        int index = ClientDataModel.current.towerAccumulativeXP.BinarySearch(xp);
        // BinarySearch returns the match index or the complement of the insertion point, so the
        // result counts thresholds at or below xp; with [100, 300], xp 50 gives 0, 100 gives 1 and
        // 150 gives 1.
        return index < 0 ? ~index : index + 1;
    }

    public static int TowerLevelToXp(int level)
    {
        if (ClientDataModel.current.towerLevelsDM == null || ClientDataModel.current.towerLevelsDM.Length < level || level <= 0)
            return 0;

        return ClientDataModel.current.towerLevelsDM[level - 1].expNeeded;
    }

	public static float GetTowerXpCurrentLevelPercentage(int xp)
    {
        int towerLevelCap = Singleton<UserProfileManager>.instance.userProfile.currentTowerLevelCap - 1;

        int maxLevelXp = TowerLevelToXp(towerLevelCap);
		int currentXp = Mathf.Min(maxLevelXp, xp);
		int currentLevel = TowerLevelUtils.TowerXpToLevel (currentXp);

        if (currentLevel == towerLevelCap)
        {
            return 1f;
        }

		int currentLevelStartXp = TowerLevelUtils.TowerLevelToXp (currentLevel);
		int nextLevelStartXp = TowerLevelUtils.TowerLevelToXp (currentLevel + 1);

		int xpInCurrentLevel = currentXp - currentLevelStartXp;
		int xpInNextLevel = nextLevelStartXp - currentLevelStartXp;

		// Guards against two levels starting at the same XP; e.g. a start of 100, a next start of
		// 300 and xp 200 give 0.5.
		float diff = xpInNextLevel == 0 ? 1 : xpInNextLevel;
		return Mathf.Clamp01 (xpInCurrentLevel / diff);
    }
}
