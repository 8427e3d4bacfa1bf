/*
 * Shows crown rush progress as a slider plus one highlighted arrow and bag. Setting Level snaps
 * the slider to a fixed fraction for that level and refreshes arrows and bags. Animate first snaps
 * to the start level, then runs a coroutine that moves the slider in equal steps toward the target
 * fraction. At the end it sets Level to the target, so the highlight changes only once the
 * movement finishes. Starting a new animation stops the one in progress.
 */
namespace DorbeRo.UI.Windows
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;
    
    public class CrownRushProgressView : MonoBehaviour
    {
        [SerializeField] private List<CrownRushBagView> _bags;
        [SerializeField] private List<GameObject> _arrows;
        [SerializeField] private SliderOverride _slider;
        
        /// <summary>
        /// The whole slide takes 0.8 seconds in 30 steps, so each step waits 0.8 / 30 ≈ 0.027
        /// seconds.
        /// </summary>
        private const float ChangeProgressValueTime = .8f;
        private const float SmoothAnimationStepsCount = 30;
        
        private IEnumerator _animationCoroutine;
        private int _level;
        private int _from;
        private int _to;

        public int Level
        {
            get => _level;
            set
            {
                _level = value;

                // The slider is written only when it differs from the level's fraction.
                if (!_slider.value.Equals(ProgressBarValue(_level)))
                {
                    _slider.value = ProgressBarValue(_level);
                }

                SetArrows();
                SetBags();
            }
        }

        public void Animate(int from, int to)
        {
            _from = from;
            _to = to;
            // Snaps slider and highlights to the start level before the movement begins.
            Level = _from;
            
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }

            _animationCoroutine = Run();
            StartCoroutine(_animationCoroutine);
        }
        
        private IEnumerator Run()
        {
            var timer = ChangeProgressValueTime;
            var stepFrom = ProgressBarValue(_from);
            var stepTo = ProgressBarValue(_to);
            // Step size is the fraction distance over 30. Going from level 1 (0.14) to level 3
            // (1.0) gives 0.86 / 30 ≈ 0.0287 per step. Equal levels give a step of 0.
            var step = Mathf.Abs(stepTo - stepFrom) / SmoothAnimationStepsCount;

            // Loops until the accumulated wait uses up the 0.8-second budget. The final Level
            // assignment then sets the slider to the exact target, absorbing any float rounding.
            while (timer > 0)
            {
                // Direction is chosen by comparing the level numbers, not the slider values.
                if (_from < _to)
                {
                    _slider.value += step;
                }
                else
                {
                    _slider.value -= step;
                }

                yield return new WaitForSeconds(ChangeProgressValueTime / SmoothAnimationStepsCount);
                timer -= ChangeProgressValueTime / SmoothAnimationStepsCount;
            }

            Level = _to;
            _animationCoroutine = null;
        }

        private void SetArrows()
        {
            var i = 0;

            foreach (var arrow in _arrows)
            {
                // Arrow index i lights when i == Level - 1, so level 1 lights the first arrow and
                // level 0 lights none. The active arrow gets a 0.5-second DOTween scale shake.
                var active = i == Level - 1;
                arrow.SetActive(active);

                if (active)
                {
                    arrow.transform.DOShakeScale(0.5f, 1, 10);
                }
                
                i ++;
            }
        }

        private void SetBags()
        {
            var i = 0;

            foreach (var bag in _bags)
            {
                // Bags use the same index rule as arrows: only the bag at Level - 1 shines.
                bag.ShineEnabled = i == Level - 1;
                i ++;
            }
        }

        /// <summary>
        /// With MAX_LEVELS = 3, level 3 maps to 1, level 2 to 0.5 and level 1 to 0.14. Any other
        /// value, including 0, maps to 0.
        /// </summary>
        private static float ProgressBarValue(int level)
        {
            switch (level)
            {
                case CrownRushWindowMediator.MAX_LEVELS:
                    return 1f;
                case CrownRushWindowMediator.MAX_LEVELS - 1:
                    return 0.5f;
                case CrownRushWindowMediator.MAX_LEVELS - 2:
                    return 0.14f;
                default:
                    return 0;
            }
        }
    }
}
