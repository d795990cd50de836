/*
 * Generic info popup with up to two labelled buttons and an optional dismiss button. Awake marks
 * it as a system popup, reads the InfoPopupDataModel and forces the event input system on,
 * remembering whether it was off so Close can turn it off again. configurePopupElements copies
 * non-empty model texts and hides any button whose label is missing. The left, right and dismiss
 * buttons close the popup through PopupManager and then run the model's actions. Escape presses in
 * Update go to OnBackButton, which picks one of these buttons by a fixed priority.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; // Text and Button
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Loads a generic popup
/// </summary>
public class InfoTestPopupController : PopupController
{
    // INSPECTOR REFS

    public Text title;
    public Text message;
    public Button leftButton;
    public Text leftLabel;
    public Button rightButton;
    public Text rightLabel;
    public Button dismissButton;

    protected InfoPopupDataModel infoPopupModel;
    public Image popupBackground;

    public Canvas canvas;

    /// <summary>
    /// Time of the last accepted back press, used by the 0.75-second debounce in OnBackButton.
    /// </summary>
    float lastClickTime;

    bool wasEventInputDisabled = false;

    /// <summary>
    /// Shared by all instances; Close lowers it for popups that have a background and clamps it at
    /// zero.
    /// </summary>
    static int popupBackgroundCounter = 0;

    public void Awake()
    {
        isSystemPopUp = true;
        Init();
        infoPopupModel = popUpModel as InfoPopupDataModel;
        if (!Singleton<EventInputSystem>.instance.eis.enabled)
        {
            wasEventInputDisabled = true;
            Singleton<EventInputSystem>.instance.eis.enabled = true;
        }
        configurePopupElements();
    }

    /// <summary>
    /// Logs the popup id every five seconds for as long as the coroutine runs; the loop has no exit
    /// of its own.
    /// </summary>
    IEnumerator _testingAmountOfControllers()
    {
        while( true)
        {
            yield return new WaitForSeconds(5);
            Log.Debug("PopupController # " + infoPopupModel.popupId);
        }
    }

    /// <summary>
    /// Texts are replaced only when both the component and the model string exist, so an empty
    /// model string keeps whatever the prefab shows.
    /// </summary>
    protected virtual void configurePopupElements()
    {

        if (title != null && !string.IsNullOrEmpty(infoPopupModel.title))
        {
            title.text = infoPopupModel.title;
        }

        if (message != null && !string.IsNullOrEmpty(infoPopupModel.message))
        {
            message.text = infoPopupModel.message;
        }

        if (leftLabel != null && !string.IsNullOrEmpty(infoPopupModel.leftLabel))
        {
            leftLabel.text = infoPopupModel.leftLabel;
        }

        if (rightLabel != null && !string.IsNullOrEmpty( infoPopupModel.rightLabel))
        {
            rightLabel.text = infoPopupModel.rightLabel;
        }

        // An empty left label hides the left button; otherwise an empty right label hides the
        // right one. With both labels empty only the left button is hidden.
        if (string.IsNullOrEmpty(infoPopupModel.leftLabel))
        {
            if (leftButton != null)
            {
                leftButton.gameObject.SetActive(false);
            }

            if (rightButton != null)
            {
            }
        }
        else if (string.IsNullOrEmpty(infoPopupModel.rightLabel))
        {
            if (rightButton != null)
            {
                rightButton.gameObject.SetActive(false);
            }

            if (leftButton != null)
            {
            }
        }

        // The dismiss button is shown only when the model asks for it and is hidden otherwise,
        // overriding its prefab state.
        if (infoPopupModel.addDismissButton && dismissButton != null)
        {
            dismissButton.gameObject.SetActive(true);
        }
        else if(dismissButton != null)
        {
            dismissButton.gameObject.SetActive(false);
        }
    }

    //
    // BUTTON LOGIC
    //
    public void Close()
    {
        Close(false);
    }

    /// <summary>
    /// Restores the input system's disabled state captured in Awake and, for back presses, runs
    /// OnBackButton before ClosePopup.
    /// </summary>
    public override void Close(bool fromBackButton = false)
    {
        if (popupBackground != null)
        {
            popupBackgroundCounter--;
            popupBackgroundCounter = System.Math.Max(0, popupBackgroundCounter);
        }

        if (wasEventInputDisabled)
        {
            Singleton<EventInputSystem>.instance.eis.enabled = false;
        }

        // if from back button, do OnBackButton too
        if (fromBackButton)
        {
            OnBackButton();
        }

        PopupManager.ClosePopup(popUpModel);
    }

    public virtual void OnLeftButton()
    {
        if (infoPopupModel == null)
        {
            Log.Warning("This model popUp is null. Is this right?");
            return;
        }

        // OnBackButton's fallback can reach this while the left button is hidden; the guard then
        // returns without closing.
        if (leftButton != null && !leftButton.gameObject.activeSelf)
        {
            return;
        }


        if (Singleton<AudioFactory>.instance != null)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2507");
        }
        // The popup is closed before the model's action runs, so the action always follows the
        // close request.
        PopupManager.ClosePopup(infoPopupModel);

        if (infoPopupModel.leftAction != null)
            infoPopupModel.leftAction();
        
    }

    public virtual void OnRightButton()
    {
        if (infoPopupModel == null)
        {
            Log.Warning("This model popUp is null. Is this right?");
            return;
        }

        // Same guard as the left button: a hidden right button ignores the call.
        if (rightButton != null && !rightButton.gameObject.activeSelf)
        {
            return;
        }
   
        if (Singleton<AudioFactory>.instance != null)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND2506");
        }
        PopupManager.ClosePopup(infoPopupModel);
        if (infoPopupModel.rightAction != null)
            infoPopupModel.rightAction();
    }

    public virtual void OnDismissButton()
    {
        PopupManager.ClosePopup(infoPopupModel);
    }
    public virtual void OnBackButton()
    {
        Log.Debug("PopupController OnBackButton");
        // Presses less than 0.75 seconds apart are dropped; Time.time is scaled game time, so it
        // does not advance while timeScale is 0.
        if (Time.time - lastClickTime < 0.75f)
        {
            return;
        }
        lastClickTime = Time.time;


        if (infoPopupModel != null && infoPopupModel.ignoreBackButton)
        {
            return;
        }

        // Priority: ignoreBackButton stops here, then dismiss, then a right action the model
        // routes back presses to, then whichever button is active, left first. Example: both
        // labels set, no dismiss button and no routing flag, so back acts as the left button.
        if (infoPopupModel != null && infoPopupModel.addDismissButton)
        {
            OnDismissButton();
        }
        else if (infoPopupModel.backButtonTriggersRightAction && infoPopupModel.rightAction != null)
        {
            OnRightButton();
        }
        else if (leftButton != null && leftButton.IsActive())
        {
            OnLeftButton();
        }
        else if (rightButton != null && rightButton.IsActive())
        {
            OnRightButton();
        }
        else
        {
            // default behavior - pressing back = pressing Left (if no button is active then press left)
            OnLeftButton();
        }
    }

    protected virtual void Update()
    {
        if (!Singleton<EventInputSystem>.instance.eis.enabled)
        {
            return;
        }

        // Only the popup whose model is PopupManager's current one reacts, so Escape acts on the
        // top popup alone.
        if (Input.GetKeyDown(KeyCode.Escape) && infoPopupModel == PopupManager.currentPopupModel)
        {
            OnBackButton();
        }
    }

    public void GotoMainMenu()
    {
        Singleton<SceneTransitionManager>.instance.GoToScene(SceneRegistry.MainMenuScene);
    }
}
