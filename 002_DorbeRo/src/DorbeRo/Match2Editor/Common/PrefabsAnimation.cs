/*
 * Pairs a prefab with a float time; marked Serializable so Unity can store it in fields of
 * components or assets.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DorbeRo.Match2Editor.Common
{
    [Serializable]
    public struct PrefabsAnimation
    {
        public GameObject prefab;
        public float time;
    }
}
