// Stand-in for UnityEngine.LayerMask (Unity engine): layer names to numbers. Unity's built-in layers keep
// their numbers; any other name (the project's own layers, whose table is not here) gets the next free
// user layer from 8 on, the first time it is asked, and keeps it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private const int FirstUserLayer = 8;

        private static Dictionary<string, int> s_Layers = BuiltInLayers();

        private static int s_NextUserLayer = FirstUserLayer;

        private static Dictionary<string, int> BuiltInLayers()
        {
            return new Dictionary<string, int>
            {
                { "Default", 0 },
                { "TransparentFX", 1 },
                { "Ignore Raycast", 2 },
                { "Water", 4 },
                { "UI", 5 },
            };
        }

        /// <summary>Back to the built-in layers only (a new game).</summary>
        internal static void ResetState()
        {
            s_Layers = BuiltInLayers();
            s_NextUserLayer = FirstUserLayer;
        }

        /// <summary>The layer's number; -1 for an empty name or when all 32 layers are taken.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer;
            if (s_Layers.TryGetValue(layerName, out layer)) return layer;
            if (s_NextUserLayer > 31) return -1;
            layer = s_NextUserLayer++;
            s_Layers[layerName] = layer;
            return layer;
        }
    }
}
