/*
 * Inspector-edited asset of tuning values for the booster reward animation, created from the
 * Data/AchieveReward asset menu. Each serialized field is exposed through a read-only getter that
 * returns the stored value unchanged. The NaughtyAttributes BoxGroup attributes only group the
 * fields under Indicator, Move to middle and Move to target headings in the inspector. The class
 * does no validation itself, so ranges and units are whatever the consuming animation expects.
 */
using UnityEngine;

namespace Traveling.Tasks.Map.Animations
{
    [CreateAssetMenu(menuName = "Data/AchieveReward/BoostersAchievePreferences", fileName = "BoostersAchievePreferences")]
    public class BoostersAchievePreferences : ScriptableObject
    {
        /// <summary>
        /// A 2D offset for the boosters' starting point, read through BoostersOriginOffset.
        /// </summary>
        [SerializeField]
        private Vector2 _boostersOriginOffset;

        /// <summary>
        /// Range for the random spread of the boosters' starting points, exposed as
        /// BoostersOriginScatter.
        /// </summary>
        [SerializeField]
        private Vector2 _boostersOriginScatter;

        [SerializeField]
        private Vector2 _boostersMiddleOffset;

        /// <summary>
        /// Exposed under the same misspelled name BoostersContaienerSize, so renaming the field or
        /// the getter changes how callers must reference it.
        /// </summary>
        [SerializeField]
        private float _boostersContaienerSize;

        [SerializeField]
        private AnimationCurve _boostersVerticalPositionCurve;

        /// <summary>
        /// Initial, middle and target sizes are plain floats, each exposed by its own getter.
        /// </summary>
        [SerializeField]
        private float _boostersInitialSize;

        [SerializeField]
        private float _boostersMiddleSize;

        [SerializeField]
        private float _boostersTargetSize;
        
        #region Indcator

        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private Vector2 _indicatorPositionOffset;
        
        /// <summary>
        /// This field has no underscore prefix, unlike its neighbours. It is still serialized and
        /// is read through IndicatorZoomInDuration.
        /// </summary>
        [SerializeField]
        [NaughtyAttributes.BoxGroup("Indicator")]
        private float indicatorZoomInDuration;
        
        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private AnimationCurve _indicatorZoomInPositionCurve;

        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private AnimationCurve _indicatorZoomInScaleCurve;

        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private float _indicatorZoomOutDuration;
        
        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private AnimationCurve _indicatorZoomOutPositionCurve;
        
        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private AnimationCurve _indicatorZoomOutScaleCurve;

        [NaughtyAttributes.BoxGroup("Indicator")]
        [SerializeField]
        private float _indicatorIncrementDuration;

        #endregion

        #region Move to middle

        /// <summary>
        /// Delay and duration for the move-to-middle phase, paired with its position and scale
        /// curves below.
        /// </summary>
        [NaughtyAttributes.BoxGroup("Move to middle")]
        [SerializeField]
        private float _moveToMiddleDelay;
        
        [SerializeField]
        [NaughtyAttributes.BoxGroup("Move to middle")]
        private float _moveToMiddleDuration;
        
        [NaughtyAttributes.BoxGroup("Move to middle")]
        [SerializeField]
        private AnimationCurve _moveToMiddlePositionCurve;

        [NaughtyAttributes.BoxGroup("Move to middle")]
        [SerializeField]
        private AnimationCurve _moveToMiddleScaleCurve;
        
        #endregion
        
        #region Move to target
        
        /// <summary>
        /// Delay and duration for the final move, paired with the move-to-target curves.
        /// </summary>
        [NaughtyAttributes.BoxGroup("Move to target")]
        [SerializeField]
        private float _moveToTargetDelay;
        
        [NaughtyAttributes.BoxGroup("Move to target")]
        [SerializeField]
        private float _moveToTargetDuration;
        
        [SerializeField]
        [NaughtyAttributes.BoxGroup("Move to target")]
        private AnimationCurve _moveToTargetPositionCurve;

        [NaughtyAttributes.BoxGroup("Move to target")]
        [SerializeField]
        private AnimationCurve _moveToTargetScaleCurve;
        
        #endregion

        public Vector2 BoostersOriginOffset => _boostersOriginOffset;

        public Vector2 BoostersOriginScatter => _boostersOriginScatter;

        public Vector2 IndicatorPositionOffset => _indicatorPositionOffset;

        public float IndicatorZoomInDuration => indicatorZoomInDuration;

        public float IndicatorZoomOutDuration => _indicatorZoomOutDuration;

        public float IndicatorIncrementDuration => _indicatorIncrementDuration;

        public float MoveToMiddleDelay => _moveToMiddleDelay;
        
        public float MoveToMiddleDuration => _moveToMiddleDuration;
        
        public float MoveToTargetDelay => _moveToTargetDelay;
        
        public float MoveToTargetDuration => _moveToTargetDuration;

        public Vector2 BoostersMiddleOffset => _boostersMiddleOffset;

        public AnimationCurve MoveToMiddlePositionCurve => _moveToMiddlePositionCurve;

        public AnimationCurve MoveToMiddleScaleCurve => _moveToMiddleScaleCurve;

        public AnimationCurve MoveToTargetPositionCurve => _moveToTargetPositionCurve;

        public AnimationCurve MoveToTargetScaleCurve => _moveToTargetScaleCurve;

        public AnimationCurve IndicatorZoomInScaleCurve => _indicatorZoomInScaleCurve;

        public AnimationCurve IndicatorZoomOutScaleCurve => _indicatorZoomOutScaleCurve;
        
        public float BoostersContaienerSize => _boostersContaienerSize;

        public AnimationCurve IndicatorZoomInPositionCurve => _indicatorZoomInPositionCurve;

        public AnimationCurve BoostersVerticalPositionCurve => _boostersVerticalPositionCurve;

        public AnimationCurve IndicatorZoomOutPositionCurve => _indicatorZoomOutPositionCurve;

        public float BoostersInitialSize => _boostersInitialSize;

        public float BoostersMiddleSize => _boostersMiddleSize;

        public float BoostersTargetSize => _boostersTargetSize;
    }
}
