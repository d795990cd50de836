/*
 * Shows or hides one currency's store panel. On the first show, DisplayStoreLogic fills every
 * offer card, using its position in offersList as the offer index, and starts the show animation.
 * CloseStore plays the hide animation and fades the panel after a fixed delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameMechanics.GUI.Popups;
using UnityEngine.UI;
using System;

public class CurrencyStoreButtonController : MonoBehaviour
{
    public CanvasGroup shopContentCanvasGroup;
    public Currency currency;

    private bool storeIsShown = false;
    private bool storeIsSet = false;

    public Animator storeAnimatorComponent = null;
    public List<CurrencyOfferController> offersList = new List<CurrencyOfferController>();

    public void DisplayStoreLogic(bool show, Action onButtonAction = null)
    {
        // Asking to show a store that is already shown hides it instead, so a single call toggles
        // the panel.
        if (show && storeIsShown)
        {
            show = false;
        }

        storeIsShown = show;

        shopContentCanvasGroup.gameObject.SetActive(show);

        if (show)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2100");
        }

        if (!storeIsSet && show)
        {
            int offersCounter = 0;

            foreach (CurrencyOfferController listStore in offersList)
            {
                listStore.Init(currency, offersCounter, onButtonAction);
                offersCounter++;
            }

            storeIsSet = true;

            if (storeAnimatorComponent != null)
            {
                storeAnimatorComponent.SetTrigger("ShowTrigger");
            }
        }
    }

    public IEnumerator CloseStore()
    {
        if (storeAnimatorComponent != null)
        {
            storeAnimatorComponent.SetTrigger("HideTrigger");
        }

        // Waits a fixed 0.35 s for the hide animation and then only sets alpha to 0; the object
        // stays active.
        yield return new WaitForSeconds(0.35f);

        shopContentCanvasGroup.alpha = 0f;
    }
}
