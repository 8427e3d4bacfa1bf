/*
 * Fades TextMeshPro text alpha from one value to another over a duration through the timer base:
 * start sets the initial alpha and each update lerps it by normalized time.
 */
using Managers;
using TMPro;
using Traveling.Enumerators;
using UnityEngine;

namespace Traveling.Tasks
{
    public class AnimateTextFadeTask : TimerAsyncTaskBase
    {
        private readonly TextMeshPro _textMeshPro;
        private readonly float _initialFade;
        private readonly float _targetFade;

        public AnimateTextFadeTask(TextMeshPro textMeshPro, float initialFade, float targetFade, float duration) : base(duration)
        {
            _textMeshPro = textMeshPro;
            _initialFade = initialFade;
            _targetFade = targetFade;
        }

        protected override void OnTimerStartedCallback()
        {
            SetTextAlpha(_initialFade);
        }

        protected override void OnTimerUpdatedCallback()
        {
            var timeLerpFactor = CalculateTimeLerpFactor();
            // Mathf.Lerp clamps the factor, so fading from 0 to 1 gives alpha 0.5 at half the
            // duration.
            SetTextAlpha(Mathf.Lerp(_initialFade, _targetFade, timeLerpFactor));
        }

        /// <summary>
        /// Color is a struct, so it is copied, changed and assigned back; assigning to color.a on
        /// the property directly would not compile.
        /// </summary>
        private void SetTextAlpha(float factor)
        {
            var color = _textMeshPro.color;
            color.a = factor;
            _textMeshPro.color = color;
        }
    }
}
