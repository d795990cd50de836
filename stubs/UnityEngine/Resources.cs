// Stand-in for UnityEngine.Resources (Unity engine): assets by path. Where <resources folder>/<path>.json
// exists (the folder given to StandIn.Runtime.Init), the asset is built from it: a JSON object of public
// and [SerializeField] field names to values, then OnAfterDeserialize. A component type comes on a prefab
// GameObject; a GameObject's file names its components by type, each with its fields (see JsonAssets).
// Anything else is a blank placeholder of the asked type (missing art), a prefab GameObject for
// GameObject. The same path and type give the same asset again.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ResetCache()
        {
            cache = new Dictionary<string, Object>();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null)
            {
                return null;
            }
            string key = systemTypeInstance.AssemblyQualifiedName + "|" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && Object.IsAlive(asset))
            {
                return asset;
            }
            asset = Build(path, systemTypeInstance);
            cache[key] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Done on the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest request = new ResourceRequest();
            request.loaded = Load(path, typeof(T));
            request.completeAtFrame = Engine.FrameCount + 1;
            Engine.AddPendingOperation(request);
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.done = true;
            return op;
        }

        private static Object Build(string path, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            string name = path;
            int slash = path.LastIndexOf('/');
            if (slash >= 0)
            {
                name = path.Substring(slash + 1);
            }
            string file = string.IsNullOrEmpty(Engine.ResourcesPath) ? null : Path.Combine(Engine.ResourcesPath, path + ".json");
            bool fileExists = file != null && File.Exists(file);
            bool fromJson = fileExists && type != typeof(GameObject);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholders.NewPlaceholderObject(name, null);
                if (type == typeof(GameObject))
                {
                    if (fileExists)
                    {
                        JsonAssets.PopulatePrefab(prefab, file);
                    }
                    return prefab;
                }
                if (type.IsAbstract || type.IsInterface || typeof(Transform).IsAssignableFrom(type))
                {
                    return prefab.transformComponent;
                }
                Component c = Engine.AttachComponent(prefab, type);
                if (c == null)
                {
                    return null;
                }
                if (fromJson)
                {
                    JsonAssets.Populate(c, file, prefab);
                }
                Placeholders.Fill(c, prefab, new List<Type> { type });
                if (fromJson)
                {
                    JsonAssets.AfterDeserialize(c);
                }
                return c;
            }
            Object asset = Placeholders.CreateBlankAsset(type, name, null);
            if (asset != null && fromJson)
            {
                JsonAssets.Populate(asset, file, null);
                Placeholders.Fill(asset, null, new List<Type> { type });
                JsonAssets.AfterDeserialize(asset);
            }
            return asset;
        }
    }
}
