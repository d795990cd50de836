// Part of the Unity engine stand-in: blank stand-ins for missing scene and prefab content. When the
// engine builds a scene object, copies a prefab or returns a missing resource, each null serialized field
// (public or [SerializeField]; not static, not [NonSerialized]) of a project script gets a value: a
// placeholder GameObject (child of the owner, named after the field) holding a component of the field's
// type, a blank asset, "", an empty array or list, or a new [Serializable] object filled the same way
// (a [Serializable] struct's fields are filled in place).
// The filling stops where a type repeats on the path. While a scene is built, a field whose type is one of
// the scene's root types gets that root (a list or array of it, also one left empty by its initializer:
// every root of that type, in table order),
// as the scene would have wired it. A placeholder made for a field of a component type that declares
// OnEnable starts inactive: such a component is one the code shows later (SetActive(true) runs it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Placeholders
    {
        private static readonly Dictionary<Type, FieldInfo[]> serializedFieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> allSerializedFieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The root components of the scene being built (Scenes.Build), else null.</summary>
        internal static List<Component> SceneRoots;

        /// <summary>Types of the engine itself (UnityEngine and its namespaces, and the engine's own
        /// stand-ins), whose fields are not filled.</summary>
        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace;
            return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (f.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>The serialized fields that project types declare, from the most derived type up.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            return SerializedFields(type, false);
        }

        /// <summary>The serialized fields, those that engine types declare too.</summary>
        internal static FieldInfo[] SerializedFieldsOfAnyType(Type type)
        {
            return SerializedFields(type, true);
        }

        private static FieldInfo[] SerializedFields(Type type, bool withEngineTypes)
        {
            Dictionary<Type, FieldInfo[]> cache = withEngineTypes ? allSerializedFieldCache : serializedFieldCache;
            FieldInfo[] fields;
            if (cache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (!withEngineTypes && IsEngineType(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerializedField(f))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            cache[type] = fields;
            return fields;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !t.IsArray && !t.IsGenericTypeDefinition && t != typeof(string)
                && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static bool IsSerializableStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && !IsEngineType(t)
                && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>The element type of an array or List&lt;T&gt; type; null for any other type.</summary>
        internal static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        /// <summary>A new array (of one dimension) or List&lt;T&gt; of that type holding the items, in order.</summary>
        internal static IList MakeCollection(Type type, IList items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>Fills the null serialized fields of a project object (a component or a plain
        /// serializable object). Placeholder GameObjects go under ownerGo (an asset root when ownerGo is
        /// null). path holds the types being filled, to stop repeats.</summary>
        internal static void Fill(object target, GameObject ownerGo, List<Type> path)
        {
            if (target == null || IsEngineType(target.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object current;
                try
                {
                    current = f.GetValue(target);
                }
                catch (Exception)
                {
                    continue;
                }
                // The scene's roots also take the place of an empty list or array that the
                // field's initializer made, as the scene's serialized list would.
                if (current is IList && ((IList)current).Count == 0 && SceneRoots != null)
                {
                    object roots = SceneReference(f.FieldType);
                    if (roots != null)
                    {
                        f.SetValue(target, roots);
                        continue;
                    }
                }
                if (current != null)
                {
                    // A [Serializable] struct of a project type is never null: its own fields are
                    // filled in a copy, which is then set back.
                    if (IsSerializableStruct(f.FieldType) && !path.Contains(f.FieldType))
                    {
                        path.Add(f.FieldType);
                        Fill(current, ownerGo, path);
                        path.RemoveAt(path.Count - 1);
                        try
                        {
                            f.SetValue(target, current);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    continue;
                }
                object value = MakeValue(f.FieldType, f.Name, ownerGo, path);
                if (value != null)
                {
                    try
                    {
                        f.SetValue(target, value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static object MakeValue(Type type, string name, GameObject ownerGo, List<Type> path)
        {
            object sceneValue = SceneReference(type);
            if (sceneValue != null)
            {
                return sceneValue;
            }
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (path.Contains(type))
                {
                    return null;
                }
                return MakeObject(type, name, ownerGo, path);
            }
            if (IsSerializableClass(type))
            {
                if (path.Contains(type))
                {
                    return null;
                }
                object instance;
                try
                {
                    instance = Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    return null;
                }
                path.Add(type);
                Fill(instance, ownerGo, path);
                path.RemoveAt(path.Count - 1);
                return instance;
            }
            return null;
        }

        /// <summary>The scene's root (or roots, for a list or array) of the field's type, or null.</summary>
        private static object SceneReference(Type type)
        {
            if (SceneRoots == null)
            {
                return null;
            }
            Type element = ElementType(type) ?? type;
            if (!typeof(Component).IsAssignableFrom(element) || element == typeof(Transform) || element == typeof(RectTransform) || element == typeof(Component))
            {
                return null;
            }
            List<Component> roots = SceneRoots.FindAll(c => element.IsInstanceOfType(c));
            if (roots.Count == 0)
            {
                return null;
            }
            return ElementType(type) != null ? MakeCollection(type, roots) : roots[0];
        }

        /// <summary>A new placeholder GameObject, active, with a RectTransform, under the parent (or an
        /// asset root when there is none). No lifecycle method runs here.</summary>
        internal static GameObject NewPlaceholderObject(string name, GameObject parent)
        {
            GameObject go = new GameObject(name, true, true);
            go.isPlaceholder = true;
            if (parent != null)
            {
                go.transformComponent.parentTransform = parent.transformComponent;
                parent.transformComponent.children.Add(go.transformComponent);
            }
            else
            {
                go.assetRoot = true;
            }
            return go;
        }

        private static Object MakeObject(Type type, string name, GameObject ownerGo, List<Type> path)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return NewPlaceholderObject(name, ownerGo);
            }
            if (typeof(Transform).IsAssignableFrom(type) || type == typeof(Component))
            {
                return NewPlaceholderObject(name, ownerGo).transformComponent;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Behaviour))
                {
                    return null;
                }
                GameObject go = NewPlaceholderObject(name, ownerGo);
                if (DeclaresOnEnable(type))
                {
                    go.activeSelfFlag = false;
                }
                return AttachFilled(go, type, path);
            }
            return CreateBlankAsset(type, name, path);
        }

        private static bool DeclaresOnEnable(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                if (t.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Attaches a component (no lifecycle yet) and fills its fields when it is a project type.</summary>
        internal static Component AttachFilled(GameObject go, Type type, List<Type> path)
        {
            Component c = Engine.AttachComponent(go, type);
            if (c != null)
            {
                path.Add(type);
                Fill(c, go, path);
                path.RemoveAt(path.Count - 1);
            }
            return c;
        }

        /// <summary>A blank instance of an asset type (Sprite, Material, Texture, AudioClip, ...), named;
        /// project asset types get their fields filled.</summary>
        internal static Object CreateBlankAsset(Type type, string name, List<Type> path)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                return null;
            }
            Object asset;
            try
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                {
                    asset = (Object)ctor.Invoke(null);
                }
                else
                {
                    asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
                    typeof(Object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(asset, null);
                }
            }
            catch (Exception)
            {
                return null;
            }
            asset.name = name;
            if (path == null)
            {
                path = new List<Type>();
            }
            path.Add(type);
            Fill(asset, null, path);
            path.RemoveAt(path.Count - 1);
            return asset;
        }

        /// <summary>Component types that missing content never holds (the project's settings, through
        /// Runtime.NeverBlank): a placeholder answers GetComponent for them with null.</summary>
        internal static HashSet<Type> NeverBlank = new HashSet<Type>();

        /// <summary>What a placeholder GameObject answers to GetComponent for a missing component: a blank
        /// one, added now (with Awake and OnEnable when the object is active).</summary>
        internal static Component AddBlankComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type == typeof(Behaviour) || NeverBlank.Contains(type))
            {
                return null;
            }
            Component c = AttachFilled(go, type, new List<Type>());
            if (c != null)
            {
                Engine.RefreshTree(go);
            }
            return c;
        }
    }
}
