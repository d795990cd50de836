/*
 * Singleton that moves the game between scenes by loading the next scene additively and then
 * destroying the old one through its SceneModel. Requests from GoToScene or PopScene go into a
 * static queue. The first request locks transitions and starts the TransferToNextScene coroutine,
 * which handles one model and then calls itself while more are queued. Back navigation follows the
 * chain of previous models that forward transitions link. Input is switched off during a
 * transition and on again at its end, and a spinner appears if loading takes longer than half a
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTransitionManager : Singleton<SceneTransitionManager>
{
    private float timeStart;

    /// <summary>
    /// Set when a transfer coroutine starts and cleared at its last step; while it is set, new
    /// requests are only queued.
    /// </summary>
    private bool lockTransitions;
    public bool LockTransitions
    {
        get { return lockTransitions; }
    }

    /// <summary>
    /// This flag is for handle a scene that some of its content is drawn dinamically in order to hide it.
    /// For example; the mission map needs several milliseconds to render all the levels
    /// For this case, this flag can be used for "hold" the scene transition a little bit more (until the scene is again completely rendered)
    /// </summary>
    private bool newSceneIsHoldingTheLoadingScene;


    private static SceneRegistry _currentScene;

    public static SceneRegistry currentScene
    {
        get
        {
            return _currentScene;
        }
        set
        {
            _currentScene = value;
        }
    }

    /// <summary>
    /// Shared by all callers; filled by InternalGoToScene and drained by TransferToNextScene one
    /// model per pass.
    /// </summary>
    private static Queue<SceneModel> pendingModels = new Queue<SceneModel>();

    private SceneModel oldSceneModel;

    private static SceneModel _currentSceneModel ;
    /// <summary>
    /// The getter creates an empty SceneModel on first access, so readers such as
    /// SceneController.Awake get an object even before the first transition.
    /// </summary>
    public static SceneModel currentSceneModel
    {
        get
        {
            if (_currentSceneModel == null)
            {
                _currentSceneModel = new SceneModel();
            }
            return _currentSceneModel;
        } 
        set
        {
            _currentSceneModel = value;
        }
    }

    private static SceneController _currentSceneController = null;
    public static SceneController currentSceneController
    {
        get { return _currentSceneController ; }
    }

    /// <summary>
    /// Called from SceneController.Awake, so it points at the controller of the most recently
    /// awakened scene.
    /// </summary>
    public static void RegisterSceneController(SceneController sc)
    {
        _currentSceneController = sc;
    }

    #region isAbleToGoBack logic
    public bool isAbleToGoBack
    {
        get 
        {
            if (Singleton<CurtainManager>.instance.curtainStatus != CurtainManager.CurtainStatus.HIDDEN)
            {
                return false;
            }

            if (currentSceneModel != null)
            {
                SceneModel preSceneModel = currentSceneModel.GetPreviousSceneModel();
                if (preSceneModel == null)
                {
                    return Singleton<CurtainManager>.instance.curtainStatus == CurtainManager.CurtainStatus.HIDDEN;
                }
                return true;
            }

            return false;
        }
    }
    #endregion

    /// <summary>
    /// We have a queue of scenes to be loaded. This method is to discard scenes that are already waiting inside.
    /// </summary>
    private bool SceneModelAlreadyPending(SceneModel scnM)
    {
        // Called after the model was dequeued, so Peek sees the next waiting request, not this
        // one. Only the head of the queue is compared: with requests A, B, A, the first A is
        // checked against B and still runs. A request for the scene that is already current is
        // also caught.
        if (currentSceneModel.scene == scnM.scene)
        {
            return true;
        }
        if (pendingModels.Count > 0 && pendingModels.Peek().scene == scnM.scene)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Transitions to the scene.
    /// </summary>
    /// <param name="scnModel">Scn model.</param>
    /// <param name="scene">Scene.</param>
    public void GoToScene(SceneModel scnModel, SceneRegistry scene)
    {
        // A model without a scene takes the argument. A model that already names another scene
        // keeps its own, and only a warning is logged.
        if (scnModel.scene == SceneRegistry._NULL)
        {
            scnModel.scene = scene;
        }
        else if (scnModel.scene != scene)
        {
            Log.Warning("Different scenes defined in GoToScene parameter: ({0}) and in SceneModel: ({1}) !", scene, scnModel.scene);
        }
        Singleton<SceneTransitionManager>.instance.InternalGoToScene(scnModel);
    }

    /// <summary>
    /// Transitions to the scene.
    /// </summary>
    /// <param name="scnModel">Scn model.</param>
    public void GoToScene(SceneModel scnModel)
    {
        if (scnModel.scene == SceneRegistry._NULL)
        {
            // Logs but still queues the model.
            Log.Error("Scene not defined in SceneModel!");
        }
        Singleton<SceneTransitionManager>.instance.InternalGoToScene(scnModel);
    }

    /// <summary>
    /// Transitions to the scene.
    /// </summary>
    /// <param name="sceneR">Scene.</param>
    public void GoToScene(SceneRegistry sceneR)
    {
        SceneModel scnModel = new SceneModel();
        scnModel.scene = sceneR;
        Singleton<SceneTransitionManager>.instance.InternalGoToScene(scnModel);
    }

    /// <summary>
    /// Go to the previous scene if there is any.
    /// </summary>
    public bool PopScene()
    {
        if (isAbleToGoBack)
        {
            // isAbleToGoBack only checks the curtain here, so a missing previous model is handled
            // by this check and reported as false, which lets SceneController fall back to the
            // quit dialog.
            SceneModel preSceneModel = currentSceneModel.GetPreviousSceneModel();
            if (preSceneModel != null)
            {
                // Marks the target so TransferToNextScene keeps its existing previous link instead
                // of pointing it back at the scene being left.
                preSceneModel.isGoingBack = true;
                Singleton<SceneTransitionManager>.instance.InternalGoToScene(preSceneModel);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Internals the transition.
    /// </summary>
    /// <param name="scnModel">Scn model.</param>
    private void InternalGoToScene(SceneModel scnModel)
    {
        // With popups open, input is left on here; TransferToNextScene turns it off only after the
        // last popup closes.
        if (Singleton<EventInputSystem>.instance.eis != null && PopupManager.TotalPopupCount == 0)
        {
            Singleton<EventInputSystem>.instance.DisableEventSystem();
        }

        pendingModels.Enqueue(scnModel);
        // If a transfer is already running, the model just waits in the queue, and the running
        // coroutine picks it up at its end.
        if (!lockTransitions)
        {
            lockTransitions = true;
            StartCoroutine(TransferToNextScene());
        }
        else
        {
            Log.Warning("Trying to Go to Scene with lockTransitions activated!! Target scene: " + scnModel.scene);
        }
    }

    #region Transition Methods

    /// <summary>
    /// Transfer the scene to the next one.
    /// </summary>
    private IEnumerator TransferToNextScene()
    {
        SceneModel nextModel = pendingModels.Dequeue();

        // Skips a request whose scene is already current or matches the next queued one; a model
        // whose scene is _NULL is never skipped.
        if (SceneModelAlreadyPending(nextModel) && nextModel.scene != SceneRegistry._NULL)
        {
            Log.Warning("The current scene model {0}, is already being processed", nextModel);
        }
        else
        {
            if (PopupManager.TotalPopupCount > 0)
            {
                Log.Debug("there are at least one Popup, wait..");
                // Polls once per frame until every popup is closed.
                while (PopupManager.TotalPopupCount > 0)
                {
                    yield return null;
                }
                Singleton<EventInputSystem>.instance.DisableEventSystem();
            }

            timeStart = Time.time;

            Application.backgroundLoadingPriority = ThreadPriority.Low;
            // Started by name so that StopCoroutine with the same string in
            // StopWaitingForTooMuchTimeControl can stop it.
            StartCoroutine("WaitingForTooMuchTimeControlCR");

            //override the next one if we are going back
            if (nextModel.isGoingBack)
            {
                Log.Debug("Transition going back! , actualSceneModel: {0}, nextModel.preScene: {1}", currentSceneModel.scene, nextModel.scene);
            }
            else
            {
                // Forward step: links the outgoing model as previous; SceneModel substitutes that
                // model's own previous when its keepOnHistory is false.
                nextModel.SetPreviosSceneModel(currentSceneModel);
            }

            //update new scene, old scene
            UpdateNewCurrentSceneModel(nextModel);

            float beginTime = Time.realtimeSinceStartup;
			Log.Debug("TransferToNextScene: going to " + nextModel.scene.ToString());
            // The model was made current just before this load, so the new scene's
            // SceneController.Awake reads nextModel and the old controller stops reacting to
            // Escape. The scene is loaded by the enum member's name, which must match a scene name
            // in the build.
            AsyncOperation async = Application.LoadLevelAdditiveAsync(nextModel.scene.ToString());
            yield return async;
			Log.Debug("TransferToNextScene: finish loading for " + nextModel.scene.ToString());

            // oldSceneModel was captured by UpdateNewCurrentSceneModel. Destroying it raises its
            // ModelDestroyEvent, which runs the old controller's Destroy only now that the new
            // scene is loaded.
            nextModel.SetWhereIComeFrom(oldSceneModel.scene);
            oldSceneModel.DestroySceneGO();


            //If the scene model must clear the history, put explicitly this scene the previous model to null
            if (SceneTransitionRegistry.ClearHistory(nextModel.scene))
            {
                // Scenes listed in SceneTransitionRegistry.ClearHistory start a new history, so
                // back navigation cannot go past them.
                nextModel.SetPreviosSceneModel(null);
            }

            // The transfer, with the spinner watchdog still running, stays here until the new
            // scene calls ReleaseLoadingScene.
            while (newSceneIsHoldingTheLoadingScene)
            {
                yield return null;
            }

            float endTime = Time.realtimeSinceStartup;

            // The difference is in seconds and is logged in milliseconds, for example 0.42 s logs
            // as 420 ms.
            Log.Debug("Scene {0}, LoadAsync in: {1}ms", nextModel.scene.ToString(), (endTime - beginTime) * 1000.0f);

            StopWaitingForTooMuchTimeControl();

            Application.backgroundLoadingPriority = ThreadPriority.Normal;
        }

        if (pendingModels.Count > 0)
        {
            Log.Warning("pendingModels.Count > 0 ! Try to avoid heavy scene transitions calls.");
            yield return 0;
            // Runs the next queued model as a nested coroutine and waits for it. lockTransitions
            // stays true until it returns; the nested run also clears the lock and turns input on,
            // and this outer run then does both again.
            yield return StartCoroutine(TransferToNextScene());
        }
        yield return 0;
        lockTransitions = false;
        Singleton<EventInputSystem>.instance.EnableEventSystem();
    }

    private void UpdateNewCurrentSceneModel(SceneModel nextModel)
    {
        // Keeps the outgoing model so it can be destroyed after the new scene has loaded.
        oldSceneModel = currentSceneModel;
        currentScene = nextModel.scene;
        currentSceneModel = nextModel;
    }

    #endregion

    public void ReleaseLoadingScene()
    {
        newSceneIsHoldingTheLoadingScene = false;
    }

    #region Controllers Methods
    public void ConfirmQuitApplication()
    {
        string title, message;
        title = Singleton<AppLocalization>.instance.Get("quitApp_title");
        message = Singleton<AppLocalization>.instance.Get("quitApp_message");

        // OK quits and Cancel has no action; the popup uses the InfoTestPopup scene.
        PopupManager.ShowPopup(PopupModelBuilder.CancelOk(title, message, delegate { QuitUtility.Quit(); }, null, PopupSceneRegistry.InfoTestPopup));
    }

    private void StopWaitingForTooMuchTimeControl()
    {
        StopCoroutine("WaitingForTooMuchTimeControlCR");
        Singleton<SpinnerManager>.instance.Hide();
    }

    private IEnumerator WaitingForTooMuchTimeControlCR()
    {
        // No spinner when a curtain already covers the transition.
        if (Singleton<CurtainManager>.instance.controller.IsCurtainActive())
        {
            yield break;
        }

        //wait until 0.5 seconds to show the spinner
        while (Time.time - timeStart < 0.5f)
        {
            yield return null;
        }
        // Reached only if loading runs past 0.5 s from timeStart. A transfer that finishes in 0.3
        // s stops this coroutine first, and Hide is then called without a Show before it.
        Singleton<SpinnerManager>.instance.Show();
    }
    #endregion

}
