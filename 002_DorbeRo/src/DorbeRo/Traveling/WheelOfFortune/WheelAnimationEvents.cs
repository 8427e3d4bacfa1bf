using System;
using UnityEngine;

namespace DorbeRo.Traveling.WheelOfFortune
{
    /// <summary>
    /// Sits on the wheel's animator: the stop clip's animation event calls SpinEnd when the wheel
    /// comes to rest, and the window view listens for that through OnSpinEndEvent.
    /// </summary>
    public class WheelAnimationEvents : MonoBehaviour
    {
        public static event Action OnSpinEndEvent;

        public void SpinEnd()
        {
            OnSpinEndEvent?.Invoke();
        }
    }
}
