/*
 * Popup that loads an offer's custom info prefab into a container, using the asset path and bundle
 * id from its store offer model. Once the prefab is loaded, it shows the right button and hides
 * the loading indicator. Close is ignored until loading finishes or fails; after that it runs the
 * model's close callback and asks the popup manager to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IFA.Runtime;
using UnityEngine;

public class StoreCustomInfoPopUpController : PopupController
{
    public GameObject prefabContainer;
    
    public GameObject rightButton;
    
    public GameObject loadingObject;
    
    protected StoreCustomInfoPopUpDataModel customModel;

    private void Awake()
    {
        entryAnimationDone = false;

        // Hidden at the start, so the button appears only after the prefab has loaded.
        if (rightButton != null)
        {
            rightButton.SetActive(false);
        }

        if (Init())
        {
            customModel = (StoreCustomInfoPopUpDataModel) popUpModel;

            StartCoroutine(ShowOfferCustomInfo());
        }
    }

    private IEnumerator ShowOfferCustomInfo()
    {
        // entryAnimationDone is set before Close, because Close ignores calls while the flag is
        // false.
        if (customModel == null || customModel.storeOfferDM == null || String.IsNullOrEmpty(customModel.storeOfferDM.customInfoPopupAssetPath))
        {
            Log.Error("No offer data! Impossible to show custom popup! Closing!");
            entryAnimationDone = true;
            Close();
            yield break;
        }
        
        // Waits for the instantiation coroutine, so the button, the loading indicator and the flag
        // change only after it ends.
        yield return StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.InstantiatePrefabCoroutine(prefabContainer, customModel.storeOfferDM.customInfoPopupAssetPath, customModel.storeOfferDM.customInfoPopupBundleId));

        if (rightButton != null)
        {
            rightButton.SetActive(true);
        }

        if (loadingObject != null)
        {
            loadingObject.SetActive(false);
        }
        
        entryAnimationDone = true;
    }

    public override void Close(bool fromBackButton = false)
    {
        // Blocks closing, back button included, while the prefab is still loading.
        if (!entryAnimationDone)
        {
            return;
        }

        Singleton<AudioFactory>.instance.PlaySfx("SND5202");
        
        if (customModel.onCloseAction != null)
        {
            customModel.onCloseAction.Invoke();
        }
        
        SendAnalytics();
        
        PopupManager.ClosePopup(popUpModel);
    }

    private void SendAnalytics()
    {
    }
}
