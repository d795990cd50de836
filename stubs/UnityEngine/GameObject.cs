// Stand-in for UnityEngine.GameObject (Unity engine): a named, activatable holder of components in a
// Transform hierarchy. Objects the engine makes for missing scene or prefab content are placeholders:
// they answer GetComponent for a missing component by adding a blank one.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        // Set on the root of a prefab or other asset: it and its children live outside every scene,
        // so they never run lifecycle methods and are not found by Find.
        internal bool assetRoot;
        // Made by the engine for missing content.
        internal bool isPlaceholder;
        // Copied by Instantiate (a prefab or template): the start's lookup prefers its copies.
        internal bool copied;
        internal bool dontDestroyOnLoad;
        private int layerValue;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            Engine.Register(this);
        }

        // Made by the engine, before its first activation (a scene root, a placeholder or a clone).
        internal GameObject(string name, bool active, bool rectTransform)
        {
            this.name = name;
            activeSelfFlag = active;
            transformComponent = rectTransform ? new RectTransform() : new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return layerValue; }
            // Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error
            // for others.
            set { layerValue = value; }
        }

        // Nothing sets tags here (they come with scene content), so every object is "Untagged".
        internal string tag
        {
            get { return tagValue; }
            set { tagValue = value; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get { return !isAsset && activeChain; }
        }

        // This object and all its parents are active (whether in a scene or in an asset).
        internal bool activeChain
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.owner.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool isAsset
        {
            get
            {
                Transform t = transformComponent;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t.owner.assetRoot;
            }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        // ---- lookups ----

        internal Component FindOwnComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(Component) || type == typeof(Object))
            {
                return transformComponent;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindOwnComponent(type);
            if (found == null && isPlaceholder)
            {
                found = Placeholders.AddBlankComponent(this, type);
            }
            return found;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            Component found = FindInChildren(this, type, false);
            // On a placeholder, a search of the children that finds nothing adds the blank
            // component to this object itself, where Unity would give null;
            // GetComponentsInChildren and GetComponentInParent add nothing.
            if (found == null && isPlaceholder)
            {
                found = Placeholders.AddBlankComponent(this, type);
            }
            return found;
        }

        // Depth first, this object first; inactive objects are skipped unless includeInactive.
        private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeChain)
            {
                return null;
            }
            Component c = go.FindOwnComponent(type);
            if (c != null)
            {
                return c;
            }
            List<Transform> children = go.transformComponent.children;
            for (int i = 0; i < children.Count; i++)
            {
                c = FindInChildren(children[i].owner, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeSelfFlag)
            {
                return;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
            List<Transform> children = transformComponent.children;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].owner.CollectInChildren(type, includeInactive, result);
            }
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            if (includeInactive || activeChain)
            {
                CollectInChildren(typeof(T), includeInactive, found);
            }
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            if (includeInactive || activeChain)
            {
                CollectInChildren(type, includeInactive, found);
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!t.owner.activeChain)
                {
                    continue;
                }
                Component c = t.owner.FindOwnComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        // ---- statics ----

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.FindGameObjectsWithTag(tag);
        }
    }
}
