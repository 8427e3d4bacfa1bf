/*
 * Clickable view for one point on the hill climb map, with a number label, a shine object, a
 * completion mark and an anchor for the player icon. Unity's OnMouseUp on this object's collider
 * raises OnClick. The mediator switches the label, shine and mark through boolean setters, and
 * AnimateWithDelay enables the animator after a delay.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Traveling.HillClimb
{
    public class HillClimbMapPointView : MonoBehaviour
    {
        [SerializeField] 
        private TextMeshPro numberLabel;

        [SerializeField] 
        private GameObject levelItemShine;

        [SerializeField] 
        private GameObject completeMarkIcon;

        [SerializeField] 
        private Transform playerIconPosition;

        [SerializeField] 
        private Animator animator;
        
        /// <summary>
        /// Starts with an empty handler, so Invoke has no null to hit even before any subscriber is
        /// added.
        /// </summary>
        public event Action OnClick = () => { };

        private void OnMouseUp()
        {
            OnClick.Invoke();
        }

        public Vector3 PlayerIconPosition => playerIconPosition.position;

        public string NumberText
        {
            set => numberLabel.text = value;
        }

        /// <summary>
        /// Toggles the label's GameObject. The text is set separately through NumberText.
        /// </summary>
        public bool NumberLabel
        {
            set => numberLabel.gameObject.SetActive(value);
        }

        public bool LevelItemShine
        {
            set => levelItemShine.SetActive(value);
        }

        public bool CompleteMarkIcon
        {
            set => completeMarkIcon.SetActive(value);
        }
        
        public void AnimateWithDelay(float delay)
        {
            StartCoroutine(Animate(delay));
        }

        /// <summary>
        /// Enabling the animator is what starts the animation, so the delay decides when it begins.
        /// </summary>
        private IEnumerator Animate(float delay)
        {
            yield return new WaitForSeconds(delay);
            
            animator.enabled = true;
        }
    }
}
