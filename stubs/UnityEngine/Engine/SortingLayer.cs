// Stand-in for UnityEngine.SortingLayer and LayerMask (Unity engine): there are no project settings, so a sorting layer or layer name gets the next free id the first time it is named, and keeps it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        public int id { get; private set; }
        public string name => IDToName(id);
        public int value => id;

        public static SortingLayer[] layers
        {
            get
            {
                var result = new SortingLayer[_names.Count];
                for (int i = 0; i < result.Length; i++) result[i] = new SortingLayer { id = i };
                return result;
            }
        }

        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int i = _names.IndexOf(name);
            if (i >= 0) return i;
            _names.Add(name);
            return _names.Count - 1;
        }
        public static string IDToName(int id) => id >= 0 && id < _names.Count ? _names[id] : "<unknown layer>";
        public static int GetLayerValueFromID(int id) => id;
        public static int GetLayerValueFromName(string name) => NameToID(name);
        public static bool IsValid(int id) => id >= 0 && id < _names.Count;
    }

    public struct LayerMask
    {
        private static readonly string[] _names = new string[32];
        static LayerMask()
        {
            _names[0] = "Default"; _names[1] = "TransparentFX"; _names[2] = "Ignore Raycast"; _names[4] = "Water"; _names[5] = "UI";
        }

        private int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The built-in layers keep Unity's numbers; any other name takes the next free user layer (8 and up).</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = System.Array.IndexOf(_names, layerName);
            if (i >= 0) return i;
            // Unity gives -1 for a name the project lacks; here it takes a free layer 8 to 31, and
            // -1 only when none is left.
            for (i = 8; i < 32; i++)
                if (_names[i] == null) { _names[i] = layerName; return i; }
            return -1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? _names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
