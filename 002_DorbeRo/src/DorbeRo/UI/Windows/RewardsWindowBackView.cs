/*
 * Animates the window's background. Show and Hide fire animator triggers, and the two durations
 * tell the rewards animator how long to wait for each clip.
 */
using UnityEngine;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowBackView : MonoBehaviour
    {
        [SerializeField] private AnimationClip _showClip;
        [SerializeField] private AnimationClip _hideClip;
        [SerializeField] private Animator _animator;

        /// <summary>
        /// Zero when no clip is assigned, so the matching sequence step then waits only its delay.
        /// </summary>
        public float ShowDuration => _showClip == null ? 0f : _showClip.length;
        public float HideDuration => _hideClip == null ? 0f : _hideClip.length;
        
        [SerializeField]private string _showAnimTrigger = "In";
        [SerializeField]private string _hideAnimTrigger = "Out";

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
    }
}
