/*
 * Store card for arena offers that expands into a side panel showing its offers. A tap goes
 * through MainCardButtonLogic, which takes a store-wide lock, into ExpandedViewLogic and then
 * ShowExpansionLogic. ShowExpansionLogic slides and fades the panel, moves the store, flips
 * cardState, and the lock is released through a callback at the end. Expanding also starts each
 * offer's Show. Buy events from offers disable every offer button and show the store overlay until
 * the purchase finishes and the token label is refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// It manages the main logic to expand the episode content for the arena purchases.
/// </summary>
public class StoreEpisodeContent : StoreCardBasicController, IStoreOfferContainerController
{
    public StoreSceneController storeController;
    
    public Image expandedImage;
    public CanvasGroup expandedImageContentCanvas;

    [SerializeField]
    public List<StoreOfferController> storeOffers;

    public Text arenaTokensUserAmount;

    /// <summary>
    /// Collapsed x position of the expanded image, read in Start; the expanded position is 780
    /// units to its right.
    /// </summary>
    private float expandedImageXPos;
    /// <summary>
    /// Set while ShowExpansionLogic runs, so a second toggle started in that time does nothing
    /// except invoke its lock callback.
    /// </summary>
    private bool isShowStoreDetailsRunning;

    /// <summary>
    /// Waits for boot, goes online, then waits for OnlineReady before reading the user profile;
    /// this is skipped if that state is already reached.
    /// </summary>
    private IEnumerator Start()
    {
        if (InitializationManager.State.OnlineReady > Singleton<InitializationManager>.instance.CurrentState)
        {
            while (InitializationManager.State.BootReady > Singleton<InitializationManager>.instance.CurrentState)
            {
                yield return null;
            }

            Singleton<InitializationManager>.instance.GoOnline();

            while (InitializationManager.State.OnlineReady > Singleton<InitializationManager>.instance.CurrentState)
            {
                yield return null;
            }
        }
        
        // Once initialization is done, the card starts collapsed with its expanded content fully
        // transparent.
        cardState = StoreCardState.NORMAL;
        UpdateArenaTokensLabel();

        expandedImageXPos = expandedImage.transform.localPosition.x;
        expandedImageContentCanvas.alpha = 0f;
    }

    public override void MainCardButtonLogic()
    {
        Log.Debug("Main card pressed!");

        // The store-wide flag lets only one card open or close at a time. The callback below
        // clears it when ExpandedViewLogic ends, on every path.
        if (storeController.OpenStoreCardOperationInProgress)
        {
            return;
        }

        storeController.OpenStoreCardOperationInProgress = true;

        Singleton<AudioFactory>.instance.PlaySfx("SND5101");

        // A NORMAL card expands and an expanded card collapses.
        StartCoroutine(ExpandedViewLogic(cardState == StoreCardState.NORMAL, () =>
        {
            storeController.OpenStoreCardOperationInProgress = false;
        }));
    }

    /// <summary>
    /// Returns early during a horizontal store move or when collapsing an already normal card;
    /// lockAction still runs when a show is already in progress, and on those early returns.
    /// </summary>
    public override IEnumerator ExpandedViewLogic(bool active, System.Action lockAction = null)
    {
        if ((cardState == StoreCardState.NORMAL && !active) || storeController.isMakingAHorizontalMove)
        {
            if (lockAction != null)
            {
                lockAction.Invoke();
            }
            yield break;
        }
        
        if (!isShowStoreDetailsRunning)
        {
            if (active)
            {
                // Other card buttons are turned off only while a card expands.
                storeController.StoreCardsButtonEnabling(false);
            }
            yield return StartCoroutine(ShowExpansionLogic(active));
            if (active)
            {
                storeController.StoreCardsButtonEnabling(true);
            }
        }

        if (lockAction != null)
        {
            lockAction.Invoke();
        }
    }

    private IEnumerator ShowExpansionLogic(bool active)
    {
        isShowStoreDetailsRunning = true;
        
        if (!active)
        {
            // When collapsing, the content fade starts without being awaited, so it runs alongside
            // the slide below.
            StartCoroutine(CanvasGroupFadeLogic(expandedImageContentCanvas, false));
        }
        else 
        {
            // Expanding first hides other expanded cards, centers the scroll view and moves the
            // store. The slide then starts without being awaited.
            yield return StartCoroutine(storeController.HideAllOtherExpandedViews(1));
            storeController.ScrollRectToMiddle();
            yield return StartCoroutine(storeController.StoreHorizontalMoveLogic(1, true));

            StartCoroutine(ExpandedMovementLogic(active));
        }

        AnimateExpansion(active);
        
        if (active)
        {
            storeController.CurrentActiveCard = this;
            // Offers start showing without being awaited while the content fades in.
            StartCoroutine(ArenaStoreOfferLoading());
            yield return StartCoroutine(CanvasGroupFadeLogic(expandedImageContentCanvas, true));
        }
        else
        {
            // Collapsing waits for the slide out, then moves the store back before clearing the
            // active card.
            yield return StartCoroutine(ExpandedMovementLogic(active));
            yield return StartCoroutine(storeController.StoreHorizontalMoveLogic(1, false));

            storeController.CurrentActiveCard = null;
        }
        
        // The state flips instead of being set from active.
        cardState = (cardState == StoreCardState.NORMAL) ? StoreCardState.EXPANDED : StoreCardState.NORMAL;
        isShowStoreDetailsRunning = false;
    }

    public IEnumerator ArenaStoreOfferLoading()
    {
        // Starts every offer's Show at once with its list index and returns without waiting for
        // any of them.
        int offerIdx = 0;
        
        foreach (StoreOfferController offer in storeOffers)
        {
            StartCoroutine(offer.Show(offerIdx, this));
            offerIdx++;
        }
        yield break;
    }

    public IEnumerator ExpandedMovementLogic(bool active)
    {
        Vector3 currentPos = expandedImage.transform.localPosition;
        // Each frame t = 15 * deltaTime, which is 0.25 at 60 fps, so the image covers a quarter of
        // the remaining distance and alpha gap per frame. The loop runs for a third of
        // TRANSITION_TIME and does not snap to the target at the end.
        float targetXPos = active ? expandedImageXPos + 780f : expandedImageXPos;

        Color greyColor = expandedImage.color;
        float alphaTarget = active ? 1f : 0f;

        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;
        
        if (active)
        {
            // Starts fully transparent before the object is activated, so it fades in.
            greyColor.a = 0f;
            expandedImage.color = greyColor;
            expandedImage.gameObject.SetActive(true);
        }

        while (counter > 0f)
        {
            float t = 15f * Time.deltaTime;
            currentPos.x = Mathf.Lerp(currentPos.x, targetXPos, t);
            expandedImage.transform.localPosition = currentPos;

            greyColor.a = Mathf.Lerp(greyColor.a, alphaTarget, t);
            expandedImage.color = greyColor;

            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (!active)
        {
            // Deactivated only when collapsing, after the fade out.
            expandedImage.gameObject.SetActive(false);
        }
    }

    private IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        // Fades alpha from 0 to 1, or from 1 to 0, with the same per-frame easing as
        // ExpandedMovementLogic. Showing waits 0.5 s first, and the exact target alpha is set at
        // the end. The object stays active after fading out.
        float a = show ? 0f : 1f;
        target.alpha = a;
        target.gameObject.SetActive(true);
        
        if (show)
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        float alphaTarget = show ? 1f : 0f;
        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;
        
        while (counter > 0f)
        {
            a = Mathf.Lerp(a, alphaTarget, 15f * Time.deltaTime);
            target.alpha = a;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        target.alpha = alphaTarget;
    }

    private void UpdateArenaTokensLabel()
    {
        arenaTokensUserAmount.text = Singleton<UserProfileManager>.instance.userProfile.GetCurrencyTokenAmount().ToString();
    }

    public void HandleOnBuyingStarted()
    {
        // isMakingARequest is set before the buttons are disabled, and it is cleared only after
        // they are re-enabled and the overlay is hidden.
        storeController.isMakingARequest = true;
        EnableAllOfferButtons(false);
        storeController.ActivateOverlay(true);
    }

    public void HandleOnBuyingFinished()
    {
        // The token label is read again from the user profile once the purchase finishes.
        UpdateArenaTokensLabel();
        EnableAllOfferButtons(true);
        storeController.ActivateOverlay(false);
        storeController.isMakingARequest = false;
    }

    private void EnableAllOfferButtons(bool shouldEnable)
    {
        foreach (StoreOfferController offer in storeOffers)
        {
            offer.EnableOfferButton(shouldEnable);
        }
    }
}
