/*
 * Drives app startup in two phases on a Unity singleton. Awake sets frame rate and screen sleep,
 * caches the data paths and starts BootSequence. BootSequence creates the singletons in dependency
 * order, connects the data model through WorkQueue, loads local data, plays splash music and waits
 * for an access token before moving to BootReady. GoOnline later runs OnlineSequence, which covers
 * Facebook init, session connect and more managers, then moves to OnlineReady. Each state change
 * reaches subscribers through stateChanged, and ExecuteOnState builds on that to run a callback
 * once a given state is reached.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

using LCDSDK.Internal;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

using LCDSDK;
using LocalDataModel;

public class InitializationManager : Singleton<InitializationManager>
{
    /// <summary>
    /// Applied to Application.targetFrameRate in Awake.
    /// </summary>
    const int TARGET_FRAME_RATE = 60;

    /// <summary>
    /// Static copies of the Application paths; both are null until Awake runs.
    /// </summary>
    public static string persistentDataPath;
    public static string streamingAssetsPath;

    /// <summary>
    /// Filled by DataModelConnect only when the config read succeeds.
    /// </summary>
    public int dataModelVersion;
    public string dataModelHash;
    /// <summary>
    /// Always stored with a trailing '/', so callers can append file names directly.
    /// </summary>
    public string dataModelAssetUrl;

    public bool fbInitialized;

    public delegate void DataModelUpdatedHandler();
    /// <summary>
    /// Raised at the end of DataModelCacheData, and only after the cache step succeeds.
    /// </summary>
    public event DataModelUpdatedHandler DataModelUpdated;

    /*******************************************************
     * Public structures
     *******************************************************/
        public enum State
        {
            /// <summary>
            /// Declaration order matters: ExecuteOnState compares states with &lt;=, so Booting
            /// &lt; BootReady &lt; OnlineReady, and reordering changes which callbacks fire.
            /// </summary>
            Booting,
            BootReady,
            OnlineReady,
        }

        public enum StartupStep : int
        {
            UnbundleDataModel,
            ConnectDataModel,
            UncacheUserProfile,
            RequestToken,
            UpdateDataModel,
            AuthorizeToken,
            Login,
            OfflineTutorial,
            Done
        }

        /// <summary>
        /// Starts at Booting. PrepareToGoOnlineAgain can move it back to BootReady without
        /// notifying anyone.
        /// </summary>
        private State currentState = State.Booting;
        
        public delegate void StateChangedHandler( State currentState );
        /// <summary>
        /// Private backing delegate. Subscribers reach it only through the stateChanged accessors.
        /// </summary>
        private event StateChangedHandler _stateChanged;
    /*******************************************************
     * Services
     *******************************************************/
        public event StateChangedHandler stateChanged
        {
            add
            {
                _stateChanged += value;
                // A new subscriber is called at once with the current state, so it never misses
                // the state it joined in.
                value( this.currentState );
            }
            remove
            {
                this._stateChanged -= value;
            }
        }
        

    /*******************************************************
     * Availability services
     *******************************************************/
    public State CurrentState
    {
        get
        {
            return this.currentState;
        }
    }

    /// <summary>
    /// Stores the new state, then calls every subscriber synchronously on the calling frame and
    /// logs how long they took.
    /// </summary>
    private void OnStateChanged( State newState )
    {
        Log.Info("InitializationManager: State changed to: {0}", newState.ToString());
        Log.Info("SessionManager: State : {0}", SessionManager.instance.connectedState.ToString());
        
        this.currentState = newState;

        if (_stateChanged != null)
        {
            var sw = Stopwatch.StartNew();
            Log.Info("InitializationManager.OnStateChanged: Calling {0} callbacks", newState.ToString());
            // Delegates are immutable, so a handler that unsubscribes during this call still lets
            // the rest of this invocation list run.
            _stateChanged(this.currentState);
            Log.Info("InitializationManager.OnStateChanged: {0} callbacks done, took: {1}", newState.ToString(), sw.ElapsedMilliseconds);
        }
    }
        
    /*******************************************************
     * Coroutines
     *******************************************************/
    private void Awake()
    {
        Log.Info("rd2 Start Up | Version: {0} Date: {1} Hash: {2} Spec: {3}", AppConfig.clientVersion, AppConfig.buildDate, AppConfig.buildHash, AppConfig.specName);
        Application.targetFrameRate = TARGET_FRAME_RATE;
        // Keeps the screen from dimming or sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs e)
        {
        };

        persistentDataPath = Application.persistentDataPath;
        streamingAssetsPath = Application.streamingAssetsPath;

        // Runs the boot as a coroutine on this MonoBehaviour, so Awake returns at once.
        StartCoroutine( Orchestrator() );
    }

    private IEnumerator Orchestrator()
    {
        Log.Info("InitializationManager.Orchestrator: Starting BootSequence");
        Stopwatch stopwatch = Stopwatch.StartNew();
        yield return StartCoroutine( BootSequence() );
        Log.Info("InitializationManager.Orchestrator: BootSequence took: " + stopwatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// The order below is a chain of dependencies: each block needs the objects created before it.
    /// </summary>
    private IEnumerator BootSequence()
    {
        KeyValueStorage.Init();
        CrittercismInit.Init();

        // Instantiate before anything that could use it
        Singleton<MemoryUtilityManager>.Instantiate();

        // General infrastructure
        Singleton<WorkQueue>.Instantiate();
        // WorkQueue must exist before DataModelConnect, which hands its file read to WorkQueue.Do.
        Singleton<NetworkQueue>.Instantiate();

        // networked or once in app life.
        Singleton<GameStateVariables>.Instantiate();
        Singleton<MissionProgressManager>.Instantiate();

        //Dependency 1 : Requires data model to be updated.
        yield return StartCoroutine( DataModelConnect() );
        //Dependency 2 : Requires DataModel connected to setup LocalModels
        Singleton<LocalDataModelManager>.Instantiate();
        // Waits for the local data load to finish before localization and asset bundles start.
        yield return StartCoroutine( Singleton<LocalDataModelManager>.instance.LoadLocalData() );

        Singleton<AppLocalization>.Instantiate();
        //Dependency 2 : Requires DataModel connected
        AssetBundleManager.instance.Init();

        //Clean the notifications left pending
        NotificationManager.ClearAllNotifications();

        Singleton<AudioManager>.Instantiate();
        Singleton<AudioFactory>.Instantiate();

        //Play SplashScreen Music
        string musicClipName = "Audio/Music/music_splash.wav";
        // Playback starts only after the clip has finished loading.
        yield return StartCoroutine( Singleton<AudioManager>.instance.LoadSound(musicClipName, -1) );
        Singleton<AudioManager>.instance.PlayMusic(musicClipName);
     
        //check token user session with login to the platform
        Singleton<LCDController>.Instantiate();
        Singleton<PlayerProfileUtil>.Instantiate();
        Singleton<LoadingVsController>.Instantiate();
        Singleton<DailyLoginManager>.Instantiate();   
        Singleton<ItemLocationManager>.Instantiate();   
        Singleton<PlayerTaskNotificationManager>.Instantiate();

        // Polls once per frame with no timeout. The state stays at Booting until a non-empty
        // access token appears.
        while( string.IsNullOrEmpty(LCDController.instance.AccessToken) )
        {
            yield return null;
        }

        currentState = State.BootReady;
        OnStateChanged( State.BootReady );
    }

    /// <summary>
    /// Guards GoOnlineCoroutine. The flag is set before the first yield, so a second GoOnline call
    /// made during the sequence exits at once.
    /// </summary>
    bool goingOnline = false;
    public void GoOnline()
    {
        StartCoroutine(GoOnlineCoroutine());
    }

    IEnumerator GoOnlineCoroutine()
    {
        if (goingOnline) yield break;
        Log.Info("InitializationManager.Orchestrator: Starting OnlineSequence");
        goingOnline = true;
        Stopwatch stopwatch = Stopwatch.StartNew();
        yield return StartCoroutine(OnlineSequence());
        Log.Info("InitializationManager.Orchestrator: OnlineSequence took: " + stopwatch.ElapsedMilliseconds);
        // If OnlineSequence never finishes, for example because the session never connects, these
        // lines never run and goingOnline stays true.
        currentState = State.OnlineReady;
        OnStateChanged( State.OnlineReady );
        goingOnline = false;
    }

    // Right now, this is only used after unbundling on first tutorial completion, and when connection drops. 
    // In the future we might use it for larger bundle models.
    private IEnumerator UnbundleDataModelFile()
    {
        string error = null;
        if ( Singleton<DataModelFile>.instance.UnbundleNeeded() )
        {
            bool done = false;
            // The callback sets done and error. The loop below polls done once per frame.
            Singleton<DataModelFile>.instance.UnbundleDynamic( (outError) =>{ done = true; error = outError; });
            while (!done) yield return 0;

            // A failure is only logged and the coroutine ends normally.
            if ( !string.IsNullOrEmpty(error) )
            {
                //Not a problem. The model is cached in memory
                Log.Error("Error unbundling dataModel file: " + error);
            }
        }
    }


    private IEnumerator OnlineSequence()
    {
        /*****************************************************************
        * Requires Bundles
        *****************************************************************/

        //Dispose the ModelCache on Login Complete
        UserProfileManager.instance.Init();
        Log.Debug("UserProfileManager.instance.Init ready");

        // Starts Facebook init only once. The loop below waits for it however init was started.
        if(!FB.IsInitialized)
        {
            FB.Init(delegate() {
                Log.Debug("FB.Init ready");
            });
        }

        while (!FB.IsInitialized)
        {
            yield return null;
        }
        // Created only after FB reports initialized.
        Singleton<FacebookManager>.Instantiate();
        

        /*****************************************************************
        * Network Phase
        *****************************************************************/

        SessionManager.instance.Connect();
        Log.Debug("SessionManager.instance.Connect ready");

        // The profile fetch runs before the wait for the session, so it overlaps the connection
        // attempt.
        if (FB.IsLoggedIn)
        {
            yield return StartCoroutine(FacebookManager.instance.GetUserNameAndPictureUrlCoroutine());
            Log.Debug("FacebookManager.instance.GetUserNameAndPictureUrlCoroutine ready");
        }

        // Polls every frame with no timeout until the session reports Connected.
        while ( SessionManager.instance.connectedState != SessionManager.ConnectedState.Connected )
        {
            yield return null;
        }

        //Hardcoded data initialized here to execute after data model request side-effects that can override some of it
        HardcodedData.fillDataModel();
        Log.Debug("HardcodedData.fillDataModel ready");

        // Downloads start only after the hardcoded data has been applied on top of the data model.
        AssetBundleManager.instance.StartDownloads();
        Log.Debug("AssetBundleManager.instance.StartDownloads ready");

        Singleton<HeroExpCurvesManager>.Instantiate();
        Log.Debug("HeroExpCurvesManager.Instantiate ready");

        Singleton<ArenaLeagueLevelsManager>.Instantiate ();
        Log.Debug("ArenaLeagueLevelsManager.Instantiate ready");

        Singleton<MessageLabelManager>.Instantiate ();
        Log.Debug("MessageLabelManager.Instantiate ready");

        Singleton<TutorialManager>.Instantiate();
        Log.Debug("TutorialManager.Instantiate ready");

        bool isGenuine = true;
        // The check is skipped on platforms where it is unavailable, leaving isGenuine true. The
        // result is only logged.
        if ( Application.genuineCheckAvailable && !Application.genuine )
        {
            isGenuine = false;
        }
        Log.Info ("InitializationManager.OnlineSequence... Application isGenuine: " + isGenuine);
    }

    /// <summary>
    /// Runs cb synchronously if the current state is at or past the given state. Otherwise it
    /// subscribes a one-shot handler. Example: current BootReady, ExecuteOnState(OnlineReady, cb).
    /// The add accessor calls the handler with BootReady, and BootReady &lt;= OnlineReady is false,
    /// so nothing happens. The later OnStateChanged(OnlineReady) runs cb once, and the handler
    /// removes itself.
    /// </summary>
    public void ExecuteOnState( State state, Action cb )
    {
        if ( state <= currentState)
        {
            cb();
        }
        else
        {
            // Set to null first so the delegate can refer to itself when it unsubscribes.
            StateChangedHandler handler = null;
            handler = delegate(State newState)
            {
                if (state <= newState)
                {
                    this.stateChanged -= handler;
                    cb();
                }
            };

            this.stateChanged += handler;
        }
    }

    /// <summary>
    /// The read is passed to WorkQueue.Do, and the coroutine polls done each frame. The locals
    /// below are written inside the lambda and read only after done.
    /// </summary>
    public IEnumerator DataModelConnect()
    {
        bool done = false;
        bool unbundleRequired = false;
        AccessBase.Error error = null;

        DataModelFile dataModelFile = Singleton<DataModelFile>.instance;

        // reads the Dynamic dataModel file and checks if it's deserializable and the version is at least the required version.
        //If its corrupted, it discards it (deletes it).
        WorkQueue.Do(() =>
        {
            ConnectDataModel dataHandle;
            error = dataModelFile.ReadThriftDMConfig( out dataHandle);
            
            if (error != null)
            {
                // Any read error discards the dynamic file. Only OldVersion also triggers an
                // unbundle and a retry.
                dataModelFile.DiscardDynamic();
                if (error.code == AccessBase.Error.Code.OldVersion )
                {
                    unbundleRequired = true;
                }
            }
            else
            {
                dataModelVersion = dataHandle.version;
                dataModelHash = dataHandle.hash;
                // Adds a trailing slash only when one is missing. For example, "cdn/assets"
                // becomes "cdn/assets/", while "cdn/assets/" is left as it is.
                dataModelAssetUrl = dataHandle.assetUrl.EndsWith("/")
                    ?   dataHandle.assetUrl
                    :   dataHandle.assetUrl + '/';
            }

            done = true;
        });                
        while(!done) yield return 0;

        if ( unbundleRequired )
        {
            Log.Warning("DataModel too old, going to unbundle and try again.");
            yield return StartCoroutine( UnbundleDataModelFile() );
            // Calls itself again after unbundling, and repeats as long as the read still reports
            // OldVersion.
            yield return StartCoroutine( DataModelConnect() );
            yield break;
        }

        // Any other error leaves this coroutine yielding forever, so BootSequence never gets past
        // its data model step.
        if ( error != null)
        {
            Log.Error("Error connecting to DataModel. Error: " + error.description);
            Log.Warning("Blocking the main thread forever because of the previous error!");
            while (true)
                yield return 0;
       }
        
    }

    /// <summary>
    /// Polls every frame. After PrepareToGoOnlineAgain, this waits again for the next OnlineReady.
    /// </summary>
    public IEnumerator WaitForOnline()
    {
        while( currentState != State.OnlineReady ) yield return 0;
    }

    /// <summary>
    /// On a deserialize error, done is never set. The coroutine then waits forever and
    /// DataModelUpdated is not raised.
    /// </summary>
    public IEnumerator DataModelCacheData()
    {
        bool done = false;
        DataModelFile dataModelFile = Singleton<DataModelFile>.instance;
        AccessBase.Error error = null;
        // caches values of the file in memory, so there's no need to deserialize all the time.
        WorkQueue.Do( ()=>
        {
            error = dataModelFile.SetLastReadThriftDM();
            
            if (error != null)
            {
                dataModelFile.DiscardDynamic();
                //We got a corrupted dataModel now, so don't let it fail when reading later.
                Log.Error("Error deserializing Thrift data model file. Blocking main thread forever. Error: "+ error.description );
            }
            else
            {
                done = true;
            }
        });
        while(!done) yield return 0;

        if ( DataModelUpdated != null ) DataModelUpdated();
    }

    /// <summary>
    /// Changes state without calling OnStateChanged, so subscribers are not told about the step
    /// back.
    /// </summary>
    public void PrepareToGoOnlineAgain()
    {
        currentState = State.BootReady;
    }

        
    /*******************************************************
     * Callbacks
     *******************************************************/
    private void OnApplicationPause( bool pause )
    {
        // On pause, it pushes the pending notifications. On resume, it clears them and logs an
        // app-activation event if Facebook is initialized.
        if ( pause ) NotificationManager.PushRemainingNotifications();
        else
        {
            NotificationManager.ClearAllNotifications();
            if( FB.IsInitialized )
            {
                FB.AppEvents.LogEvent(Facebook.FBAppEventName.ActivatedApp);
            }
        }
    }
}
