// Stand-in for Lean Pool (an object pool for Unity): Spawn reuses a despawned copy of the prefab or makes a new one; Despawn deactivates it and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        private static readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

        public static GameObject Spawn(GameObject prefab)
        {
            GameObject clone = null;
            if (_free.TryGetValue(prefab, out var stack))
            {
                while (stack.Count > 0 && clone == null)
                {
                    clone = stack.Pop();
                }
            }
            if (clone == null)
            {
                clone = Object.Instantiate(prefab);
                _prefabOf[clone] = prefab;
            }
            clone.SetActive(true);
            return clone;
        }

        public static void Despawn(GameObject clone)
        {
            if (clone == null)
            {
                return;
            }
            if (!_prefabOf.TryGetValue(clone, out var prefab))
            {
                Object.Destroy(clone);
                return;
            }
            clone.SetActive(false);
            if (!_free.TryGetValue(prefab, out var stack))
            {
                _free[prefab] = stack = new Stack<GameObject>();
            }
            stack.Push(clone);
        }
    }
}
