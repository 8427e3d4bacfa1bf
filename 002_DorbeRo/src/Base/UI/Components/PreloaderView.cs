/*
 * Wraps the preloader widgets: a slider, a thumb object, several TextOverride labels and a canvas
 * object. Every setter null-checks its serialized reference, so any widget may be left unassigned.
 * The slider and text setters also skip the write when the value is unchanged, which matters
 * because PreloaderComponent calls them on every frame it is enabled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Base.UI.Components
{
    public class PreloaderView : MonoBehaviour
    {
        [SerializeField] private Slider _preloaderSlider;

        [SerializeField] private GameObject _preloaderThumb;

        [SerializeField] private TextOverride _preloaderSliderText;
        
        [SerializeField] private TextOverride _preloaderSliderTextPercent;
        
        [SerializeField] private TextOverride _preloaderSliderTextPoints;
        
        [SerializeField] private TextOverride _hintText;

        [SerializeField] private TextOverride _buildVersion;
        
        [SerializeField] private TextOverride _playerId;

        [SerializeField] private GameObject _canvasGameObject;
        
        /// <summary>
        /// Despite the name, this sets the canvas object's active state rather than querying it.
        /// </summary>
        public void IsVisibleCanvas(bool value)
        {
            if (_canvasGameObject != null)
            {
                _canvasGameObject.SetActive(value);            
            }
        }
        
        /// <summary>
        /// Returns null when the label is unassigned, so callers must check before use.
        /// </summary>
        public GameObject BuildVersionTextContainer => _buildVersion != null ? _buildVersion.gameObject : null;
        
        public GameObject PlayerIdTextContainer => _playerId != null ? _playerId.gameObject : null;

        public void SetSliderValue(float value)
        {
            // Approximate comparison avoids rewriting the slider each frame over float noise.
            if (_preloaderSlider != null && !Mathf.Approximately(value, _preloaderSlider.value)) {
                _preloaderSlider.value = value;
            }

        }

        public void SetSliderText(string value)
        {
            // String equality here compares by value; passing null is allowed and is assigned like
            // any other text.
            if (_preloaderSliderText != null && value != _preloaderSliderText.text) {
                _preloaderSliderText.text = value;
            }

        }

        public void SetSliderTextPoints(string value)
	 {
            if (_preloaderSliderTextPoints != null && value != _preloaderSliderTextPoints.text) {
                _preloaderSliderTextPoints.text = value;
            }

        }

        public void SetSliderTextPercent(string value)
        {
            if (_preloaderSliderTextPercent != null && value != _preloaderSliderTextPercent.text)
            {
                _preloaderSliderTextPercent.text = value;
            }
        }

        public void SetThumbVisible(bool value)
        {
            if (_preloaderThumb != null) {
                _preloaderThumb.SetActive(value);
            }

        }

        /// <summary>
        /// Write-only; shows or hides the build and player labels together.
        /// </summary>
        public bool BuildPlayerIdVisible
        {
            set
            {
                if (_buildVersion != null) {
                    _buildVersion.gameObject.SetActive(value);
                }
                
                if (_playerId != null) {
                    _playerId.gameObject.SetActive(value);
                }
            }
        }
        
        public void SetBuildPlayerText(string playerId, string buildVersion)
        {
            if (_playerId != null) {
                _playerId.text = playerId;
            }
            
            if (_buildVersion != null) {
                _buildVersion.text = buildVersion;
            }
        }

        public bool HintVisible
        {
            // Uses activeSelf, so this reports the label's own flag even while a parent is
            // inactive.
            get => _hintText != null && _hintText.gameObject.activeSelf;

            set
            {
                if (_hintText != null) {
                    _hintText.gameObject.SetActive(value);
                }
            }
        }
        
        public void SetHintText(string value)
        {
            if (_hintText != null) {
                _hintText.text = value;
            } 
        }       
    }

}
