/*
 * Holds the reward slot rectangles for the rewards area; in the editor, an empty or missing list
 * is filled with every child RectTransform except this object's own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardsAreaView : MonoBehaviour, IRewardsAreaView
{
    [SerializeField] private List<RectTransform> _slots;

    public IEnumerable<RectTransform> Slots => _slots;
    public int SlotsCount => _slots.Count;

    private void OnValidate()
    {
        if (_slots == null || _slots.Count == 0)
        {
            _slots = GetComponentsInChildren<RectTransform>(true).Where(rt => rt.gameObject != gameObject).ToList();
        }
    }
}
