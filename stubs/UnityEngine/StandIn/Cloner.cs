// Part of the Unity engine stand-in: Object.Instantiate. A GameObject is copied with its children and
// components; the serialized fields of scripts (and all fields of engine components) are copied, with
// references into the copied hierarchy pointing to the copies, arrays and lists copied into new ones and
// [Serializable] objects copied by value, as Unity's serialization does. Other fields keep what the
// component's constructor gave them. The copy then gets placeholders for its null fields and is woken.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        private const int MaxDepth = 7;

        internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = original.CloneMemberwise();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? component.owner;
            // The original is marked so that FindObjectOfType(type, true) can pass over it and its
            // children; Unity keeps no such mark on an object that has been instantiated.
            source.copied = true;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs, true);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Placeholders.Fill(pair.Value, pair.Value.owner, new List<Type> { pair.Value.GetType() });
            }
            if (setPose)
            {
                clone.transformComponent.position = position;
                clone.transformComponent.rotation = rotation;
            }
            clone.activeSelfFlag = source.activeSelfFlag;
            Engine.RefreshTree(clone);
            return go != null ? clone : map[component];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, bool isRoot)
        {
            GameObject copy = new GameObject(source.name, !isRoot && source.activeSelfFlag, source.transformComponent is RectTransform);
            copy.isPlaceholder = source.isPlaceholder;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transformComponent] = copy.transformComponent;
            source.transformComponent.CopyValuesTo(copy.transformComponent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component d = Engine.Construct(copy, c.GetType());
                if (d == null)
                {
                    continue;
                }
                Behaviour sourceBehaviour = c as Behaviour;
                if (sourceBehaviour != null)
                {
                    ((Behaviour)d).isEnabled = sourceBehaviour.isEnabled;
                }
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in source.transformComponent.children)
            {
                GameObject childCopy = CloneTree(child.owner, map, pairs, false);
                childCopy.transformComponent.parentTransform = copy.transformComponent;
                copy.transformComponent.children.Add(childCopy.transformComponent);
            }
            return copy;
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool engineType = Placeholders.IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || (!engineType && !Placeholders.IsSerializedField(f)))
                    {
                        continue;
                    }
                    bool copied;
                    object value = CopyValue(f.GetValue(source), map, 0, out copied);
                    if (copied)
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
        }

        // The copy of a serialized value; copied is false for values that Unity does not serialize
        // (the field then keeps what the constructor gave it).
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, out bool copied)
        {
            copied = true;
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            // A struct is returned as it is, so an Object field inside a serializable struct still
            // points into the original hierarchy, where Unity's serialization would point it at
            // the copy.
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                copied = false;
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    copied = false;
                    return null;
                }
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    bool ok;
                    object element = CopyValue(array.GetValue(i), map, depth + 1, out ok);
                    if (ok)
                    {
                        result.SetValue(element, i);
                    }
                }
                return result;
            }
            if (Placeholders.IsList(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    bool ok;
                    object element = CopyValue(item, map, depth + 1, out ok);
                    list.Add(ok ? element : null);
                }
                return list;
            }
            if (Placeholders.IsSerializableClass(type))
            {
                object result = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in Placeholders.SerializedFieldsOfAnyType(type))
                {
                    bool ok;
                    object fieldValue = CopyValue(f.GetValue(value), map, depth + 1, out ok);
                    if (ok)
                    {
                        f.SetValue(result, fieldValue);
                    }
                }
                return result;
            }
            copied = false;
            return null;
        }
    }
}
