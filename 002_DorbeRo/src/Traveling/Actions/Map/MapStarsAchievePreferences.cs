/*
 * Serialized tuning asset for the star reward animation, created from the editor asset menu.
 * Private fields are edited in the inspector and read through read-only properties.
 * AnimateAchieveStarsTask reads the two leg durations, their position and scale curves, and the
 * highlight delay.
 */
using UnityEngine;

namespace Traveling.Actions.Map
{
    [CreateAssetMenu(menuName = "Data/AchieveReward/StarsAchievePreferences", fileName = "StarsAchievePreferences")]
    public class MapStarsAchievePreferences : ScriptableObject
    {
        [SerializeField]
        private float _delayBetweenStarsAchieve = .2f;
        [SerializeField]
        private float _initialAnimationDuration;
        /// <summary>
        /// Total spread of one highlight pass, not a per-star wait: it is divided by the star
        /// count, so 0.6 with 3 stars waits 0.2 after each.
        /// </summary>
        [SerializeField]
        private float _delayBetweenAnimations;
        [SerializeField]
        private float _finalAnimationDuration;
        [SerializeField]
        private AnimationCurve _initialAnimationPositionCurve;
        [SerializeField]
        private AnimationCurve _initialAnimationScaleCurve;
        [SerializeField]
        private AnimationCurve _finalAnimationPositionCurve;
        [SerializeField]
        private AnimationCurve _finalAnimationScaleCurve;

        public float InitialAnimationDuration => _initialAnimationDuration;
        public float DelayBetweenAnimations => _delayBetweenAnimations;
        public float FinalAnimationDuration => _finalAnimationDuration;
        public AnimationCurve InitialAnimationPositionCurve => _initialAnimationPositionCurve;
        public AnimationCurve InitialAnimationScaleCurve => _initialAnimationScaleCurve;
        public AnimationCurve FinalAnimationPositionCurve => _finalAnimationPositionCurve;
        public AnimationCurve FinalAnimationScaleCurve => _finalAnimationScaleCurve;
        public float DelayBetweenStarsAchieve => _delayBetweenStarsAchieve;
    }
}
