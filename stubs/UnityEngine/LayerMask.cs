// Stand-in for UnityEngine's LayerMask (Unity is not available here).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] builtInNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
        };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask mask = new LayerMask();
            mask.value = value;
            return mask;
        }

        /// <summary>-1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtInNames, layerName);
        }

        /// <summary>"" for a layer without a name.</summary>
        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < builtInNames.Length ? builtInNames[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
