/*
 * Booster slot view that switches between an open and a locked root, displays a count, and hosts
 * the ability object handed to it. Four state methods each switch a subset of the decorations.
 * Whatever a method leaves alone keeps the look set by the previous call. Each decoration goes
 * through Unity's object truth test before use, so unassigned references are skipped. Clicks on
 * the active button raise ClickedSignal while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Base.UI;
using TMPro;

namespace DorbeRo.UI.Windows
{
    public class HudBoosterItemView : MonoBehaviour
    {
        [SerializeField] private GameObject _openState;
        [SerializeField] private GameObject _lockedState;
        [SerializeField] private ImageOverride _icon;
        [SerializeField] private ImageOverride _endlessIcon;

        [Space(10)]
        [SerializeField] private ButtonBehaviour _actibeButton;

        [SerializeField] private GameObject _particles;
        [SerializeField] private GameObject _plusIcon;
        [SerializeField] private GameObject _checkMark;
        [SerializeField] private GameObject _value;
		[SerializeField] private GameObject _booster;
		[SerializeField] private Animator _boosterAnimator;
		[SerializeField] private TextOverride _valueText;

        private readonly OneListener _closedClickedSignal = new OneListener();
        private readonly OneListener _clickedSignal = new OneListener();

        public ImageOverride Icon { get { return _icon; } }

        public event Action ClosedClickedSignal {
            add {
                _closedClickedSignal.Add(value);
            }
            remove {
                _closedClickedSignal.Remove(value);
            }
        }

        public event Action ClickedSignal
        {
            add
            {
                _clickedSignal.Add(value);
            }
            remove
            {
                _clickedSignal.Remove(value);
            }
        }

        /// <summary>
        /// True shows the open root and hides the locked one, and false does the reverse. Each root
        /// is skipped if it is unassigned.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if (_openState) {
                _openState.SetActive(isActive);
            }
            if (_lockedState) {
                _lockedState.SetActive(!isActive);
            }
        }

        /// <summary>
        /// The booster is parented without keeping its world position. It becomes the first
        /// sibling, so it is drawn behind the other children of the open root, and its animator is
        /// stored.
        /// </summary>
        public void AddBoosterItem(GameObject item, Animator itemAnimator)
        {
			_booster = item;
			_booster.transform.SetParent(_openState.transform, false);
            _booster.transform.SetAsFirstSibling();
			_boosterAnimator = itemAnimator;
		}

        public void SetCountText(string text)
        {
			_valueText.text = text;
		}

        /// <summary>
        /// Particles are left untouched, so particles turned on by an earlier Selected state stay
        /// on.
        /// </summary>
        public void UnlimitedState()
        {
            if (_endlessIcon)
            {
                _endlessIcon.gameObject.SetActive(true);
            }

            if(_value)
            {
                _value.SetActive(false);
            }

            if (_plusIcon)
            {
                _plusIcon.SetActive(false);
            }

            if (_checkMark)
            {
                _checkMark.SetActive(false);
            }
        }

        public void SelectedState()
        {
            if (_checkMark)
            {
                _checkMark.SetActive(true);
            }

            if (_endlessIcon)
            {
                _endlessIcon.gameObject.SetActive(false);
            }

            if (_particles)
            {
                _particles.SetActive(true);
            }

            if (_value)
            {
                _value.SetActive(false);
            }

            if (_plusIcon)
            {
                _plusIcon.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the count and hides every other decoration, particles included.
        /// </summary>
        public void NotSelectedState()
        {
            if (_value)
            {
                _value.SetActive(true);
            }

            if (_endlessIcon)
            {
                _endlessIcon.gameObject.SetActive(false);
            }

            if (_particles)
            {
                _particles.SetActive(false);
            }

            if (_plusIcon)
            {
                _plusIcon.SetActive(false);
            }

            if (_checkMark)
            {
                _checkMark.SetActive(false);
            }
        }

        /// <summary>
        /// The endless icon is not touched, so it keeps whatever the last state set.
        /// </summary>
        public void EmptyState()
        {
            if (_plusIcon)
            {
                _plusIcon.SetActive(true);
            }

            if (_particles)
            {
                _particles.SetActive(false);
            }

            if (_value)
            {
                _value.SetActive(false);
            }

            if (_checkMark)
            {
                _checkMark.SetActive(false);
            }
        }

        /// <summary>
        /// The listener is added on enable and removed on disable, so enable cycles do not stack
        /// extra registrations.
        /// </summary>
        void OnEnable()
        {
            UIUtils.AddClickListener(_actibeButton, _clickedSignal);
        }

        void OnDisable()
        {
            UIUtils.RemoveClickListener(_actibeButton, _clickedSignal);
        }
    }
}
