/*
 * Base MonoBehaviour for each scene's root controller. On Awake it binds to the scene model that
 * SceneTransitionManager has just made current, and that model's destroy event later removes this
 * scene's object. Escape presses go through OnBackButton, whose guards decide whether the manager
 * pops back a scene or asks to quit.
 */
using System;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    protected float lastClickTime;
    private bool _destroyed;
    protected SceneModel sceneModel;

    public bool destroyed
    {
        get { return _destroyed; }
        set { _destroyed = value; }
    }

    public virtual void Awake()
    {
        Singleton<InitializationManager>.Instantiate();
        sceneModel = SceneTransitionManager.currentSceneModel;
        sceneModel.ModelDestroyEvent += Destroy;
        SceneTransitionManager.RegisterSceneController(this);
        Singleton<EventInputSystem>.instance.InitInputSystem();
    }

    protected virtual void Update()
    {
        // Checking the model ignores Escape in an old scene that still exists while the next one
        // loads additively.
        if (Input.GetKeyDown(KeyCode.Escape) && sceneModel == SceneTransitionManager.currentSceneModel)
        {
            OnBackButton();
        }
    }

    protected virtual void Destroy()
    {
        destroyed = true;
        UnityEngine.Object.Destroy(gameObject);
        sceneModel.ModelDestroyEvent -= Destroy;
    }

    public virtual void OnBackButton()
    {
        Log.Debug("SceneController OnBackButton");

        if (Singleton<CurtainManager>.instance.controller.IsCurtainActive())
        {
            return;
        }

        if (PopupManager.TotalPopupCount > 0)
        {
            return;
        }

        // Debounce: after a press accepted at 10.0 s, one at 10.5 s is ignored and one at 10.8 s
        // goes through.
        if (Time.time - lastClickTime < 0.75f)
        {
            return;
        }
        lastClickTime = Time.time;
        OnBackButtonRedirect();
    }

    protected virtual void OnBackButtonRedirect()
    {        
        if(!Singleton<SceneTransitionManager>.instance.PopScene())
        {
            Singleton<SceneTransitionManager>.instance.ConfirmQuitApplication();
        }
    }
}
