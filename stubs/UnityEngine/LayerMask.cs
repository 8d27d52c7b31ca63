// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Layer names: Unity's built-in ones, then the host's, then a stable number per new name.</summary>
    public struct LayerMask
    {
        /// <summary>Host side: extra layer names and their numbers.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName == null) return -1;
            if (Layers.TryGetValue(layerName, out layer)) return layer;
            layer = 8;
            while (Layers.ContainsValue(layer)) layer++;
            Layers[layerName] = layer;
            return layer;
        }
    }
}
