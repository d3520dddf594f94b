// Stand-in for UnityEngine.LayerMask: a bit mask of layers; layer names have fixed indices.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come only from this fixed table, not from the project's settings as in
        /// Unity.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Slinki", 8 },
        };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out var i) ? i : -1;
    }
}
