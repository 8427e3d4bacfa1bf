/*
 * Groups queued prefab results into one list per PrefabPriority value, keyed by the value's int.
 * Clear rebuilds a list for each enum value, so Add throws KeyNotFoundException only for a
 * priority outside the defined values. GetPrefabResults hands out the live first non-empty list in
 * the dictionary's enumeration order, not a copy, and returns null when everything is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MVC.Unity
{
    public sealed class LoadingPrefabsContainer
    {
        private readonly Dictionary<int, List<PrefabResult>> _map;

        public LoadingPrefabsContainer()
        {
            _map = new Dictionary<int, List<PrefabResult>>();
            Clear();
        }

        public void Clear()
        {
            _map.Clear();
            foreach (var priority in EnumUtils.GetValues<PrefabPriority>())
            {
                // Each list starts with room for 10000 entries, so ordinary queues do not resize.
                _map.Add((int)priority, new List<PrefabResult>(10000));
            }
        }

        public void Add(PrefabResult prefab)
        {
            _map[(int)prefab.Priority].Add(prefab);
        }

        public bool IsEmpty
        {
            get
            {
                foreach (var list in _map.Values)
                {
                    if (list.Count > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public IEnumerable<PrefabResult> All
        {
            get
            {
                foreach (var list in _map.Values)
                {
                    foreach (var prefab in list)
                    {
                        yield return prefab;
                    }
                }
            }
        }

        public int Count
        {
            get
            {
                // Count walks every list through All on each call.
                return All.Count();
            }
        }

        public List<PrefabResult> GetPrefabResults()
        {
            foreach (var prefabResults in _map.Values)
            {
                if (prefabResults.Count > 0)
                {
                    return prefabResults;
                }
            }

            return null;
        }
    }
}
