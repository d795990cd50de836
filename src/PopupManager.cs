/* A popup is any object that depends on:
     * Their creation and destruction is dynamic (PopupController instances)
     * They can be displayed on hierarchy.
     * PopupManager will only allow 1 pop up visible at the time.
*/
#if DEBUG_PROCESS
#define DEBUG_ON
#endif

using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsibilities:
/// Keep a FIFO stack of pop-ups (only one actually unconcealed at a time)
/// Give account of currently displayed pop up
/// Show next stacked popup in hierarchy when done with the current.
/// This is a static class for calling comfot. The controllers are handled by an instance that we never reference.
/// This class is implemented using a String builder pattern to ensure correct queueing. This is done in memory and should not be time prohibitive.
/// It's helpful to identifying if something is wrong on the construction when something happens during the close.
/// </summary>
public class PopupManager
{
    class PopupHolder
    {
        public PopupDataModel model;
        public PopupController popupController;
        public bool destroy; // it is true when it's registered to be destroyed while another popup opening is pending, 

        public PopupHolder(PopupDataModel _model)
        {
            this.model = _model;
        }
    }
        
    static Queue<PopupHolder> pendingPopupsQueue = new Queue<PopupHolder>();    //Queue of pop-ups that hasn't been added
    static Stack<PopupController> displayedPopUpsStack = new Stack<PopupController>();    // for Back Button Validation Specifically, need to be sure  that we close the most recent open.
    static List<PopupHolder> popups = new List<PopupHolder>();

    public static bool itsRebooting = false;

    static bool _acting = false;

    private static Dictionary<int, GameObject[]> hideableGameObjects = new Dictionary<int, GameObject[]>();

    public static int ActivePopupCount
    {
        get
        {
            return popups.Count;
        }
    }

    public static int TotalPopupCount
    {
        get
        {
            return popups.Count + pendingPopupsQueue.Count;
        }
    }

    static bool lockShowPopups
    {
        get { return _acting; }
        set { _acting = value; }
    }

    public static PopupDataModel currentPopupModel
    {
        get
        {
            if (popups.Count > 0)
            {
                return popups[popups.Count - 1].model;
            }

            Log.Warning("PopupManager, Can't find currentPopupModel.");
            return null;
        }
    }

#region methods
    public static void ShowPopup( PopupDataModel popupModel  )
    {
        if ( itsRebooting )
        {
            Log.Warning("Not showing popup {0} because it's rebooting.", popupModel.scene.ToString());
            return;
        }

        PopupHolder popup = new PopupHolder(popupModel);
        
        if ( !lockShowPopups )
        {
            if (TotalPopupCount == 0 || TotalPopupCount > 0 && currentPopupModel != null && currentPopupModel.allowsNewPopups)
            {
                ShowPopupActual(popup);
                return;
            }
        }

        pendingPopupsQueue.Enqueue( popup );
    }

    static void ShowPopupActual(PopupHolder popupHolder)
    {
        lockShowPopups = true;

        popups.Add(popupHolder);
        PopupSceneRegistry scene = popupHolder.model.scene;
        HandleShowingPopupSideEffects(scene);
    }

    static void UpdateHideableGameObjects()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Hideable");
        if (gos == null || gos.Length == 0) return;

        var id = SceneTransitionManager.currentSceneController.GetInstanceID();
        if(!hideableGameObjects.ContainsKey(id))
        {
            hideableGameObjects.Add(id, gos);
        }
        else
        {
            var existing_gos = hideableGameObjects[id];
            if (existing_gos == null)
            {
                hideableGameObjects.Add(id, gos);
                return;
            }

            var combined_gos = existing_gos.Concat(gos).Distinct().ToArray();
            hideableGameObjects[id] = combined_gos;
        }
    }

    static void HandleShowingPopupSideEffects(PopupSceneRegistry scene)
    {
        //Make first popup add blur to background
        if (popups.Count == 1)
        {
            if (WorldMapUIManager.instance != null)
            {
                WorldMapUIManager.instance.ShowBlurBackground();
            }

            if (SceneTransitionManager.currentSceneController != null)
            {
                UpdateHideableGameObjects();
                GameObject[] gos = hideableGameObjects.TryGetValue(SceneTransitionManager.currentSceneController.GetInstanceID());
                if (gos != null && gos.Length > 0)
                {
                    foreach (GameObject go in gos)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }

        if (MiniGameRealTime.instance != null)
        {
            MiniGameRealTime.instance.timeScale = 0;
        }

        //Open back (raise our tide)
        Application.LoadLevelAdditiveAsync( scene.ToString() );
    }

    ///<summary>
    /// This way, PopupController loads an empty gameObject in his awake, and the showPopup just adds the content that requires this empty gameObject
    /// KEEP OUR REFERENCES
    /// </summary>
    public static void RegisterPopupController( PopupController controller, bool pushIntoStack = true )
	{
        if (controller == null)
            Log.Error("PopupManager.RegisterPopupController null reference (a): {0}", controller);
        if (controller.camera == null)
            Log.Warning("PopupManager.RegisterPopupController.Camera null reference (b): {0}", controller);

        if (popups.Count == 0)
        {
            Log.Error("PopupManager.RegisterPopupController.popups (popupHolders) is empty !" );
            return;
        }

        PopupHolder ph = popups[popups.Count - 1];
        ph.popupController = controller;

        if ( pushIntoStack )
        {
            // order for back button events (can't get from active. it's episkey not everybody is there.)
            displayedPopUpsStack.Push( ph.popupController );
        }
            
        lockShowPopups = false;

        //let the controller do the sorting stuff
        popups.Sort(delegate(PopupHolder x, PopupHolder y)
        {
            if (x.popupController == null || y.popupController == null)
            {
                Log.Error("PopupManager.RegisterPopupController null reference (2) {0}", controller);
                return 0;
            }
            if (x.popupController.camera == null || y.popupController.camera == null)
            {
                Log.Warning("PopupManager.RegisterPopupController null reference (3) {0}", controller);
                return 0;
            }
            return (int)(x.popupController.camera.depth - y.popupController.camera.depth);
        });

        if ( ph.model.allowsNewPopups && pendingPopupsQueue.Count > 0 )
        {
            ProcessPendingPopupsQueue();
        }
	}

	public static void RegisterPopupDisposed()
	{
        lockShowPopups = false;
        if (pendingPopupsQueue.Count > 0)
        {
            ProcessPendingPopupsQueue( );
        }
	}

    static void ProcessPendingPopupsQueue( )
    {
        PopupHolder popupHolder = pendingPopupsQueue.Dequeue( );
        if ( popupHolder.destroy && !popups.Contains( popupHolder ) )
        {
            // Closed directly since its close was queued: nothing left to destroy.
            RegisterPopupDisposed( );
        }
        else if ( popupHolder.destroy )
        {
            // Destroy being requested while we were still showing the same popup.
            ClosePopupActual( popupHolder );
        }
        else
        {
            ShowPopupActual ( popupHolder );            
        }        
    }

    /// <summary>
    /// DESTROY THE popupController
    /// ONLY PopupManager has the power
    /// </summary>
	public static void ClosePopup(PopupDataModel popupModel)
	{
        PopupHolder popupHolder = popups.Find(x => ReferenceEquals(x.model, popupModel));
        if ( popupHolder == null )
        {
            Log.Warning("PopupManager.DestroyPopup: The given model was not found.");
            return;
        }

        if ( !lockShowPopups )
        {
            //lock and destroy popup
            ClosePopupActual( popupHolder );
            return;
        }

        //Please give me a chance to show my popup and then kick the bucket
        if ( !pendingPopupsQueue.Contains(popupHolder) )
        {
            popupHolder.destroy = true;
            pendingPopupsQueue.Enqueue( popupHolder );
        }
        else
        {
            Log.Warning("This popup is already being processing, discarding.");
        }
    }


    //It'll hide active popup, and call the model's destroy handler.
    static void ClosePopupActual(PopupHolder ph)
    {
        lockShowPopups = true;

        popups.Remove(ph);

        if (displayedPopUpsStack.Count > 0 && displayedPopUpsStack.Peek().Equals(ph.popupController))
        {
            displayedPopUpsStack.Pop ( );
        }
        
        if ( TotalPopupCount == 0 )
        {
            if ( WorldMapUIManager.instance != null )
            {
                WorldMapUIManager.instance.HideBlurBackground();
            }

            if (SceneTransitionManager.currentSceneController != null)
            {
                GameObject[] gos = hideableGameObjects.TryGetValue(SceneTransitionManager.currentSceneController.GetInstanceID());
                if (gos != null && gos.Length > 0)
                {
                    foreach (GameObject go in gos)
                    {
                        go.SetActive(true);
                    }
                }
            }
        }

        ph.model.DestroySceneGO();

        if (MiniGameRealTime.instance != null && TotalPopupCount == 0 )
        {
            MiniGameRealTime.instance.timeScale = 1;
        }
    }

    public static void ClearAllPopUps()
    {
        var pendingPopups = pendingPopupsQueue.ToArray();
        pendingPopupsQueue.Clear();
        foreach ( var popupHolder in pendingPopups )
        {
            ClosePopup( popupHolder.model );
        }

        for ( int i = popups.Count - 1; i > -1; i -- )
        {
            var popupHolder = popups[i];
            ClosePopup( popupHolder.model );
        }

        displayedPopUpsStack.Clear();
    }

    public static bool CloseCurrentPopUpScene(bool fromBackButton = false)
    {
        if ( displayedPopUpsStack.Count > 0 )
        {
            PopupController popupController = displayedPopUpsStack.Peek();

            if (!popupController.EntryAnimationDone)
            {
                return true;
            }
        
            popupController = displayedPopUpsStack.Pop( );

            popupController.Close(fromBackButton);
            return true;
        }
        return false;
    }

    public static bool IsPopUpShown<T>()
    {
        foreach ( var controller in displayedPopUpsStack )
        {
            if ( controller is T )
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
