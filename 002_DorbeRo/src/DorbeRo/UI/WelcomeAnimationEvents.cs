/*
 * Raises ANIMATION_END each time its public OnAnimationEnd method is called, passing the call on
 * to the subscribers held in a OneListener.
 */
namespace DorbeRo.UI
{
    using System;
    using UnityEngine;

    public class WelcomeAnimationEvents : MonoBehaviour
    {
        private readonly OneListener _animationEndListerer = new OneListener();

        public event Action ANIMATION_END
        {
            add { _animationEndListerer.Add(value); }
            remove { _animationEndListerer.Remove(value); }
        }

        public void OnAnimationEnd()
        {
            _animationEndListerer.Invoke();
        }
    }
}
