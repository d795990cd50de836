// Part of the Unity engine stand-in: scenes built from the table that the start registers (scene name to
// its root controller types). Each root is a GameObject named after its type holding that component,
// made inactive, its placeholders filled, then activated (Awake, OnEnable); Start comes before its first
// Update. The roots are attached before any is filled, so that the scene's fields of a root type get
// the roots (see Placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal sealed class LoadedScene
    {
        internal string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    internal static class Scenes
    {
        private static Dictionary<string, Type[]> table = new Dictionary<string, Type[]>();
        internal static List<LoadedScene> Loaded = new List<LoadedScene>();

        internal static void Reset()
        {
            table = new Dictionary<string, Type[]>();
            Loaded = new List<LoadedScene>();
        }

        internal static void Register(string name, Type[] rootTypes)
        {
            table[name] = rootTypes ?? new Type[0];
        }

        /// <summary>Additive load: the scene is built at the start of the next frame, and the operation
        /// is done from then on.</summary>
        internal static AsyncOperation LoadAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.completeAtFrame = Engine.FrameCount + 1;
            op.completion = delegate { Build(name); };
            Engine.AddPendingOperation(op);
            return op;
        }

        /// <summary>Single load: every object not kept with DontDestroyOnLoad goes, then the scene is
        /// built at once.</summary>
        internal static void LoadSingle(string name)
        {
            Engine.DestroySceneObjects();
            Loaded.Clear();
            Engine.LevelLoadTime = Engine.CurrentTime;
            Build(name);
        }

        private static void Build(string name)
        {
            Type[] rootTypes;
            if (name == null || !table.TryGetValue(name, out rootTypes))
            {
                Debug.LogWarning("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            LoadedScene scene = new LoadedScene();
            scene.name = name;
            List<Component> rootComponents = new List<Component>();
            foreach (Type type in rootTypes)
            {
                GameObject go = new GameObject(type.Name, false, true);
                go.isPlaceholder = true;
                rootComponents.Add(Engine.AttachComponent(go, type));
                scene.roots.Add(go);
            }
            Placeholders.SceneRoots = rootComponents.FindAll(c => c != null);
            try
            {
                foreach (Component c in Placeholders.SceneRoots)
                {
                    if (!Placeholders.IsEngineType(c.GetType()))
                    {
                        Placeholders.Fill(c, c.gameObject, new List<Type> { c.GetType() });
                    }
                }
            }
            finally
            {
                Placeholders.SceneRoots = null;
            }
            Loaded.Add(scene);
            // All the roots are active before the first Awake, so an Awake finds the other roots.
            foreach (GameObject go in scene.roots)
            {
                go.activeSelfFlag = true;
            }
            foreach (GameObject go in scene.roots.ToArray())
            {
                if (Object.IsAlive(go))
                {
                    Engine.RefreshTree(go);
                }
            }
        }

        /// <summary>A destroyed root (or one moved under DontDestroyOnLoad) leaves its scene; a scene
        /// without roots is no longer loaded.</summary>
        internal static void ObjectDestroyed(GameObject go)
        {
            foreach (LoadedScene scene in Loaded.ToArray())
            {
                if (scene.roots.Remove(go) && scene.roots.Count == 0)
                {
                    Loaded.Remove(scene);
                }
            }
        }

        internal static IList<string> LoadedNames()
        {
            List<string> names = new List<string>();
            foreach (LoadedScene scene in Loaded)
            {
                names.Add(scene.name);
            }
            return names.AsReadOnly();
        }
    }
}
