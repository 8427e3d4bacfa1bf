// Stand-in for Spine.Unity (Spine runtime for Unity): SkeletonGraphic holds a skeleton and its animation state and advance it each frame; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public Skeleton Skeleton { get; } = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();

        public virtual void Update() => AnimationState.Update(Time.deltaTime);
    }
}
