/*
 * Player icon view on the hill climb map that can be set to a point or moved along a curved jump.
 * Jump runs a coroutine that moves the transform along a Bezier curve over jumpTime seconds and
 * then calls the given callback. Starting a new jump or calling AbortJump stops a running one, and
 * the callback of a stopped jump never fires.
 */
using System;
using System.Collections;
using NaughtyAttributes;
using UnityEngine;

namespace Traveling.HillClimb
{
    public class HillClimbMapPlayerIconView : MonoBehaviour
    {
        [SerializeField] 
        private SpriteRenderer playerIcon;

        [SerializeField] 
        private Animator animator;

        [SerializeField] 
        private float jumpHeight;

        /// <summary>
        /// The inspector minimum keeps jumpTime positive, which matters because JumpProcess divides
        /// by it.
        /// </summary>
        [MinValue(.1f)]
        [SerializeField]
        private float jumpTime;

        /// <summary>
        /// Set when a jump starts and cleared only by AbortJump. It stays non-null after a jump
        /// ends normally.
        /// </summary>
        private Coroutine _coroutine;
        
        public Sprite PlayerIcon
        {
            set => playerIcon.sprite = value;
        }
        
        public void PlaceTo(Vector3 placeTo)
        {
            transform.position = placeTo;
        }

        public void Jump(Vector3 to, Action onEndCallback)
        {
            if (_coroutine != null)
            {
                AbortJump();
            }

            _coroutine = StartCoroutine(JumpProcess(to, onEndCallback));
        }

        private IEnumerator JumpProcess(Vector3 endPoint, Action onEndCallback)
        {
            var timer = 0f;
            
            var cachedTransform = transform;
            var startPoint = cachedTransform.position;
            
            // The arc height is measured from the start. For example, jumpHeight 1 with start y 0
            // and end y 2 gives 3, which puts the control points at y 3 and y 5.
            var jumpPower = jumpHeight + (endPoint.y - startPoint.y);
            var startTangent = new Vector3(startPoint.x, startPoint.y + jumpPower, startPoint.z);
            var endTangent = new Vector3(endPoint.x, endPoint.y + jumpPower, endPoint.z);
            
            while (timer < jumpTime)
            {
                // Yields before moving, so the first position is applied a frame after Jump is
                // called.
                yield return null;
                
                // Goes from 0 upward and stays below 1 inside the loop.
                var evaluateValue = timer / jumpTime;
                
                cachedTransform.position = Bezier.GetPoint(startPoint, startTangent, endTangent, endPoint, 
                    evaluateValue);

                timer += Time.deltaTime;
            }

            // Reached only if the coroutine runs to the end. A stopped jump skips the callback.
            onEndCallback.Invoke();
        }

        public void AbortJump()
        {
            if (_coroutine == null)
            {
                return;
            }
            
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        /// <summary>
        /// Plays the state on the animator's default layer without a normalized time, so its
        /// progress follows Animator.Play's defaults.
        /// </summary>
        public void PlayAnimation(string animationName)
        {
            animator.Play(animationName);
        }
    }
}
