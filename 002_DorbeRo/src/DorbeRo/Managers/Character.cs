/*
 * Wraps a UI character drawn by a Spine SkeletonGraphic and gives null-guarded access to its
 * animation on track 0. CharacterAnimationEntity describes one step of a sequence (animation name,
 * loop flag, action), and Character plays steps by setting or queuing animations, switching skins
 * and resetting to the setup pose.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace DorbeRo.Managers
{
    public class CharacterAnimationEntity
    {
        public string Name;
        public bool Loop;
        public Casino.Managers.CharacterActionType Action;
    }
}

namespace DorbeRo.Managers
{
    public class Character : MonoBehaviour
    {
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private SkeletonGraphic _skeleton;
        [SerializeField] private MeshRenderer _meshRenderer;

        /// <summary>
        /// Use the serialized reference when it is assigned; otherwise look the component up once
        /// and cache it in the field.
        /// </summary>
        public RectTransform RectTransform => _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
        public SkeletonGraphic Skeleton => _skeleton ?? (_skeleton = GetComponentInChildren<SkeletonGraphic>());

        /// <summary>
        /// Reads the field rather than the Skeleton property, so it stays null until the field is
        /// assigned or Skeleton has been read.
        /// </summary>
        public global::Spine.AnimationState AnimationState => _skeleton != null ? _skeleton.AnimationState : null;
        public TrackEntry CurrentTrackEntry => AnimationState.GetCurrent(0);
        /// <summary>
        /// AnimationState and GetCurrent(0) are both null-checked, so an empty track 0 gives
        /// null here.
        /// </summary>
        public global::Spine.Animation Animation => AnimationState != null ? AnimationState.GetCurrent(0)?.Animation : null;
        public string AnimationName => Animation != null ? Animation.Name : string.Empty;
        public string CurrentAnimationName => Skeleton.AnimationState.GetCurrent(0).animation.Name;
        public float AnimationDuration => Animation != null ? Animation.Duration : 0f;

        public void SetAnimation(string animationName, bool loop = false)
        {
            // Replaces whatever is playing on track 0 right away.
            if(AnimationState != null)
                AnimationState.SetAnimation(0, animationName, loop);
        }

        public void AddAnimation(string animationName, bool loop = false)
        {
            // Queues after the current entry on track 0, with no extra delay.
            if(AnimationState != null)
                AnimationState.AddAnimation(0, animationName, loop, 0f);
        }

        public void SetSkin(string skinName)
        {
            if (_skeleton != null)
            {
                // The setup pose is restored after the skin change so attachments from the old
                // skin don't linger, then the current animation is applied again so the pose
                // matches it.
                Skeleton.Skeleton.SetSkin(skinName);
                Skeleton.Skeleton.SetSlotsToSetupPose();
                Skeleton.AnimationState.Apply(_skeleton.Skeleton);
            }
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void Reset()
        {
            if (Skeleton != null)
            {
                // Empties track 0 and returns bones and slots to the setup pose.
                Skeleton.AnimationState.ClearTrack(0);
                Skeleton.Skeleton.SetToSetupPose();
            }
        }
    }
}
