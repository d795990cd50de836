/*
 * Keeps a bitmask of which mailboxes should show and mirrors it onto the MailboxBarController
 * passed to Configure. Flags can be rebuilt from the user profile's notifications, added or
 * removed one at a time, or cleared, and every path ends by showing or hiding the matching buttons
 * on the bar. Until Configure has run, each bar update only logs a warning, though the flags are
 * still changed.
 */
using UnityEngine;
using Loading;
using System.Collections;

public class MailboxManager : Singleton <MailboxManager>
{
	/// <summary>
	/// Each value is a separate bit, so several can be combined, e.g. Collection | Rewards is 12.
	/// </summary>
	public enum MailboxTypes
	{
		NONE = 0,
		FreeGacha	= 1 << 0,
		ArenaStore	= 1 << 1,
		Collection	= 1 << 2,
		Rewards		= 1 << 3,
        Promo       = 1 << 4,
	}

	MailboxTypes mailboxFlags = MailboxTypes.NONE;

	MailboxBarController _mbController;
	public MailboxBarController mbController {  get { return _mbController; } }

	public IEnumerator Configure ( MailboxBarController nbc )
	{
		_mbController = nbc;

		GetValuesFromUserProfileAndUpdateBar (false);
		yield return null;
	}

	public void AddMailboxFlag ( MailboxTypes nFlag )
	{
		mailboxFlags = mailboxFlags | nFlag;

		// Only the bar entry for this flag is updated; the others keep their current state.
		ShowMailbox (nFlag);
	}

	public void RemoveMailboxFlag( MailboxTypes nFlag )
	{
		mailboxFlags = mailboxFlags & ~nFlag;
	
		HideMailbox (nFlag);
	}

    public void ClearMailboxFlag()
    {
        mailboxFlags = MailboxTypes.NONE;

        UpdateMailboxBar();
    }

    /// <summary>
    /// Starts from no flags and sets one bit per kind of pending notification. ArenaStore is never
    /// set here, so a rebuild drops one added earlier through AddMailboxFlag.
    /// </summary>
    public void GetValuesFromUserProfileAndUpdateBar (bool fromCollectionBackButton = false)
	{
		// add flags foreach mailbox
		mailboxFlags = MailboxTypes.NONE;

		if ( Singleton<UserProfileManager>.instance.userProfile.notifications == null)
		{
			Log.Warning( "GetValuesFromUserProfile : UserProfile.notifications undefined !" );
			// Returning here leaves the bar as it was even though the flags were already cleared.
			return;
		}

		// If new heroes then turn on collection
		if(Singleton<UserProfileManager>.instance.userProfile.notifications.heroNotification != null
			&& Singleton<UserProfileManager>.instance.userProfile.notifications.heroNotification.Length>0)
		{
			mailboxFlags = mailboxFlags | MailboxTypes.Collection;
		}

		// If free gacha then show mailbox
		if (Singleton<UserProfileManager>.instance.userProfile.notifications.normalStoreNotification)
		{
			mailboxFlags = mailboxFlags | MailboxTypes.FreeGacha;
		}

		// If new arena reward then show mailbox
		if (Singleton<UserProfileManager>.instance.userProfile.notifications.rewardNotification != null)
		{
            // A reward or promo array must be non-null and non-empty to count.
            if(Singleton<UserProfileManager>.instance.userProfile.notifications.rewardNotification.Length > 0)
		        mailboxFlags = mailboxFlags | MailboxTypes.Rewards;
		}

        if (Singleton<UserProfileManager>.instance.userProfile.notifications.promoNotifications != null)
        {
            if (Singleton<UserProfileManager>.instance.userProfile.notifications.promoNotifications.Length > 0)
                mailboxFlags = mailboxFlags | MailboxTypes.Promo;
        }

        UpdateMailboxBar ();
    }

    void ShowMailbox( MailboxTypes nFlag )
	{
		if (_mbController == null)
		{
			Log.Warning ("MailboxManager.ShowMailbox Error: MailboxBarController is null");
			return;
		}

		// Matched by equality, so a single flag is expected; a combined value such as FreeGacha |
		// Rewards matches none of these branches and does nothing.
		if (nFlag == MailboxTypes.FreeGacha)
			_mbController.ShowFreeGachaMailbox ();

		if (nFlag == MailboxTypes.ArenaStore)
			_mbController.ShowStoreMailbox ();

		if (nFlag == MailboxTypes.Collection)
			_mbController.ShowCollectionMailbox ();

		if (nFlag == MailboxTypes.Rewards)
			_mbController.ShowRewardsGachaMailbox ();
    }

    void HideMailbox( MailboxTypes nFlag )
	{
		if (_mbController == null)
		{
			Log.Warning ("MailboxManager.HideMailbox Error: MailboxBarController is null");
			return;
		}

		if (nFlag == MailboxTypes.FreeGacha)
			_mbController.HideFreeGachaMailbox ();

		if (nFlag == MailboxTypes.ArenaStore)
			_mbController.HideStoreMailbox ();

		if (nFlag == MailboxTypes.Collection)
			_mbController.HideCollectionMailbox ();

		if (nFlag == MailboxTypes.Rewards)
			_mbController.HideRewardsGachaMailbox ();
	}

    void UpdateMailboxBar()
	{
		if (_mbController == null)
		{
			Log.Warning ("MailboxManager.UpdateMailboxBar Error: MailboxBarController is null");
			return;
		}

        // Every mailbox is explicitly shown or hidden from its bit: for flags 12 the collection
        // and rewards buttons show and the rest hide. The bar's isActive checks keep already shown
        // buttons from moving again.
        if ((mailboxFlags & MailboxTypes.FreeGacha) == MailboxTypes.FreeGacha)
            _mbController.ShowFreeGachaMailbox();
        else
            _mbController.HideFreeGachaMailbox();

        if ((mailboxFlags & MailboxTypes.ArenaStore) == MailboxTypes.ArenaStore)
            _mbController.ShowStoreMailbox();
        else
            _mbController.HideStoreMailbox();

        if ((mailboxFlags & MailboxTypes.Collection) == MailboxTypes.Collection)
            _mbController.ShowCollectionMailbox();
        else
            _mbController.HideCollectionMailbox();

        if ((mailboxFlags & MailboxTypes.Rewards) == MailboxTypes.Rewards)
			_mbController.ShowRewardsGachaMailbox();
		else
			_mbController.HideRewardsGachaMailbox();

        if ((mailboxFlags & MailboxTypes.Promo) == MailboxTypes.Promo)
            _mbController.ShowPromoMailbox();
        else
            _mbController.HidePromoMailbox();
    }

    public CanvasGroup GetMailboxBarCanvas()
    {
        if (_mbController != null)
            return _mbController.mailboxBarCanvasGroup;
        return null;
    }
}
