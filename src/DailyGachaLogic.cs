using System.Collections.Generic;

/// <summary>
/// Reads the free gacha box of the user profile (UserProfile.currentGachaBox: its contents by
/// key, each earned or not, with the time it was earned), for the debug screen.
/// </summary>
public class DailyGachaLogic
{
	private static Dictionary<string, FreeGachaBoxContent> CurrentBox()
	{
		UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
		return profile != null ? profile.currentGachaBox : null;
	}

	/// <summary>
	/// The content earned last (the latest earnedTs), or null when none is earned.
	/// </summary>
	public FreeGachaBoxContent GetLastGachaReward()
	{
		Dictionary<string, FreeGachaBoxContent> box = CurrentBox();
		if (box == null)
		{
			return null;
		}

		FreeGachaBoxContent last = null;
		foreach (FreeGachaBoxContent content in box.Values)
		{
			if (content != null && content.earned && (last == null || content.earnedTs > last.earnedTs))
			{
				last = content;
			}
		}
		return last;
	}

	/// <summary>
	/// Logs each content of the box: key, reward, amount, and whether and when it was earned.
	/// </summary>
	public void PrintFreeGachaBoxStatus()
	{
		Dictionary<string, FreeGachaBoxContent> box = CurrentBox();
		if (box == null)
		{
			Log.Info("DailyGachaLogic: no free gacha box in the user profile");
			return;
		}

		Log.Info("DailyGachaLogic: free gacha box with {0} contents", box.Count);
		foreach (KeyValuePair<string, FreeGachaBoxContent> kvp in box)
		{
			FreeGachaBoxContent c = kvp.Value;
			if (c == null)
			{
				continue;
			}
			Log.Info("DailyGachaLogic: {0}: reward {1} x{2}, earned {3} at {4}", kvp.Key, c.rewardId, c.amount, c.earned, c.earnedTs);
		}
	}
}
