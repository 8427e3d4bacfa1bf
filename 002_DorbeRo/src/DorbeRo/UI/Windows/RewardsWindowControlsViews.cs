/*
 * Animates the window's controls panel. Each action fires an Animator trigger and does nothing
 * when no animator is set. Each duration is the matching clip length, or zero when there is no
 * clip. The rewards animator calls OpenClicked and Highlight during dispatch and Show and Hide in
 * the show and hide sequences, then waits the matching duration after each.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowControlsViews : MonoBehaviour
    {
        [SerializeField] private AnimationClip _showClip;
        [SerializeField] private AnimationClip _hideClip;
        [SerializeField] private AnimationClip _highlightClip;
        [SerializeField] private AnimationClip _openClickedClip;
        
        [SerializeField] private Animator _animator;
        [SerializeField] private ShaderSwitcher _openButtonSwitcher;
        
        [SerializeField]private string _showAnimTrigger = "In";
        [SerializeField]private string _hideAnimTrigger = "Out";
        [SerializeField]private string _highlightAnimTrigger = "Highlight";
        [SerializeField]private string _openClickedAnimTrigger = "OpenClicked";

        public void DisableOpenButton()
        {
           
        }

        public void EnableOpenButton()
        {
            // Turns the open button back on through its shader switcher.
            _openButtonSwitcher.IsEnable = true;
        }
        
        public float ShowDuration => _showClip == null ? 0f : _showClip.length;
        public float HideDuration => _hideClip == null ? 0f : _hideClip.length;
        public float HighlightDuration => _highlightClip == null ? 0f : _highlightClip.length;
        public float OpenClickedDuration => _openClickedClip == null ? 0f : _openClickedClip.length;

        public void Show()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(_showAnimTrigger);
            }
        }
        
        public void Hide()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(_hideAnimTrigger);
            }
        }
        
        public void Highlight()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(_highlightAnimTrigger);
            }
        }
        
        /// <summary>
        /// Runs as the first step of the dispatch sequence, before the chest opens.
        /// </summary>
        public void OpenClicked()
        {
            if (_animator != null)
            {
                _animator.SetTrigger(_openClickedAnimTrigger);
            }
        }
    }
}
