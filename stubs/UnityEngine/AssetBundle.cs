// Stand-in for UnityEngine.AssetBundle (Unity engine): a bundle of assets. The bundles' contents (Unity's
// serialized art) cannot be read here, so a bundle that loads is empty of real assets: LoadAsset answers a
// blank placeholder of the asked type, named after the asset (the same one each time), as Resources does
// for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        private bool m_Unloaded;

        internal AssetBundle()
        {
        }

        /// <summary>The bundle of the file, or null (with an error, as Unity logs) when there is no such file.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileNameWithoutExtension(path);
            return bundle;
        }

        /// <summary>Loads on the next frame; the request's assetBundle is null for no data.</summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.completeAtFrame = Engine.FrameCount + 1;
            request.completion = delegate
            {
                if (binary == null || binary.Length == 0)
                {
                    Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                    return;
                }
                request.bundle = new AssetBundle();
                request.bundle.name = "Memory";
            };
            Engine.AddPendingOperation(request);
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        /// <summary>A blank placeholder of the type, named after the last part of name; null once unloaded.</summary>
        private Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded || string.IsNullOrEmpty(name) || type == null || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            string key = type.AssemblyQualifiedName + "|" + name;
            Object asset;
            if (m_Loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            asset = MakeBlank(Path.GetFileNameWithoutExtension(name), type);
            if (asset != null)
            {
                m_Loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Loaded.Values)
                {
                    if (asset)
                    {
                        Object.DestroyImmediate(asset is Component ? ((Component)asset).gameObject : asset);
                    }
                }
            }
            m_Loaded.Clear();
        }

        private static Object MakeBlank(string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return Placeholders.NewPlaceholderObject(name, null);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholders.NewPlaceholderObject(name, null);
                if (type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
                {
                    return prefab.transformComponent;
                }
                return Placeholders.AttachFilled(prefab, type, new List<Type>());
            }
            return Placeholders.CreateBlankAsset(type, name, null);
        }
    }
}
