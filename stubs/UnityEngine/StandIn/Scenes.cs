// Part of the Unity engine stand-in: scenes built from the table that the start registers (scene name to
// its root controller types). Each root is a GameObject named after its type holding that component,
// made inactive, its placeholders filled, then activated (Awake, OnEnable); Start comes before its first
// Update. The roots are attached before any is filled, so that the scene's fields of a root type get
// the roots (see Placeholders). A root may come with settings, "field=value ...", set before the filling
// (so that a field set gets no blank placeholder) as the scene's content would: an enum by name, a number, a string, or for a field of a GameObject or
// component type (or a list or array of them) the roots of the named types ("a,b"), in table order,
// or a prefab by its Resources path ("Folder/Name"),
// or for a list or array a number: that many blank placeholders (slots that the content holds);
// "parent=Type" puts the root under that root, as part of its content (it goes when that root goes),
// "parent=Type.field" under the object in that root's field (the parents and nesting are set after the filling);
// "active=false" leaves the root inactive, as content that the code shows later;
// "name=X" names the root's GameObject X instead of its type, and a value naming roots takes that
// name too, so that the scene's parts of one type are told apart;
// "nested=true" puts the root's blank parts in one object of their own under it (its content panel),
// so that a part's parent is not the root's own object;
// "x=N" gives the root's local x (set after its parent), as the place the content gives a part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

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
        private static Dictionary<string, string[]> settingsTable = new Dictionary<string, string[]>();
        internal static List<LoadedScene> Loaded = new List<LoadedScene>();

        internal static void Reset()
        {
            table = new Dictionary<string, Type[]>();
            settingsTable = new Dictionary<string, string[]>();
            Loaded = new List<LoadedScene>();
        }

        internal static void Register(string name, Type[] rootTypes, string[] rootSettings = null)
        {
            table[name] = rootTypes ?? new Type[0];
            settingsTable[name] = rootSettings;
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
            HashSet<GameObject> inactive = new HashSet<GameObject>();
            string[] settings;
            settingsTable.TryGetValue(name, out settings);
            for (int i = 0; i < rootTypes.Length; i++)
            {
                Type type = rootTypes[i];
                GameObject go = new GameObject(RootName(type, settings != null && i < settings.Length ? settings[i] : null), false, true);
                go.isPlaceholder = true;
                rootComponents.Add(Engine.AttachComponent(go, type));
                scene.roots.Add(go);
            }
            Placeholders.SceneRoots = rootComponents.FindAll(c => c != null);
            try
            {
                // The fields that the settings set get no blank placeholder; a parent may be a
                // root's placeholder, so the parents come after the filling.
                ApplyAll(rootComponents, settings, inactive, false);
                foreach (Component c in Placeholders.SceneRoots)
                {
                    Placeholders.Fill(c, c.gameObject, new List<Type> { c.GetType() });
                }
                ApplyAll(rootComponents, settings, inactive, true);
            }
            finally
            {
                Placeholders.SceneRoots = null;
            }
            Loaded.Add(scene);
            // All the roots are active before the first Awake, so an Awake finds the other roots.
            foreach (GameObject go in scene.roots)
            {
                go.activeSelfFlag = !inactive.Contains(go);
            }
            foreach (GameObject go in scene.roots.ToArray())
            {
                if (Object.IsAlive(go))
                {
                    Engine.RefreshTree(go);
                }
            }
        }

        /// <summary>The root's name: its "name=" setting, else its type's name.</summary>
        private static string RootName(Type type, string settings)
        {
            foreach (string setting in (settings ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                if (setting.StartsWith("name=", StringComparison.Ordinal))
                {
                    return setting.Substring(5);
                }
            }
            return type.Name;
        }

        private static void ApplyAll(List<Component> rootComponents, string[] settings, HashSet<GameObject> inactive, bool parents)
        {
            for (int i = 0; settings != null && i < settings.Length && i < rootComponents.Count; i++)
            {
                if (rootComponents[i] != null && !string.IsNullOrEmpty(settings[i]) && !Apply(rootComponents[i], settings[i], Placeholders.SceneRoots, parents))
                {
                    inactive.Add(rootComponents[i].gameObject);
                }
            }
        }

        /// <summary>Sets the root's settings, or with parents only its parent and nesting; false for "active=false".</summary>
        private static bool Apply(Component root, string settings, List<Component> roots, bool parents)
        {
            bool active = true;
            float? x = null;
            foreach (string setting in settings.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = setting.IndexOf('=');
                string key = eq > 0 ? setting.Substring(0, eq) : null;
                if (key == "name" || parents != (key == "parent" || key == "nested" || key == "x"))
                {
                    continue;
                }
                if (key == "active")
                {
                    active = bool.Parse(setting.Substring(eq + 1));
                    continue;
                }
                if (key == "nested")
                {
                    if (bool.Parse(setting.Substring(eq + 1)))
                    {
                        List<Transform> parts = new List<Transform>(root.transform.children);
                        Transform panel = Placeholders.NewPlaceholderObject("Content", root.gameObject).transform;
                        parts.ForEach(part => part.SetParent(panel, false));
                    }
                    continue;
                }
                if (key == "x")
                {
                    x = float.Parse(setting.Substring(eq + 1), CultureInfo.InvariantCulture);
                    continue;
                }
                if (key == "parent")
                {
                    string[] path = setting.Substring(eq + 1).Split('.');
                    Component parent = (Component)SettingValue(typeof(Component), path[0], roots);
                    if (parent != null && path.Length > 1)
                    {
                        FieldInfo held = Array.Find(Placeholders.SerializedFieldsOfAnyType(parent.GetType()), x => x.Name == path[1]);
                        object part = held != null ? held.GetValue(parent) : null;
                        parent = part is GameObject ? ((GameObject)part).transform : part as Component;
                    }
                    if (parent != null)
                    {
                        root.transform.SetParent(parent.transform);
                    }
                    continue;
                }
                FieldInfo f = key != null ? Array.Find(Placeholders.SerializedFieldsOfAnyType(root.GetType()), x => x.Name == key) : null;
                if (f == null)
                {
                    Debug.LogWarning("Scene setting '" + setting + "': " + root.GetType().Name + " has no such serialized field.");
                    continue;
                }
                int count;
                Type element = Placeholders.ElementType(f.FieldType);
                if (element != null && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)) && int.TryParse(setting.Substring(eq + 1), out count))
                {
                    f.SetValue(root, BlankPlaceholders(f.FieldType, element, count, f.Name, root.gameObject));
                    continue;
                }
                f.SetValue(root, SettingValue(f.FieldType, setting.Substring(eq + 1), roots));
            }
            if (x.HasValue)
            {
                Vector3 place = root.transform.localPosition;
                root.transform.localPosition = new Vector3(x.Value, place.y, place.z);
            }
            return active;
        }

        /// <summary>A list or array of count blank placeholders under the root, named after the field.</summary>
        private static IList BlankPlaceholders(Type type, Type element, int count, string name, GameObject owner)
        {
            List<object> items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                GameObject go = Placeholders.NewPlaceholderObject(name + i, owner);
                items.Add(element == typeof(GameObject) ? (object)go : Placeholders.AttachFilled(go, element, new List<Type>()));
            }
            return Placeholders.MakeCollection(type, items);
        }

        private static object SettingValue(Type type, string text, List<Component> roots)
        {
            Type element = Placeholders.ElementType(type) ?? type;
            if ((element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)) && text.Contains('/'))
            {
                return Resources.Load(text, element);
            }
            if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
            {
                List<string> names = new List<string>(text.Split(','));
                List<object> found = new List<object>();
                foreach (Component c in roots)
                {
                    if (names.Contains(c.GetType().Name) || names.Contains(c.gameObject.name))
                    {
                        found.Add(element == typeof(GameObject) ? (object)c.gameObject : typeof(Transform).IsAssignableFrom(element) ? c.transform : c);
                    }
                }
                if (Placeholders.ElementType(type) != null)
                {
                    return Placeholders.MakeCollection(type, found);
                }
                return found.Count > 0 ? found[0] : null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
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
