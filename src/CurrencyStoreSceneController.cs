/*
 * Runs the currency store popup. Awake reads the popup's CurrencyStorePopUpDataModel, turns on the
 * world map blur if it was off, and shows the store whose currency matches the model. Close is
 * ignored until a 0.35 s entry delay ends, and then it runs once. It calls the cancel callback,
 * undoes the blur when needed and clears CurrencyButtonGroupController's popup tracking before
 * CloseRoutine hides the store and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using GameMechanics.GUI.Popups;
using PELSARA;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyStoreSceneController : PopupController
{
    public CanvasGroup popUpCanvasGroup;
    public GameObject userInputBlocker;

    [SerializeField]
    public List<CurrencyStoreButtonController> currencyButtonControllers = new List<CurrencyStoreButtonController>();

    protected CurrencyStorePopUpDataModel currencyStoreModel;
    private CurrencyStoreButtonController cachedStoreController;
    /// <summary>
    /// True only when this popup turned the blur on, so that Close turns it off again.
    /// </summary>
    private bool shouldCloseBlurBackground = false;
    private bool isClosing = false;

    /// <summary>
    /// Picks the store whose currency matches the model. If none matches, cachedStoreController
    /// stays null and no store is displayed.
    /// </summary>
    void Awake()
    {
        Init(true);


        currencyStoreModel = popUpModel as CurrencyStorePopUpDataModel;

        if (DisposableSingleton<WorldMapUIManager>.instance != null) {
            if (!DisposableSingleton<WorldMapUIManager>.instance.isShowingBlurBackground) {
                DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();
                shouldCloseBlurBackground = true;
            }
        }

        foreach (CurrencyStoreButtonController currencyButton in currencyButtonControllers)
        {
            if(currencyButton.currency == currencyStoreModel.storeCurrency)
            {
                cachedStoreController = currencyButton;
                break;
            }
        }
        
        // Close is refused until WaitForAnimation sets this back to true after 0.35 seconds.
        entryAnimationDone = false;

        if (cachedStoreController != null)
        {
            cachedStoreController.DisplayStoreLogic(true, currencyStoreModel.onSuccessCallback);
        }
        StartCoroutine(WaitForAnimation(0.35f));
    }

    void Start()
    {
        // The input blocker stays on from Start until CloseRoutine finishes.
        userInputBlocker.SetActive(true);
    }

    /// <summary>
    /// Clears every popup before asking the world map UI to open the full store.
    /// </summary>
    public void GoToStore()
    {
        PopupManager.ClearAllPopUps();
        DisposableSingleton<WorldMapUIManager>.instance.StoreButtonLogic();
    }

    private IEnumerator WaitForAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        entryAnimationDone = true;
    }

    public void Close()
    {
        Close(false);
    }

    public override void Close(bool fromBackButton = false)
    {
        // Returning early during the entry delay, or while a close is already in progress, keeps
        // the callbacks and the close sound from running twice.
        if (!entryAnimationDone || isClosing)
        {
            return;
        }

        if (gameObject == null)
        {
            Log.Warning("Closing currency store with no game object?!?! Returning.");
            return;
        }

        isClosing = true;

        if (currencyStoreModel.onCancelCallback != null)
        {
            Log.Debug("Calling onCancelCallback...");
            currencyStoreModel.onCancelCallback();
        }
        
        // The blur is also hidden when the model asks for it through forceHideBlur.
        // CurrencyButtonGroupController sets that from ScreenIdle when it replaces a popup.
        if (shouldCloseBlurBackground || (popUpModel != null && currencyStoreModel.forceHideBlur))
        {
            if (DisposableSingleton<WorldMapUIManager>.instance != null)
            {
                DisposableSingleton<WorldMapUIManager>.instance.HideBlurBackground();
            }
            
            shouldCloseBlurBackground = false;
        }
        
        if (Singleton<AudioFactory>.instance != null)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2127");
        }
        
        // Clearing the tracked popup here stops the next currency button press from being treated
        // as a toggle of this closed store.
        DisposableSingleton<CurrencyButtonGroupController>.instance.CleanCurrentCurrencyStorePopUpRef();
        
        StartCoroutine(CloseRoutine());
    }

    /// <summary>
    /// The popup closes only after the store's hide animation wait finishes; with no matching store
    /// it closes at once.
    /// </summary>
    private IEnumerator CloseRoutine()
    {
        if (cachedStoreController != null)
        {
            yield return StartCoroutine(cachedStoreController.CloseStore());
        }
        
        PopupManager.ClosePopup(popUpModel);
        
        if (userInputBlocker != null)
        {
            userInputBlocker.SetActive(false);
        }
    }
}
