/*
 * Button that raises normal clicks, a delayed event when the left button is held long enough, and
 * an exit event when the pointer leaves upward near where it was pressed. OnPointerDown stores the
 * press position and a deadline, and Update fires CLICK_WITH_DELAY once unscaled time reaches it,
 * unless OnPointerUp cleared the press first. Exit is armed by the press and disarmed by a
 * non-drag release, by the delayed click, or by any exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

namespace Base.UI
{
    public class DelayClickButton : ButtonBehaviour
    {
        /// <summary>
        /// Armed on press, and still set after a release during a drag, so a later exit can fire.
        /// </summary>
        private bool _pressedForExit;
        private bool _pressedForDelay;
        private float _timeWithDelay;

        private Vector2 _downPosition;

        /// <summary>
        /// Hold time in seconds, limited to the range 0..1 in the inspector.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        public float _delay = 1f;

		private readonly OneListener _clickWithDelay = new OneListener();
        private readonly OneListener _click = new OneListener();
        private readonly OneListener<Vector2> _onExit = new OneListener<Vector2>();
        private readonly OneListener _onPress = new OneListener();

        public event Action CLICK_WITH_DELAY
        {
            add { _clickWithDelay.Add(value); }
            remove { _clickWithDelay.Remove(value); }
        }

        public event Action CLICK
        {
            add { _click.Add(value); }
            remove { _click.Remove(value); }
        }

        public event Action<Vector2> ON_EXIT
        {
            add { _onExit.Add(value); }
            remove { _onExit.Remove(value); }
        }

        public event Action ON_PRESS
        {
            add { _onPress.Add(value); }
            remove { _onPress.Remove(value); }
        }

        private void Update()
        {
            if(!_pressedForDelay)
            {
                return;
            }

            // Unscaled time keeps the hold working while Time.timeScale is 0. Clearing both flags
            // fires the event once per press and blocks the exit event afterwards.
            if(Time.unscaledTime >= _timeWithDelay)
            {
                _clickWithDelay.Invoke();
                _pressedForDelay = false;
                _pressedForExit = false;
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            if (eventData.button != PointerEventData.InputButton.Left || !IsInteractable())
                return;

            // For a left click on an interactable button, both the inherited onClick and CLICK
            // fire.
            onClick.Invoke();
            _click.Invoke();
        }

        public override void OnPointerDown (PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (eventData.button != PointerEventData.InputButton.Left || !IsInteractable())
                return;

            _onPress.Invoke();

            _downPosition = eventData.position;
            // For example, a press at unscaled time 10.0 with a delay of 0.5 fires on the first
            // Update at or after 10.5.
            _timeWithDelay = Time.unscaledTime + _delay;
            _pressedForDelay = true;
            _pressedForExit = true;
        }

        public override void OnPointerUp (PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            // A release during a drag leaves exit armed.
            if(!eventData.dragging)
                _pressedForExit = false;

            _pressedForDelay = false;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);  

            // The horizontal gap compares absolute x values, while the vertical gap keeps its
            // sign, so only upward exits count. For example, a press at (100, 50) and an exit at
            // (110, 80) give xDif 10 and yDif 30, which fires ON_EXIT; an exit at (130, 80) gives
            // xDif 30 and does not.
            var xDif = System.Math.Abs(System.Math.Abs(eventData.position.x) - System.Math.Abs(_downPosition.x));
            var yDif = eventData.position.y - _downPosition.y;

            if(_pressedForExit && xDif < 20 && yDif > 0)
            {
                _onExit.Invoke(eventData.position);
            }

            _pressedForExit = false;
        }
    }
}
