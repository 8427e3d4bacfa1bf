/*
 * Runs a loading screen with an eased progress bar. PreloaderVisible(true) resets progress, shows
 * the preloader canvas, hides the HUD canvas and enables the component so that Update runs.
 * Callers then raise the target through SetValue, and each frame Update moves the displayed value
 * toward that target and writes it to the view. PreloaderVisible(false) sets the target to 100.
 * FadeOut then waits until Update reaches 100, raises Hided, clears the custom texts, restores the
 * HUD and disables the component. Showed fires one frame after showing.
 */
using System;
using System.Collections;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
 
namespace Base.UI.Components
{
    public class PreloaderComponent : MonoBehaviour
    {
        [SerializeField] private PreloaderView _preloaderContainer;

        [SerializeField] private Canvas _hudCanvas;

        private readonly OneListener _showedListener = new OneListener();
        
        private readonly OneListener _hidedListener = new OneListener();
        
        private float                _currentValue;

        private float                _targetValue;

        public event Action Showed
        {
            add    => _showedListener.Add(value);
            remove => _showedListener.Remove(value);
        }

        public event Action Hided
        {
            add    => _hidedListener.Add(value);
            remove => _hidedListener.Remove(value);
        }
        
        public string CustomLoadingText { private get; set; } 
 
        public string CustomLoadingTextPoints { private get; set; }
        
        public bool IsVisible => _preloaderContainer.gameObject.activeInHierarchy;
 
        public bool HintVisible => _preloaderContainer.HintVisible;

        public GameObject BuildVersionTextContainer => _preloaderContainer.BuildVersionTextContainer;

        public GameObject PlayerIdTextContainer => _preloaderContainer.PlayerIdTextContainer;

        public virtual void PreloaderVisible(bool value)
        {
            // Cancels a pending FadeOut or FadeIn, so a quick hide-then-show does not end with an
            // earlier FadeOut hiding the new screen.
            StopAllCoroutines();
            
            if (!value)
            {
                _targetValue = 100;
                StartCoroutine(FadeOut());
                return;
            }

           _preloaderContainer.SetThumbVisible(true);
            
            _targetValue = _currentValue = 0;
            _preloaderContainer.IsVisibleCanvas(value);
            _hudCanvas.enabled = false;
            // Needed because FadeOut disables the component, and without Update the bar would
            // never advance.
            enabled = true;

            StartCoroutine(FadeIn());
        }

        public void EnableHud()
        {
            _hudCanvas.enabled = true;
        }

        public void SetValue(int value)
        {            
            // The target never drops below the displayed value, so the bar never moves backwards:
            // SetValue(20) while showing 35 keeps the target at 35.
            _targetValue = Mathf.Max(value, _currentValue);
        }
        
        public void SetValueImmediately(int value)
        {         
            SetValue(value);
            _currentValue = _targetValue;
        }
        
        public void SetBuildPlayerTextVisible(bool value) => _preloaderContainer.BuildPlayerIdVisible = value;
        
        public void SetBuildPlayerText(string playerId, string buildVersion) => _preloaderContainer.SetBuildPlayerText(playerId, buildVersion);

        public void SetHintVisible(bool visible) => _preloaderContainer.HintVisible = visible;

        public bool IsHintTextVisible() => _preloaderContainer.HintVisible;

        public void SetHintText(string value) => _preloaderContainer.SetHintText(value);

        private void Update()
        {
            
            // The step is the cube root of the remaining gap, at least 0.1: a gap of 64 moves 4
            // units, a gap of 8 moves 2, so the bar slows as it nears the target.
            var delta = Mathf.Max(0.1f, Mathf.Pow((_targetValue - _currentValue), 1 / 3f));
            
            // While hiding, the target is 100 and the step is fixed at 10, so the bar fills from
            // any value within ten frames.
            if (Mathf.Approximately(_targetValue, 100)) delta = 10;
            
            _currentValue = Mathf.MoveTowards(_currentValue, _targetValue, delta);
            _currentValue = Mathf.Clamp(_currentValue, 0, 100);

            if (_currentValue >= 97) _preloaderContainer.SetThumbVisible(false);
            
            _preloaderContainer.SetSliderValue(_currentValue / 100f);
            _preloaderContainer.SetSliderText(CustomLoadingText);
            _preloaderContainer.SetSliderTextPercent($"{Math.Round(_currentValue)}%");
            _preloaderContainer.SetSliderTextPoints(CustomLoadingTextPoints);
        }

        private IEnumerator FadeOut()
        {
            // Relies on Update driving _currentValue to 100; this component must stay enabled
            // until then.
            while (_currentValue < 100)
            {
                yield return null;
            }
            
            _preloaderContainer.IsVisibleCanvas(false);            
            _hidedListener.SafeInvoke();
            CustomLoadingText = null;
            CustomLoadingTextPoints = null;

            _hudCanvas.enabled = true;
            enabled = false;
        }

        private IEnumerator FadeIn()
        {
            // Waits one frame so Showed fires after the canvas activation has taken effect.
            yield return null;
            _showedListener.SafeInvoke();
        }
    }
}
