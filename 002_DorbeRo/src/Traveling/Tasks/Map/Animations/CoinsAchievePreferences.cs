/*
 * Inspector-edited asset of tuning values for the coin reward animation in AnimateAchieveGoldTask,
 * created from the Data/AchieveReward asset menu. Each field has a default and a read-only getter.
 * Offsets are added to a screen-space footer point before conversion to world space, while the
 * scatter vectors are added after conversion, in world units.
 */
using UnityEngine;

namespace Traveling.Tasks.Map.Animations
{
    [CreateAssetMenu(menuName = "Data/AchieveReward/CoinsAchievePreferences", fileName = "CoinsAchievePreferences")]
    public class CoinsAchievePreferences : ScriptableObject
    {
        /// <summary>
        /// Number of coin objects spawned and the divisor for each visible increment. With 0 coins,
        /// no per-coin callback runs and the visible total changes only through the reset and the
        /// final sync.
        /// </summary>
        [SerializeField]
        private int _totalCoinsCount = 7;

        /// <summary>
        /// When false, the "+N" indicator chain is not added to the parallel block.
        /// </summary>
        [SerializeField]
        private bool _isShowIndicator = true;
        
        /// <summary>
        /// Declared as Vector2 but initialised from a Vector3, so the z component is dropped. The
        /// offset is added to the footer point to place the coins' middle point.
        /// </summary>
        [SerializeField]
        private Vector2 _initialPositionOffset = new Vector3(0, -100);
        
        /// <summary>
        /// Screen-space start and end offsets for the indicator's flight from the footer point.
        /// </summary>
        [SerializeField]
        private Vector2 _initialIndicatorPositionOffset = new Vector3(0, -100);
        
        [SerializeField]
        private Vector2 _finalIndicatorPositionOffset = new Vector3(0, -100);

        [SerializeField]
        private float _initialAnimationDuration;

        /// <summary>
        /// Used as the stagger between consecutive coin start times.
        /// </summary>
        [SerializeField]
        private float _initialAnimationDelay;

        [SerializeField]
        private float _finalAnimationDuration;

        [SerializeField]
        private float _finalAnimationDelay;

        [SerializeField]
        private AnimationCurve _initialAnimationPositionCurve;

        [SerializeField]
        private AnimationCurve _initialAnimationScaleCurve;

        [SerializeField]
        private AnimationCurve _finalAnimationPositionCurve;

        [SerializeField]
        private AnimationCurve _finalAnimationScaleCurve;

        /// <summary>
        /// Half-widths of the random start spread per axis. The default (0.2, 0.05, 0) spreads
        /// coins horizontally more than vertically.
        /// </summary>
        [SerializeField]
        private Vector3 _initialPositionScatter = new Vector3(0.2f, 0.05f, 0f);

        /// <summary>
        /// Half-widths of the random spread around the middle point. It defaults wider than the
        /// start spread.
        /// </summary>
        [SerializeField]
        private Vector3 _middlePositionScatter = new Vector3(0.5f, 0.2f, 0f);
        
        [SerializeField]
        private float _indicatorAnimationDuration;

        [SerializeField]
        private AnimationCurve _indicatorAnimationPositionCurve;

        [SerializeField]
        private AnimationCurve _indicatorAnimationScaleCurve;

        public float InitialAnimationDuration => _initialAnimationDuration;

        public float FinalAnimationDuration => _finalAnimationDuration;

        public AnimationCurve InitialAnimationPositionCurve => _initialAnimationPositionCurve;

        public AnimationCurve InitialAnimationScaleCurve => _initialAnimationScaleCurve;

        public AnimationCurve FinalAnimationPositionCurve => _finalAnimationPositionCurve;

        public AnimationCurve FinalAnimationScaleCurve => _finalAnimationScaleCurve;

        public float FinalAnimationDelay => _finalAnimationDelay;

        public float InitialAnimationDelay => _initialAnimationDelay;

        public float IndicatorAnimationDuration => _indicatorAnimationDuration;

        public AnimationCurve IndicatorAnimationPositionCurve => _indicatorAnimationPositionCurve;

        public AnimationCurve IndicatorAnimationScaleCurve => _indicatorAnimationScaleCurve;

        public int TotalCoinsCount => _totalCoinsCount;

        public Vector3 MiddlePositionScatter => _middlePositionScatter;

        public Vector3 InitialPositionScatter => _initialPositionScatter;

        public bool IsShowIndicator => _isShowIndicator;

        public Vector2 InitialPositionOffset => _initialPositionOffset;

        public Vector2 InitialIndicatorPositionOffset => _initialIndicatorPositionOffset;

        public Vector2 FinalIndicatorPositionOffset => _finalIndicatorPositionOffset;
    }
}
