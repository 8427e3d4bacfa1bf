/*
 * Designer-tuned settings asset for the postcard reward animation. It holds the fade time, the
 * starting scale relative to the map node, and the middle-screen offset and scale where the first
 * leg ends and the second begins. It also holds each leg's duration and ease plus the target
 * scale. The constructor sets defaults for a new asset; saved values replace them when an existing
 * asset is deserialized.
 */
using UnityEngine;

namespace Traveling.Tasks.Map.Animations
{
    [CreateAssetMenu(menuName = "Data/AchieveReward/PostcardAchievePreferences", fileName = "PostcardAchievePreferences")]
    public class PostcardAchievePreferences : ScriptableObject
    {
        /// <summary>
        /// Range limits the inspector slider to 0.01 through 1; the 0.5 default sits inside it.
        /// </summary>
        [SerializeField]
        [Range(0.01f, 1f)]
        private float _fadeDuration;
        
        [Space]
        [SerializeField]
        private float initialScreenScaleFactor;
        
        [Space]
        [SerializeField]
        private Vector2 _middleScreenPositionOffset;
        [SerializeField]
        private Vector2 _middleScreenScale;
        
        [Space]
        [SerializeField]
        private float _moveToMiddleDiration;
        [SerializeField]
        private AnimationCurve _moveToMiddleEase;
        
        [SerializeField] 
        [Space]
        private Vector2 _targetScreenScale;
        [Space]
        [SerializeField]
        private float _moveToTargetDelay;
        [SerializeField]
        private float _moveToTargetDiration;
        [SerializeField]
        private AnimationCurve _moveToTargetEase;

        public PostcardAchievePreferences()
        {
            _fadeDuration = 0.5f;
            initialScreenScaleFactor = 0.3f;
            _middleScreenPositionOffset = Vector2.zero;
            _middleScreenScale = Vector2.one * 2f;
            _moveToMiddleDiration = 1f;
            // EaseInOut from (0,0) to (1,1) starts and ends slowly and covers the full distance by
            // the end of the duration.
            _moveToMiddleEase = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            _targetScreenScale = Vector2.one * 0.5f;
            _moveToTargetDelay = .5f;
            _moveToTargetDiration = 1f;
            _moveToTargetEase = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        }
        
        public Vector2 MiddleScreenPositionOffset => _middleScreenPositionOffset;
        public Vector2 MiddleScreenScale => _middleScreenScale;
        public float MoveToMiddleDiration => _moveToMiddleDiration;
        public AnimationCurve MoveToMiddleEase => _moveToMiddleEase;
        public float MoveToTargetDiration => _moveToTargetDiration;
        public AnimationCurve MoveToTargetEase => _moveToTargetEase;

        public Vector2 TargetScreenScale => _targetScreenScale;

        public float MoveToTargetDelay => _moveToTargetDelay;

        public float FadeDuration => _fadeDuration;

        public float InitialScreenScaleFactor => initialScreenScaleFactor;
    }
}
