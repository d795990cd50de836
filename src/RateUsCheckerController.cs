/*
 * Shows the store rating popup when the player's current level is marked for a rank-up screen,
 * provided the player has not declined rating and has not postponed it for that level.
 */
using UnityEngine;

public static class RateUsCheckerController
{
	public static void CheckForRateUsPopUp()
	{
		UserProfile up = Singleton<UserProfileManager>.instance.userProfile;
		if(up == null)
		{
			Log.Error("User profile is invalid. Impossible to check player level for 'Rate us' dialog.");
			return;
		}
		int level = up.basicUserData.level;
		// Looks up the XP bounds for the current level; a missing entry or a false
		// showRankUpScreen means no popup.
		PlayerXPBounds pxpBounds = ClientDataModel.indexedExpByLevel.TryGetValue(level); 
        if(pxpBounds != null && pxpBounds.showRankUpScreen)
		{
			// Despite its name, this variable holds the negation of the stored "RateUsDenied"
			// flag, so it is true when the player has not declined.
			bool rateUsDenied = !KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>("RateUsDenied", false);
			if(rateUsDenied)
			{
				// The postponement is stored per level. For example, level 7 reads
				// "RateUsDelayedForLevel7", so postponing at one rank-up does not block the next.
				bool rateUsDelayed = KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>("RateUsDelayedForLevel"+level, false);
				if(!rateUsDelayed)
				{
					PopupManager.ShowPopup(PopupModelBuilder.RateUsStorePopUp());
				}
			}
		}
	}
}
