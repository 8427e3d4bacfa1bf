/*
 * Displays one reward entry in the rewards window. SetData copies the icon, anchored position,
 * scale and count text from a RewardsWindowItemViewEntity. Show and Hide fire Animator triggers,
 * and the lengths of the show and hide clips are exposed as durations. SetActive toggles the
 * object, and destroying it kills DOTween tweens on its transform.
 */
using DG.Tweening;

using MVC.Unity;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using DorbeRo.Common;
using DorbeRo.UI.Components;

namespace DorbeRo.UI.Windows
{
    public class RewardsWindowItemView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _rewardIcon;
        [SerializeField] private TextMeshProUGUI _countText;

        [SerializeField] private Animator _animator;
        [SerializeField] private RectTransform _rectTransform;

        [SerializeField] private AnimationClip _showClip;
        [SerializeField] private AnimationClip _hideClip;

        [SerializeField] private string _showAnimTrigger = "OnShow";
        [SerializeField] private string _hideAnimTrigger = "OnHide";

        public Transform Transform => transform;
        public RectTransform RectTransform => _rectTransform;

        public bool IsActive => gameObject.activeSelf;

        /// <summary>
        /// Both durations are read straight from the assigned clips in seconds, not from the
        /// current Animator state.
        /// </summary>
        public float ShowDuration => _showClip.length;
        public float HideDuration => _hideClip.length;

        public void Show()
        {
            // When no Animator is assigned, the trigger is skipped and nothing else happens.
            if (gameObject != null && _animator != null)
            {
                _animator.SetTrigger(_showAnimTrigger);
            }
        }

        public void Hide()
        {
            if (gameObject != null && _animator != null)
            {
                _animator.SetTrigger(_hideAnimTrigger);
            }
        }

        /// <summary>
        /// Only Sprite, Position, Size and FormattedCount are read here; Count and IgnorePosition
        /// have no effect on this view.
        /// </summary>
        public void SetData(RewardsWindowItemViewEntity data)
        {
            _rewardIcon.AsyncSprite = data.Sprite;

            _rectTransform.anchoredPosition = data.Position;
            // Size becomes the local scale, so a Size of (1.5, 1.5) gives an x and y scale of 1.5.
            RectTransform.transform.localScale = (Vector3)data.Size;

            _countText.text = data.FormattedCount;
        }

        public void SetActive(bool state) => gameObject.SetActive(state);

        private void OnDestroy()
        {
            // Passing false kills the tweens on this transform without jumping them to their end
            // values, so none keep running on a destroyed object.
            transform.DOKill(false);
        }
    }
}
