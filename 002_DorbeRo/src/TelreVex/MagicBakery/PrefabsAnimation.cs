/*
 * Serializable pairing of a prefab with a float time.
 */
using System;
using UnityEngine;

namespace TelreVex.MagicBakery
{
    [Serializable]
    public struct PrefabsAnimation
    {
        public GameObject prefab;
        public float time;
    }
}
