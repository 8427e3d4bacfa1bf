/*
 * Drop target view: an item type, a position, and prepare and drop animations with their
 * durations.
 */
using UnityEngine;

namespace DorbeRo.RewardDrop
{
    public interface IRewardDropTargetView
    {
        int DropItemType { get; }
        float PrepareAnimationDuration { get; }
        float DropAnimationDuration { get; }

        Vector3 Position { get; }

        void AnimatePrepare();
        void AnimateDrop();
    }
}
