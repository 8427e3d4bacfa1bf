/*
 * Adds a press event to ButtonLabel that fires on pointer down whenever the button is
 * interactable, and tracks whether the pointer left the button after pressing. A beacon image can
 * hold the button in its pressed look, and an animator bool drives a backlight.
 */
namespace UnityEngine.UI
{
    using System;
    using Base;

    /// <summary>
    ///     Invokes ON_PRESS at any mouse down no matter canceled or not
    /// </summary>   
    public class ButtonLabelWithPress : ButtonLabel
    {
        [SerializeField] ImageOverride _beacon;
        [SerializeField] string _backLightTrigger;

        bool _isPointerInside;
        bool _isBeaconMode;

        readonly OneListener _onPress = new OneListener();

        public event Action ON_PRESS
        {
            add { _onPress.Add(value); }
            remove { _onPress.Remove(value); }
        }

        /// <summary>
        /// True once the pointer exits; cleared by a press, a re-entry or OnClick.
        /// </summary>
        public bool Canceled
        {
            get;
            private set;
        }

        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // Each press starts uncancelled and inside.
            Canceled = false;
            _isPointerInside = true;

            if(interactable)
                _onPress.SafeInvoke();
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            if(!interactable)
                return;

            // After the pointer has left and not come back, the release still invokes onClick.
            if(Canceled && !_isPointerInside)
                onClick.Invoke();
        }

        public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            Canceled = false;
            _isPointerInside = true;

            // Re-applying beacon mode restores the pressed look after the hover transition.
            if(_isBeaconMode)
                SetBeaconMode(true);
        }

        public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            _isPointerInside = false;
            Canceled = true;

            if(_isBeaconMode)
                SetBeaconMode(true);
        }

        /// <summary>
        /// Programmatic click: raises ON_PRESS and then onClick, only when interactable.
        /// </summary>
        public void OnClick()
        {
            if(interactable)
            {
                Canceled = false;
                _onPress.SafeInvoke();

                onClick.Invoke();
            }
        }

        public void Deselect()
        {
            if( currentSelectionState == SelectionState.Pressed)
            {
                this.InstantClearState();
                OnPointerEnter(null);

                // Set after the simulated enter, since that call clears Canceled.
                Canceled = true;
            }
        }

        public void SetBeaconMode(bool mode)
        {
            // Without an assigned beacon nothing changes, not even the stored mode.
            if(_beacon != null)
            {
                DoStateTransition(mode ? SelectionState.Pressed : SelectionState.Normal, false);
                _beacon.gameObject.SetActive(mode);
                _isBeaconMode = mode;
            }
        }

        public void SetBacklight(bool mode)
        {
            // Uses the animator from ButtonBehaviour with the serialized parameter name.
            _animator.SetBool(_backLightTrigger, mode);
        }
    }
}
