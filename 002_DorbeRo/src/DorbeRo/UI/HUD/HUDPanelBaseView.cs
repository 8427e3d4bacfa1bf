/*
 * Base for HUD panel views. It provides helpers that parent elements into a container, and Show
 * and Hide methods that play the shared HUD animations when an animator is present and active.
 */
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Managers;

namespace DorbeRo.UI.HUD
{
    public abstract class HUDPanelBaseView : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// With isFirst set, the element goes to the front of the parent's children; otherwise it
        /// goes to the end. Local layout is kept because worldPositionStays is false.
        /// </summary>
        protected void AddToPanel(GameObject element, Transform parent, bool isFirst = false)
        {

            element.transform.SetParent(parent, false);
            if (isFirst)
            {
                element.transform.SetAsFirstSibling();
            }
            else
            {
                element.transform.SetAsLastSibling();
            }
        }
        /// <summary>
        /// Plays this panel's own Hide animation and then deactivates the element. The element is
        /// not reparented, so it stays a child but inactive.
        /// </summary>
        protected void RemoveFromPanel(GameObject element, Transform parent)
        {
            Hide();
            element.SetActive(false);
        }

        public void Show()
        {
            // Animation runs only if an animator is assigned and its object is active. Rebind
            // resets the animator's state before Play, so the clip starts from a fresh state.
            if (_animator != null && _animator.gameObject.activeInHierarchy && _animator.gameObject.activeSelf)
            {
                _animator.Rebind();
                _animator.Play(AnimationConstants.HUD_SHOW);
            }
        }

        public void Hide()
        {
            if (_animator != null && _animator.gameObject.activeInHierarchy && _animator.gameObject.activeSelf)
            {
                _animator.Rebind();
                _animator.Play(AnimationConstants.HUD_HIDE);
            }
        }
    }
}
