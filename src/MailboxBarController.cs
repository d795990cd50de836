/*
 * Drives the stack of mailbox buttons on the world map. Each button click plays a sound and hands
 * off to WorldMapUIManager, and the Show and Hide methods move buttons between a hidden position
 * and an active stack. ActiveMailboxs keeps shown buttons newest first: showing one places it at
 * the activated position and pushes every older one up by mailboxSize, and hiding one drops the
 * older ones back down. The free gacha entry is a plain container toggled outside this stack.
 * CheckForTutorialNotifications points a tutorial message at the first stacked button with a
 * pending tutorial.
 */
using UnityEngine;
using Loading;

public class MailboxBarController : MonoBehaviour
{
	public CanvasGroup mailboxBarCanvasGroup;

    public Transform hiddenMailboxPosition;
    public Transform activatedMailboxPosition;
	/// <summary>
	/// Vertical step between stacked buttons, in local units.
	/// </summary>
	private float mailboxSize = 260f;
	
	public MailboxButtonController storeNBController;
	public MailboxButtonController collectionNBController;
	public MailboxButtonController rewardsNBController;
	public MailboxButtonController promoNBController;

	public GameObject freeGachaContainer;
    public NotificationIconController promoBannerNotificationIconController;

    public void OnArenaStoreButtonClick ()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2121");
		DisposableSingleton<WorldMapUIManager>.instance.MailboxStoreButtonLogic (true);
	}

	public void OnCollectionButtonClick ()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2121");
		DisposableSingleton<WorldMapUIManager>.instance.MailboxCollectionButtonLogic ();
	}

	public void OnRewardsButtonClick ()
	{
		Singleton<AudioFactory>.instance.PlaySfx("SND2121");

        // The rank button in the top bar is hidden before the rewards flow opens.
        DisposableSingleton<TopBarController>.instance.HideUserRankButton();

		DisposableSingleton<WorldMapUIManager>.instance.MailboxCollectRewardsButtonLogic ();
	}

    public void OnPromoButtonClick()
    {
        Singleton<AudioFactory>.instance.PlaySfx("SND2121");

        DisposableSingleton<WorldMapUIManager>.instance.MailboxPromoBannerButtonLogic();
    }

    public void UpdateDisplayOfPromoIconNotification()
    {
        if (promoBannerNotificationIconController != null)
        {
            promoBannerNotificationIconController.UpdateDisplay();
        }
    }

    /// <summary>
    /// Index 0 is the button at the activated position; each later entry sits one more mailboxSize
    /// step higher.
    /// </summary>
    System.Collections.Generic.List <MailboxButtonController> ActiveMailboxs = new System.Collections.Generic.List<MailboxButtonController>(4);

    public void ShowFreeGachaMailbox() { freeGachaContainer.SetActive(true); }
    public void ShowStoreMailbox()		{ ShowMailbox(storeNBController); }
	public void ShowCollectionMailbox() { ShowMailbox(collectionNBController); }
	public void ShowRewardsGachaMailbox() { ShowMailbox(rewardsNBController); }
    public void ShowPromoMailbox()
    {
        // Loads the promo's own icon before the button joins the stack.
        LoadPromoNotificationIcon();
        ShowMailbox(promoNBController);
    }

    private void LoadPromoNotificationIcon()
    {
        if (Singleton<PromoBannerManager>.instance.promoNotificationsQueue != null
            && Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Count > 0)
        {
            // Peek leaves the notification at the front of the queue; only its icon prefab and
            // bundle are used here.
            PromoNotificationDM promoNotification = Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Peek();

            // The prefab load runs as a coroutine on InitializationManager, so it is not tied to
            // this object's active state. The button's own Image is then turned off to make way
            // for the loaded icon.
            Singleton<InitializationManager>.instance.StartCoroutine(
                           Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(
                           promoNBController.container,
                           promoNotification.iconPrefabName,
                           promoNotification.bundleId));

            if (promoNBController.iconImage != null)
            {
                promoNBController.iconImage.enabled = false;
            }
        }
    }

    public void HideFreeGachaMailbox() { freeGachaContainer.SetActive(false); }
    public void HideStoreMailbox()		{ HideMailbox(storeNBController); }
	public void HideCollectionMailbox() { HideMailbox(collectionNBController); }
	public void HideRewardsGachaMailbox() { HideMailbox(rewardsNBController); }
    public void HidePromoMailbox() { HideMailbox(promoNBController); }

    void ShowMailbox (MailboxButtonController nButtonController)
	{
        // Already active buttons are left in place, so repeated show calls do not shift the stack.
        if (nButtonController.isActive)
			return;
        nButtonController.ShowMailbox();

        nButtonController.buttonTransform.localPosition = activatedMailboxPosition.localPosition;
        // Example: with A shown, showing B moves A up 260 and puts B at the activated position,
        // giving the list [B, A].
        foreach (MailboxButtonController mc in ActiveMailboxs)
        {
            mc.buttonTransform.localPosition = new Vector2(mc.buttonTransform.localPosition.x, mc.buttonTransform.localPosition.y + mailboxSize);
        }
        ActiveMailboxs.Insert(0, nButtonController);
    }

	void HideMailbox( MailboxButtonController nButtonController )
	{
        if (!nButtonController.isActive)
			return;
        nButtonController.HideMailbox();

        nButtonController.buttonTransform.localPosition = hiddenMailboxPosition.localPosition;
        // Only entries after the hidden one, which were pushed up when it appeared, drop by
        // mailboxSize; hiding B from [B, A] moves A back down by 260.
        for (int i = ActiveMailboxs.IndexOf(nButtonController) + 1; i < ActiveMailboxs.Count; i++)
        {
            ActiveMailboxs[i].buttonTransform.localPosition = new Vector2(ActiveMailboxs[i].buttonTransform.localPosition.x, ActiveMailboxs[i].buttonTransform.localPosition.y - mailboxSize);
        }
        ActiveMailboxs.Remove(nButtonController);
    }

    /// <summary>
    /// Store, then collection, then rewards are checked in that order, and the method returns as
    /// soon as one tutorial call reports it was shown.
    /// </summary>
    public void CheckForTutorialNotifications()
    {
        int index = ActiveMailboxs.FindIndex(x => x == storeNBController);
        if (index != -1)
        {
            Log.Debug("Arena store tutorial available!");
            var pos = ActiveMailboxs[index].transform.position;
            // The tutorial highlight is placed 130 world units above the button.
            pos.y = pos.y + 130.0f;
            
            if (Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00016", pos, true, OnArenaStoreButtonClick))
            {
                return;
            }
        }

        index = ActiveMailboxs.FindIndex(x => x == collectionNBController);
        if (index != -1)
        {
            Log.Debug("Collection tutorial available!");
            var pos = ActiveMailboxs[index].transform.position;
            pos.y = pos.y + 130.0f;

            if (Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00006", pos, true, OnCollectionButtonClick))
            {
                return;
            }
            else if (Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00020", pos, true, OnCollectionButtonClick))
            {
                return;
            }
            else if (Singleton<UserProfileManager>.instance.userProfile.lastStage != null && Singleton<UserProfileManager>.instance.userProfile.lastStage.stageId != null
                && Singleton<UserProfileManager>.instance.userProfile.lastStage.stageId.Equals(ClientDataModel.current.generalConfigDM.hiringAgainTutorial_pveStageDataId)
                && Singleton<UserProfileManager>.instance.userProfile.progressCompleted.ContainsKey(ClientDataModel.current.generalConfigDM.hiringAgainTutorial_pveStageDataId))
            {
                // This collection tutorial is tried only when the profile's last stage is the
                // configured stage id and that stage appears in progressCompleted.
                if (Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00035", pos, true, OnCollectionButtonClick))
                {
                    return;
                }
            }
        }

        index = ActiveMailboxs.FindIndex(x => x == rewardsNBController);
        if (index != -1)
        {
            Log.Debug("Reward tutorial available!");
            var pos = ActiveMailboxs[index].transform.position;
            pos.y = pos.y + 130.0f;
            if (Singleton<TutorialManager>.instance.ShowTutorialMessageAndHighlight("TE00031", pos, true, OnRewardsButtonClick))
            {
                Log.Debug("Tutorial TE00031 done!");
                return;
            }
        }
    }
}
