/*
 * Unity view for a booster slot. It holds the open and locked groups, four indicators (timer,
 * count, plus icon, check mark), and the booster icon with its Animator. Button clicks are relayed
 * through two OneListener signals only while the component is enabled: the active and plus buttons
 * share one signal, and the locked button has its own. Animation calls do nothing until an
 * Animator is present.
 */
namespace DorbeRo.UI.Windows
{
    using System;
    using System.Collections;

    using Base.UI;

    using UnityEngine;
    using UnityEngine.UI;

    public class BoosterItemView : MonoBehaviour
    {
        [SerializeField]
        private GroupSwitcher _groupSwitcher;
        [SerializeField]
        private GameObject _openState;
        [SerializeField]
        private GameObject _lockedState;
        [SerializeField, Space(10)]
        private ButtonBehaviour _actibeButton;
        [SerializeField]
        private ButtonBehaviour _plusButton;
        [SerializeField]
        private GameObject _booster;
        [SerializeField]
        private Animator _boosterAnimator;
        [SerializeField]
        private GameObject _timerGO;
        [SerializeField]
        private GameObject _plusIcon;
        [SerializeField]
        private GameObject _checkMark;
        [SerializeField]
        private GameObject _value;
        [SerializeField]
        private TextOverride _timerText;
        [SerializeField]
        private TextOverride _valueText;
        [SerializeField, Space(10)]
        private ButtonBehaviour _lockedButton;

        /// <summary>
        /// These listeners back the public events and hold their handlers, so the buttons can
        /// attach and detach the whole signal in OnEnable and OnDisable.
        /// </summary>
        private readonly OneListener _clickedSignal = new OneListener();
        private readonly OneListener _closedClickedSignal = new OneListener();

        public event Action ClickedSignal { add { _clickedSignal.Add(value); } remove { _clickedSignal.Remove(value); } }
        public event Action CLosedClickedSignal { add { _closedClickedSignal.Add(value); } remove { _closedClickedSignal.Remove(value); } }

        /// <summary>
        /// The open and locked groups are always set opposite, so exactly one of them shows.
        /// </summary>
        public void SetActive(bool isActive)
        {
            _openState.SetActive(isActive);
            _lockedState.SetActive(!isActive);
        }

        /// <summary>
        /// Replaces the serialized booster and animator with a loaded instance. Passing false for
        /// worldPositionStays keeps the prefab's local layout under the open group, and making it
        /// the first sibling places it before the other children, so it is drawn beneath them.
        /// </summary>
        public void AddBoosterItem(GameObject item, Animator itemAnimator)
        {
            _booster = item;
            _booster.transform.SetParent(_openState.transform, false);
            _booster.transform.SetAsFirstSibling();
            _boosterAnimator = itemAnimator;
        }

        public void SetBoosterActive(bool var)
        {
            if (_booster != null)
            {
                _booster.SetActive(var);
            }
        }

        public void PlayAnimation(string animationName)
        {
            // Unity's bool conversion also skips an Animator that has been destroyed.
            if (_boosterAnimator)
            {
                _boosterAnimator.Play(animationName);
            }
        }

        /// <summary>
        /// A coroutine sets the trigger after delay seconds; the coroutine stops if this GameObject
        /// is deactivated first.
        /// </summary>
        public void SetTrigger(string triggerName, float delay = 0)
        {
            StartCoroutine(DelayedAnimation(triggerName, delay));
        }
        
        private IEnumerator DelayedAnimation(string triggerName, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (_boosterAnimator)
            {
                _boosterAnimator.SetTrigger(triggerName);
            }
        }

        public void SetCheckMarkActive(bool isActive)
        {
            _groupSwitcher.Switch(isActive);
        }

        public void SetCountText(string text)
        {
            _valueText.text = text;
        }

        public void SetTimerText(string text)
        {
            _timerText.text = text;
        }

        /// <summary>
        /// Each of the four state methods turns on one indicator and turns off the other three.
        /// </summary>
        public void UnlimitedState()
        {
            _timerGO.SetActive(true);
            _value.SetActive(false);
            _plusIcon.SetActive(false);
            _checkMark.SetActive(false);
        }

        public void SelectedState()
        {
            _checkMark.SetActive(true);
            _timerGO.SetActive(false);
            _value.SetActive(false);
            _plusIcon.SetActive(false);
        }

        public void NotSelectedState()
        {
            _value.SetActive(true);
            _timerGO.SetActive(false);
            _plusIcon.SetActive(false);
            _checkMark.SetActive(false);
        }

        public void EmptyState()
        {
            _plusIcon.SetActive(true);
            _timerGO.SetActive(false);
            _value.SetActive(false);
            _checkMark.SetActive(false);
        }

        /// <summary>
        /// Both _actibeButton and _plusButton feed _clickedSignal, so subscribers cannot tell them
        /// apart.
        /// </summary>
        private void OnEnable()
        {
            _lockedButton.AddClickListener(_closedClickedSignal);
            _actibeButton.AddClickListener(_clickedSignal);
            _plusButton.AddClickListener(_clickedSignal);
        }

        private void OnDisable()
        {
            _lockedButton.RemoveClickListener(_closedClickedSignal);
            _actibeButton.RemoveClickListener(_clickedSignal);
            _plusButton.RemoveClickListener(_clickedSignal);
        }
    }
}
