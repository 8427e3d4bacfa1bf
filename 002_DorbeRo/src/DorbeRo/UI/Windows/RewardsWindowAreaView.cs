/*
 * Holds the slot rectangles of one reward layout. The animator picks the area whose SlotsCount
 * equals the reward count and places reward i at slot i.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowAreaView : MonoBehaviour
    {
        [SerializeField] private List<RectTransform> _slots;

        public List<RectTransform> Slots => _slots;
        public int SlotsCount => _slots.Count;

        /// <summary>
        /// In the editor, fills an empty list with every descendant RectTransform, inactive ones
        /// included, except this object's own, in hierarchy order.
        /// </summary>
        private void OnValidate()
        {
            if (_slots == null || _slots.Count == 0)
            {
                var slots = GetComponentsInChildren<RectTransform>(true)
                    .Where(rt => rt.gameObject != gameObject);

                _slots = new List<RectTransform>(slots);
            }
        }
    }
}
