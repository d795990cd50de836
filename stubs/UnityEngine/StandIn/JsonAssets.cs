// Part of the Unity engine stand-in: builds a Resources asset from its JSON file, as Unity's serializer
// would from the asset: each key of the JSON object names a public or [SerializeField] field; values are
// strings, numbers, booleans, enums (by name or number), arrays and lists, nested objects for
// [Serializable] classes and structs, a path string (or null) for a reference to another asset, and an
// object for a GameObject or component of the prefab itself (a child of the owner). A prefab
// GameObject's file names its root's components by type, each with its fields, and may give "name"
// and "children" (child GameObjects in the same form). A Transform's value may give its localPosition
// and localScale ({"x": .., "y": .., "z": ..}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    internal static class JsonAssets
    {
        internal static void Populate(object target, string file, GameObject ownerGo)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        Debug.LogWarning("Resources: " + file + " does not hold a JSON object.");
                        return;
                    }
                    SetFields(target, doc.RootElement, file, ownerGo);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Resources: cannot read " + file + ": " + e.Message);
            }
        }

        /// <summary>A prefab GameObject from its file: each key names a component type of the prefab's
        /// root, each value holds that component's fields; "name" names the object and "children" lists
        /// its child GameObjects in the same form.</summary>
        internal static void PopulatePrefab(GameObject prefab, string file)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        Debug.LogWarning("Resources: " + file + " does not hold a JSON object.");
                        return;
                    }
                    AddComponents(prefab, doc.RootElement, file);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Resources: cannot read " + file + ": " + e.Message);
            }
        }

        private static void AddComponents(GameObject go, JsonElement json, string file)
        {
            foreach (JsonProperty property in json.EnumerateObject())
            {
                if (property.Name == "name")
                {
                    go.name = property.Value.GetString();
                    continue;
                }
                if (property.Name == "children")
                {
                    foreach (JsonElement item in property.Value.EnumerateArray())
                    {
                        AddComponents(Placeholders.NewPlaceholderObject("GameObject", go), item, file);
                    }
                    continue;
                }
                Type type = FindComponentType(property.Name);
                if (type == null)
                {
                    Debug.LogWarning("Resources: " + file + ": no component type '" + property.Name + "'.");
                    continue;
                }
                AddComponent(go, type, property.Value, file);
            }
        }

        private static Component AddComponent(GameObject go, Type type, JsonElement fields, string file)
        {
            Component c = Engine.AttachComponent(go, type);
            Transform t = c as Transform;
            if (t != null && fields.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in fields.EnumerateObject())
                {
                    if (property.Name == "localPosition")
                    {
                        t.localPosition = (Vector3)Convert(property.Value, typeof(Vector3), file, go);
                    }
                    else if (property.Name == "localScale")
                    {
                        t.localScale = (Vector3)Convert(property.Value, typeof(Vector3), file, go);
                    }
                }
            }
            if (c == null || Placeholders.IsEngineType(type))
            {
                return c;
            }
            if (fields.ValueKind == JsonValueKind.Object)
            {
                SetFields(c, fields, file, go);
            }
            Placeholders.Fill(c, go, new List<Type> { type });
            AfterDeserialize(c);
            return c;
        }

        private static Type FindComponentType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return null;
        }

        internal static void AfterDeserialize(object target)
        {
            ISerializationCallbackReceiver receiver = target as ISerializationCallbackReceiver;
            if (receiver == null)
            {
                return;
            }
            try
            {
                receiver.OnAfterDeserialize();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            foreach (FieldInfo f in Placeholders.SerializedFieldsOfAnyType(type))
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            return null;
        }

        private static void SetFields(object target, JsonElement json, string file, GameObject ownerGo)
        {
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo f = FindField(target.GetType(), property.Name);
                if (f == null)
                {
                    Debug.LogWarning("Resources: " + file + ": " + target.GetType().Name + " has no serialized field '" + property.Name + "'.");
                    continue;
                }
                object value = Convert(property.Value, f.FieldType, file, ownerGo);
                f.SetValue(target, value);
            }
        }

        private static object Convert(JsonElement json, Type type, string file, GameObject ownerGo)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                if (json.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(type, json.GetString(), true);
                }
                return Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                string text = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
                return System.Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.ValueKind == JsonValueKind.Object && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                {
                    // An object of the prefab itself: a child of the owner; a GameObject's value names
                    // its components, a component's value holds its fields.
                    GameObject child = Placeholders.NewPlaceholderObject(type.Name, ownerGo);
                    if (type == typeof(GameObject))
                    {
                        AddComponents(child, json, file);
                        return child;
                    }
                    return AddComponent(child, type, json, file);
                }
                // A reference to another asset, by its Resources path.
                return json.ValueKind == JsonValueKind.String ? Resources.Load(json.GetString(), type) : null;
            }
            Type elementType = Placeholders.ElementType(type);
            if (elementType != null)
            {
                return Placeholders.MakeCollection(type, ConvertItems(json, elementType, file, ownerGo));
            }
            if (json.ValueKind == JsonValueKind.Object)
            {
                object instance = Activator.CreateInstance(type, true);
                SetFields(instance, json, file, ownerGo);
                if (!type.IsValueType)
                {
                    // Fields the file leaves out get what Unity's serializer gives them ("" and empty lists).
                    Placeholders.Fill(instance, ownerGo, new List<Type> { type });
                }
                return instance;
            }
            throw new FormatException("cannot read " + json.GetRawText() + " as " + type.Name);
        }

        private static List<object> ConvertItems(JsonElement json, Type elementType, string file, GameObject ownerGo)
        {
            List<object> items = new List<object>();
            if (json.ValueKind != JsonValueKind.Array)
            {
                throw new FormatException("expected an array for a list of " + elementType.Name);
            }
            foreach (JsonElement item in json.EnumerateArray())
            {
                items.Add(Convert(item, elementType, file, ownerGo));
            }
            return items;
        }
    }
}
