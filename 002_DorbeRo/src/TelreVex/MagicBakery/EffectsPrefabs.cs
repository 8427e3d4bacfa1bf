/*
 * Asset grouping effect prefabs: each Effects entry pairs a list of animation names with an array
 * of prefabs, each carrying a float time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery
{
    [CreateAssetMenu]
    public class EffectsPrefabs : ScriptableObject {

        [System.Serializable]
        public class PrefabsAnimation
        {
            public GameObject prefab;
            public float time;
        }

        [System.Serializable]
        public class Effects
        {
            public List<string> namesAnim;
            public PrefabsAnimation[] prefabs;
        }

        public List<Effects> effects;
    }
}
