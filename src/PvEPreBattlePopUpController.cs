/*
 * Wraps the PvE pre-battle panel as a popup. On Awake it takes the stage selection model from the
 * popup base, gives it and itself to the inner MissionsPreBattlePopUpController, shows the blur
 * background if it is not already shown, and wires the top bar's back button to close. Closing
 * hides the blur and back button, shows the bottom UI, plays a sound and removes the popup.
 */
using UnityEngine;

public class PvEPreBattlePopUpController : PopupController
{
    public MissionsPreBattlePopUpController missionsPreBattlePopUpController;

    protected PvEStageSelectionModel pvEStageSelectionModel;

    private void Awake()
    {
        Init(true);
        pvEStageSelectionModel = popUpModel as PvEStageSelectionModel;

        DisposableSingleton<TopBarController>.instance.ShowBackButton(delegate ()
        {
            if (DisposableSingleton<WorldMapUIManager>.instance != null)
            {
                DisposableSingleton<WorldMapUIManager>.instance.shouldCloseBlurBackground = true;
            }

            Close();
        },
        false);

        // Must happen before the inner controller's Start, which reads this model.
        missionsPreBattlePopUpController.model = pvEStageSelectionModel;

        if (!DisposableSingleton<WorldMapUIManager>.instance.isShowingBlurBackground)
        {
            DisposableSingleton<WorldMapUIManager>.instance.ShowBlurBackground();
        }

        missionsPreBattlePopUpController.SetPopUpController(this);
    }

    public void Close()
    {
        Close(false);
    }

    public override void Close(bool fromBackButton = false)
    {
        DisposableSingleton<WorldMapUIManager>.instance.HideBlurBackground();
        DisposableSingleton<WorldMapUIManager>.instance.ShowBottomUIElements(true);
        if(Singleton<AudioFactory>.instance != null)
        {
            Singleton<AudioFactory>.instance.PlaySfx("SND6021");
        }
        DisposableSingleton<TopBarController>.instance.HideBackButton(true);
        
        PopupManager.ClosePopup(popUpModel);
    }

    
}
