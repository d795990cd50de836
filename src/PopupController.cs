/*
 * Base MonoBehaviour for a popup scene. A subclass calls Init, which takes
 * PopupManager.currentPopupModel, subscribes Dispose to the model's destroy event, and registers
 * with PopupManager, which releases the show lock. Init then sets camera depth and canvas order
 * from popupId. Close hands the model back to PopupManager. Once the manager fires DestroySceneGO,
 * Dispose destroys the object and calls RegisterPopupDisposed so queued popups continue.
 */
using UnityEngine;

using System.Collections;

public class PopupController : MonoBehaviour
{
    [SerializeField] protected Canvas popupCanvas;

    /// <summary>
    /// Example: popupId 3 gives a depth of 53 for a regular popup and 83 for a system popup.
    /// </summary>
    protected static int cameraDepthDelta = 50;
    protected static int systemCameraDepthDelta = 80;    //System popups are displayed above regular popups

    /// <summary>
    /// Defaults to false, and nothing in this class sets it.
    /// </summary>
    protected bool isSystemPopUp;

    protected PopupDataModel popUpModel;
    /// <summary>
    /// While false, CloseCurrentPopUpScene swallows back presses for this popup.
    /// </summary>
    protected bool entryAnimationDone = true;

    public bool EntryAnimationDone
    {
        get
        {
            return this.entryAnimationDone;
        }
    }

    /// <summary>
    /// Expects the popup just shown to be the last entry in PopupManager's list. It returns false
    /// when there is none. Passing pushIntoStack false keeps the popup out of back-button handling.
    /// </summary>
    protected bool Init(bool pushIntoStack = true)
    {
        this.popUpModel = PopupManager.currentPopupModel;
        if (popUpModel == null)
        {
            Log.Error("PopupController: No model, returning" );
            return false;
        }

        this.popUpModel.ModelDestroyEvent += Dispose;
        PopupManager.RegisterPopupController( this, pushIntoStack );
        AdjustCameraAndPosition();
        return true;
    }
        
    /// <summary>
    /// Looks up the Camera on every access: its own Camera first, then the first child Camera
    /// including inactive ones, otherwise null.
    /// </summary>
    public Camera camera
    {
        get
        {
            if (GetComponent<Camera>() != null)
            {
                return GetComponent<Camera>();
            }
            else
            {
                Camera[] cameras = gameObject.GetComponentsInChildren<Camera>(true);

                // Assume the first one is the right one in case there are several. Using tags has more hassle.
                if (cameras != null && cameras.Length > 0)
                {
                    return cameras[0];
                }
            }

            return null;
        }
    }

    void AdjustCameraAndPosition()
    {
        //Adjust depth of the cameras
        if (camera != null)
        {
            camera.depth = isSystemPopUp ? systemCameraDepthDelta + popUpModel.popupId : cameraDepthDelta + popUpModel.popupId;
        }
        else
        {
            Log.Warning("Camera NULL on pop Up " + popUpModel.scene.ToString());
        }

        //Adjust canvas' popups' UI
        if (popupCanvas != null)
        {
            // Uses the same popupId, so later popups draw above earlier ones.
            popupCanvas.sortingOrder = popUpModel.popupId;
        }
        else
        {
            Log.Warning("popupCanvas NULL on pop Up " + popUpModel.scene.ToString());
        }
    }

    public virtual void Close(bool fromBackButton = false)
    {
        PopupManager.ClosePopup(popUpModel);
    }

    public virtual void Dispose()
    {
        StartCoroutine(DisposeRoutine());
    }

    IEnumerator DisposeRoutine()
    {
        if (this.gameObject != null)
        {
            //Destroy this object and all its children
            MonoBehaviour.Destroy(this.gameObject);
        }
        
        // Unsubscribes and notifies the manager, which releases the lock and processes the next
        // queued popup.
        this.popUpModel.ModelDestroyEvent -= Dispose;
        PopupManager.RegisterPopupDisposed();

        yield break;
    }

}
