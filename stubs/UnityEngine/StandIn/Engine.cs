// Part of the Unity engine stand-in: the engine's state (objects, time, input) and the frame loop with
// the MonoBehaviour lifecycle. Internal; the start drives it through Runtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Engine
    {
        internal const float FrameStep = 1f / 60f;

        internal static int FrameCount;
        internal static float CurrentTime;
        internal static float LevelLoadTime;
        // True in a frame until its end-of-frame pass: a WaitForEndOfFrame yielded then resumes in it.
        internal static bool EndOfFrameAhead;

        internal static string PersistentDataPath = "";
        internal static string StreamingAssetsPath = "";
        internal static string ResourcesPath = "";

        internal static int TargetFrameRate = -1;
        internal static ThreadPriority BackgroundLoadingPriority = ThreadPriority.BelowNormal;
        internal static bool QuitRequested;

        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> KeysPressedForNextFrame = new HashSet<KeyCode>();
        /// <summary>
        /// No touches ever come in here: the array is empty and is never refilled, whereas Unity
        /// reports the touches of the device.
        /// </summary>
        internal static readonly Touch[] Touches = new Touch[0];

        // Every live GameObject (scene objects and assets) and every live MonoBehaviour, in creation order.
        internal static List<GameObject> GameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        // Set where a GameObject or a MonoBehaviour becomes destroyed: the lists then drop it at the next Compact.
        private static bool anyDestroyed;

        private static List<Object> destroyQueue = new List<Object>();
        private static List<AsyncOperation> pendingOperations = new List<AsyncOperation>();

        internal static void Log(string message)
        {
            Console.Out.WriteLine(message);
        }

        /// <summary>Prints the exception; one thrown by a method called through reflection is printed as
        /// the method threw it.</summary>
        internal static void LogException(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Debug.LogException(e);
        }

        // ---- reset ----

        internal static void Reset(string persistentDataPath, string streamingAssetsPath, string resourcesPath)
        {
            Coroutines.Reset();
            foreach (GameObject go in GameObjects)
            {
                MarkDestroyed(go);
            }
            GameObjects = new List<GameObject>();
            Behaviours = new List<MonoBehaviour>();
            anyDestroyed = false;
            destroyQueue = new List<Object>();
            pendingOperations = new List<AsyncOperation>();
            Scenes.Reset();
            Resources.ResetCache();
            FrameCount = 0;
            CurrentTime = 0f;
            LevelLoadTime = 0f;
            EndOfFrameAhead = false;
            PersistentDataPath = persistentDataPath ?? "";
            StreamingAssetsPath = streamingAssetsPath ?? "";
            ResourcesPath = resourcesPath ?? "";
            TargetFrameRate = -1;
            BackgroundLoadingPriority = ThreadPriority.BelowNormal;
            QuitRequested = false;
            KeysDown = new HashSet<KeyCode>();
            KeysPressedForNextFrame = new HashSet<KeyCode>();
            Screen.sleepTimeout = 0;
            PassiveState.Reset();
        }

        // ---- registration ----

        internal static void Register(GameObject go)
        {
            GameObjects.Add(go);
        }

        internal static void AddPendingOperation(AsyncOperation op)
        {
            pendingOperations.Add(op);
        }

        // ---- components ----

        /// <summary>AddComponent as Unity does it: required components first, the constructor, then Awake
        /// and OnEnable when the object is active in the hierarchy.</summary>
        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = AttachComponent(go, type);
            if (c != null)
            {
                RefreshTree(go);
            }
            return c;
        }

        /// <summary>Constructs and attaches the component (and the components that it requires) without
        /// running any lifecycle method.</summary>
        internal static Component AttachComponent(GameObject go, Type type)
        {
            if (!Object.IsAlive(go))
            {
                throw new InvalidOperationException("The GameObject has been destroyed but you are still trying to access it.");
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.FullName) + " is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transformComponent is RectTransform))
                {
                    ReplaceWithRectTransform(go);
                }
                return go.transformComponent;
            }
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)attribute;
                foreach (Type required in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (required != null && go.FindOwnComponent(required) == null)
                    {
                        AttachComponent(go, required);
                    }
                }
            }
            return Construct(go, type);
        }

        /// <summary>Runs the component's constructor and attaches it to the object (last in its list),
        /// a script also to the live scripts; null, with the exception printed, when the constructor throws.</summary>
        internal static Component Construct(GameObject go, Type type)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Behaviours.Add(mb);
            }
            return c;
        }

        private static void ReplaceWithRectTransform(GameObject go)
        {
            Transform old = go.transformComponent;
            RectTransform rt = new RectTransform();
            rt.owner = go;
            old.CopyValuesTo(rt);
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                int index = old.parentTransform.children.IndexOf(old);
                old.parentTransform.children[index] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rt;
                rt.children.Add(child);
            }
            old.children.Clear();
            old.parentTransform = null;
            old.isDestroyed = true;
            go.components[go.components.IndexOf(old)] = rt;
            go.transformComponent = rt;
        }

        // ---- activation ----

        internal static void SetActive(GameObject go, bool value)
        {
            if (!Object.IsAlive(go) || go.activeSelfFlag == value)
            {
                return;
            }
            go.activeSelfFlag = value;
            RefreshTree(go);
        }

        internal static void HierarchyChanged(GameObject go)
        {
            if (Object.IsAlive(go))
            {
                RefreshTree(go);
            }
        }

        internal static void RefreshEnabledState(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && Object.IsAlive(mb) && mb.owner != null)
            {
                RefreshBehaviour(mb);
            }
        }

        /// <summary>Brings every component of the object and its children in line with whether it is
        /// active in the hierarchy: Awake and OnEnable for those that became active, OnDisable (and the end
        /// of their coroutines) for those that became inactive.</summary>
        internal static void RefreshTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                if (!Object.IsAlive(go))
                {
                    continue;
                }
                Component[] snapshot = go.components.ToArray();
                foreach (Component c in snapshot)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && Object.IsAlive(mb) && ReferenceEquals(mb.owner, go))
                    {
                        RefreshBehaviour(mb);
                    }
                }
            }
        }

        internal static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformComponent.children)
            {
                CollectTree(child.owner, into);
            }
        }

        private static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.owner;
            if (go.activeInHierarchy)
            {
                if (!mb.awakeCalled)
                {
                    mb.awakeCalled = true;
                    Messages.Send(mb, "Awake");
                    if (!Object.IsAlive(mb) || !go.activeInHierarchy)
                    {
                        return;
                    }
                }
                if (mb.enabled && !mb.onEnableCalled)
                {
                    mb.onEnableCalled = true;
                    Messages.Send(mb, "OnEnable");
                }
                else if (!mb.enabled)
                {
                    SendDisable(mb);
                }
            }
            else
            {
                SendDisable(mb);
                if (!go.activeInHierarchy)
                {
                    // As in Unity, deactivating the GameObject ends the coroutines of its scripts.
                    Coroutines.StopAll(mb);
                }
            }
        }

        /// <summary>OnDisable, if the script was enabled.</summary>
        private static void SendDisable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.destroyPending)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component of a GameObject is not allowed; destroy the GameObject instead.");
                return;
            }
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component of a GameObject is not allowed; destroy the GameObject instead.");
                return;
            }
            DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                DestroyGameObjectNow(go);
            }
            else if (c != null)
            {
                DestroyComponentNow(c);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObjectNow(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        SendDisable(mb);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        if (mb.awakeCalled && !mb.onDestroyCalled)
                        {
                            mb.onDestroyCalled = true;
                            Messages.Send(mb, "OnDestroy");
                        }
                    }
                }
            }
            Transform t = root.transformComponent;
            if (t.parentTransform != null)
            {
                t.parentTransform.children.Remove(t);
                t.parentTransform = null;
            }
            foreach (GameObject go in tree)
            {
                MarkDestroyed(go);
            }
            anyDestroyed = true;
            // A scene's root put under another root ("parent=" in the scene table) goes with it.
            foreach (GameObject go in tree)
            {
                Scenes.ObjectDestroyed(go);
            }
        }

        private static void DestroyComponentNow(Component c)
        {
            GameObject go = c.owner;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                SendDisable(mb);
                Coroutines.StopAll(mb);
                if (mb.awakeCalled && !mb.onDestroyCalled)
                {
                    mb.onDestroyCalled = true;
                    Messages.Send(mb, "OnDestroy");
                }
                anyDestroyed = true;
            }
            c.isDestroyed = true;
            if (go != null)
            {
                go.components.Remove(c);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            foreach (Component c in go.components)
            {
                c.isDestroyed = true;
            }
        }

        private static void ProcessDestroyQueue()
        {
            // Destroys asked for while destroying (in OnDestroy) are done in the same pass.
            while (destroyQueue.Count > 0)
            {
                List<Object> batch = destroyQueue;
                destroyQueue = new List<Object>();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            Compact();
        }

        private static void Compact()
        {
            // Only DestroyGameObjectNow and DestroyComponentNow destroy what the lists hold; both set the flag.
            if (anyDestroyed)
            {
                Behaviours.RemoveAll(b => b.isDestroyed);
                GameObjects.RemoveAll(g => g.isDestroyed);
                anyDestroyed = false;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).owner;
            }
            if (!Object.IsAlive(go))
            {
                return;
            }
            Transform t = go.transformComponent;
            while (t.parentTransform != null)
            {
                t = t.parentTransform;
            }
            t.owner.dontDestroyOnLoad = true;
            Scenes.ObjectDestroyed(t.owner);
        }

        /// <summary>Destroys at once every root object that was not marked DontDestroyOnLoad (a single,
        /// non-additive scene load).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (Object.IsAlive(go) && go.transformComponent.parentTransform == null && !go.dontDestroyOnLoad && !go.assetRoot)
                {
                    DestroyGameObjectNow(go);
                }
            }
            Compact();
        }

        // ---- finding ----

        internal static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        /// <summary>skipCopied: passes over objects that Instantiate has copied (a prefab or template,
        /// and their children).</summary>
        internal static Object FindObjectOfType(Type type, bool skipCopied)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!Object.IsAlive(go) || !go.activeInHierarchy || (skipCopied && IsCopied(go)))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        private static bool IsCopied(GameObject go)
        {
            for (Transform t = go.transformComponent; t != null; t = t.parentTransform)
            {
                if (t.owner != null && t.owner.copied)
                {
                    return true;
                }
            }
            return false;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in GameObjects)
            {
                if (!Object.IsAlive(go) || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                // A path must match the names of the parents, up to a root when it starts with '/'.
                Transform t = go.transformComponent;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentTransform;
                    if (t == null || t.owner.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && name.StartsWith("/") && t.parentTransform != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        internal static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in GameObjects)
            {
                if (Object.IsAlive(go) && go.activeInHierarchy && go.tag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        // ---- the frame ----

        private static bool inFrame;

        internal static void Frame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("Runtime.Frame was called from inside a frame.");
            }
            inFrame = true;
            try
            {
                FrameCount++;
                // Time moves by exactly 1/60 s each frame, whatever real time has passed: frame 1
                // is at about 0.0167 s and frame 60 at 1.0 s. Unity's time follows the real clock
                // instead.
                CurrentTime = (float)(FrameCount / 60.0);
                KeysDown = KeysPressedForNextFrame;
                KeysPressedForNextFrame = new HashSet<KeyCode>();
                EndOfFrameAhead = true;

                CompletePendingOperations();
                RunStarts();
                // Only RunStarts sets startCalled: scripts made later in the frame wait for the next one.
                List<MonoBehaviour> started = Behaviours.FindAll(mb => mb.startCalled);
                // FixedUpdate runs exactly once in each frame, before Update. Unity runs it on its
                // own fixed step (0.02 s by default), so a Unity frame can hold none, one or
                // several FixedUpdate calls.
                SendToRunning(started, "FixedUpdate");
                Coroutines.RunPass();
                SendToRunning(started, "Update");
                SendToRunning(started, "LateUpdate");
                try
                {
                    // The 2D physics step comes after LateUpdate here. In Unity it runs inside the
                    // fixed-step loop, right after FixedUpdate and before Update.
                    Physics2DWorld.Step();
                }
                catch (Exception e)
                {
                    LogException(e);
                }

                EndOfFrameAhead = false;
                Coroutines.RunEndOfFrame();
                ProcessDestroyQueue();
            }
            finally
            {
                EndOfFrameAhead = false;
                KeysDown = new HashSet<KeyCode>();
                inFrame = false;
            }
        }

        private static void CompletePendingOperations()
        {
            List<AsyncOperation> due = pendingOperations.FindAll(op => op.completeAtFrame <= FrameCount);
            pendingOperations.RemoveAll(op => op.completeAtFrame <= FrameCount);
            foreach (AsyncOperation op in due)
            {
                if (op.completion != null)
                {
                    try
                    {
                        op.completion();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
                op.done = true;
            }
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.awakeCalled && mb.enabled && mb.owner != null && mb.owner.activeInHierarchy;
        }

        private static void RunStarts()
        {
            // Components made by a Start get theirs in the same frame, before any Update.
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> toStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in Behaviours)
                {
                    if (!mb.startCalled && IsRunning(mb))
                    {
                        toStart.Add(mb);
                    }
                }
                if (toStart.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in toStart)
                {
                    if (mb.startCalled || !IsRunning(mb))
                    {
                        continue;
                    }
                    mb.startCalled = true;
                    object result = Messages.Send(mb, "Start");
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && IsRunning(mb))
                    {
                        Coroutines.Start(mb, routine, "Start");
                    }
                }
            }
        }

        private static void SendToRunning(List<MonoBehaviour> started, string message)
        {
            foreach (MonoBehaviour mb in started)
            {
                if (Messages.Has(mb.GetType(), message) && IsRunning(mb))
                {
                    Messages.Send(mb, message);
                }
            }
        }
    }
}
