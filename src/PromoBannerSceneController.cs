/*
 * Popup that shows one queued promo banner per instance. Awake dequeues the next promo from
 * PromoBannerManager and instantiates its banner prefab into promoContainer. entryAnimationDone
 * blocks Close until that loading finishes. Closing marks the promo seen and reports it. If more
 * promos follow, it opens a fresh popup for the next one. On the last promo it registers the seen
 * ids with SessionManager, clears the queue and then runs onRightButtonAction.
 */
using System;
using System.Collections;
using UnityEngine;

public class PromoBannerSceneController : PopupController {
    public GameObject promoContainer;
    public GameObject rightButton;
    protected PromoBannerPopupDataModel promoModel;

    private PromoNotificationDM currentPromoDM;

    #region AWAKE
    /// <summary>
    /// rightButton stays hidden until the banner is loaded. The model is read only after Init(true)
    /// succeeds.
    /// </summary>
    private void Awake() {
        entryAnimationDone = false;

        if(rightButton != null) {
            rightButton.SetActive(false);
        }

        if(Init(true)) {
            promoModel = popUpModel as PromoBannerPopupDataModel;
            StartCoroutine(ShowNextPromo());
        }
    }
    #endregion


    private IEnumerator ShowNextPromo() {
        // A null or empty queue closes the popup at once. entryAnimationDone is set first because
        // Close ignores calls while it is false.
        if(Singleton<PromoBannerManager>.instance.promoNotificationsQueue == null || Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Count == 0) {
            Log.Warning("Trying to show promo notifications but there's none in queue? Closing!");
            entryAnimationDone = true;
            Close();
            yield break;
        }

        // Dequeue consumes the entry, so every popup instance shows a different promo.
        currentPromoDM = Singleton<PromoBannerManager>.instance.promoNotificationsQueue.Dequeue();
        yield return StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(promoContainer, currentPromoDM.bannerPrefabName, currentPromoDM.bundleId));

        if(rightButton != null) {
            rightButton.SetActive(true);
        }

        entryAnimationDone = true;
    }


    public override void Close(bool fromBackButton = false) {
        // Close requests that arrive while the banner is still loading are dropped, including
        // back-button presses.
        if(!entryAnimationDone) {
            return;
        }

        Singleton<AudioFactory>.instance.PlaySfx("SND2506");
        StartCoroutine(CloseRoutine());
    }


    private IEnumerator CloseRoutine() {
        if(currentPromoDM != null) {
            Singleton<PromoBannerManager>.instance.AddPromoAsSeen(currentPromoDM.promoNotificationId);
        }

        if(Singleton<PromoBannerManager>.instance.isLastPromoNotification == false) {
            // The next promo opens in a new popup instance that carries the same right-button
            // action forward.
            PopupManager.ShowPopup(PopupModelBuilder.ShowPromoBannerPopup(promoModel.onRightButtonAction, true));
        } else {

            // Runs after the server registration responds, or immediately with a null response
            // when no ids were seen.
            Action<DefaultResponse> onAllFinished = delegate (DefaultResponse response) {
                Singleton<PromoBannerManager>.instance.ClearPromoNotifications();

                if(promoModel.onRightButtonAction != null) {
                    promoModel.onRightButtonAction();
                }
            };

            if(Singleton<PromoBannerManager>.instance.seenPromoNotificationIds != null && Singleton<PromoBannerManager>.instance.seenPromoNotificationIds.Length > 0) {
                Singleton<SessionManager>.instance.RegisterSeenPromoNotifications(Singleton<PromoBannerManager>.instance.seenPromoNotificationIds, onAllFinished);
            } else {
                onAllFinished(null);
            }
        }

        SendAnalytics();
        // This popup closes whether or not a follow-up popup was opened.
        PopupManager.ClosePopup(popUpModel);
        yield return null;
    }


    private void SendAnalytics() {
        if(currentPromoDM == null) {
            Log.Error("No promoDM to send analytics? Impossible to get info.");
            return;
        }

        Reporting.PromoNotificationSeen(currentPromoDM.promoNotificationId);
    }
}
