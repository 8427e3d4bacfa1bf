/*
 * Adds nothing to StatePrefabTargetProvider; all behaviour comes from that base, built from a
 * prefab path.
 */
using Base.Managers;
using Injection;
using MVC;
using MVC.Unity;
using UnityEngine;

namespace DorbeRo.Configurations
{
    public class MapPrefabProvider<T> : StatePrefabTargetProvider<T> where T : MonoBehaviour
    {
        public MapPrefabProvider(string prefabPath) : base(prefabPath)
        {
        }
    }
}
