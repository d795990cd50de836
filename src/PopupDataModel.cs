using UnityEngine;

/// <summary>
/// Base data for every pop-up: its stacking id, its scene, and the flags that control queueing and
/// the back button.
/// </summary>
public class PopupDataModel
{
    private int _popupId;   //The value to determine order on z-axis
    private PopupSceneRegistry _scene;
    private bool _allowsNewPopups;

    public event SceneModelDestroyHandler ModelDestroyEvent;

    public bool addDismissButton;
    public bool ignoreBackButton;
	public bool backButtonTriggersRightAction;
    public bool systemPopup;    //System popup will show above regular popups

    public PopupDataModel()
    {
        // The id is one more than the shown plus pending pop-ups, e.g. 2 shown and 1 pending gives
        // 4; ids can repeat after closes.
        _popupId = PopupManager.TotalPopupCount + 1;
    }

    public int popupId
    {
        get
        {
            return this._popupId;
        }
    }

    public PopupSceneRegistry scene
    {
        get { return _scene; }
        set
        {
            _scene = value;
        }
    }

    /// <summary>
    /// When true, a new pop-up may open on top of this one instead of waiting in the queue.
    /// </summary>
    public bool allowsNewPopups
    {
        get
        {
            return _allowsNewPopups;
        }
        set
        {
            _allowsNewPopups = value;
        }
    }

    /// <summary>
    /// Raises the destroy event, which each registered controller answers by destroying its scene
    /// object.
    /// </summary>
    public void DestroySceneGO()
    {
        //Notify that this popup was closed (remove objects from memory)
        if (ModelDestroyEvent != null)
        {
            ModelDestroyEvent();
        }
    }
}
