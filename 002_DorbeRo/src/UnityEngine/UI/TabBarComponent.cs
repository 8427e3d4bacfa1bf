/*
 * Drives a tab bar: each toggle in _toggles selects the panel at the same index, and two fill
 * images mark where the selected tab sits. Selection is written through SelectedTabIndex, which
 * reads its value back from the toggles' isOn states and notifies TabChangedEvent subscribers.
 * Toggle clicks reach it through OnToggleSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [ExecuteInEditMode]
    public class TabBarComponent : MonoBehaviour
    {
        [SerializeField]
        protected List<Toggle> _toggles;

        [SerializeField]
        private GameObject[] _panels;

        [SerializeField]
        private Image _lineLeft;

        [SerializeField]
        private Image _lineRight;

        /// <summary>
        /// -1 selects no tab, matching what SelectedTabIndex reports when no toggle is on.
        /// </summary>
        [SerializeField]
        [Range(-1, 5)]
        private int _tabIndex;

        public event Action<int> TabChangedEvent
        {
            add { _tabChangedEventListener.Add(value); }
            remove { _tabChangedEventListener.Remove(value); }
        }

        protected readonly OneListener<int> _tabChangedEventListener = new OneListener<int>();

        protected void OnEnable()
        {
            if (_toggles == null)
                return;

            foreach (var toggle in _toggles)
            {
                // Removing before adding keeps exactly one registration per toggle, even when this
                // runs repeatedly.
                toggle.onValueChanged.RemoveListener(OnToggleSelected);
                toggle.onValueChanged.AddListener(OnToggleSelected);
            }
        }

        void Start()
        {
            OnStart();
        }

        void OnStart()
        {
            // Applies the inspector index at start only if it differs from the toggles' current
            // state.
            if (_tabIndex != SelectedTabIndex)
            {
                SelectedTabIndex = _tabIndex;
            }
        }

        protected void OnDisable()
        {
            foreach (var toggle in _toggles)
                toggle.onValueChanged.RemoveListener(OnToggleSelected);
        }

        private void OnToggleSelected(bool value)
        {
            if (value && null != EventSystem.current)
            {
                var selected = EventSystem.current.currentSelectedGameObject;
                if (null != selected && null != selected.GetComponent<Toggle>())
                {
                    // Listeners are removed while the index is set, so the isOn changes made by
                    // the setter don't re-enter this handler. A selected toggle that isn't in
                    // _toggles gives index -1, which turns every tab off.
                    OnDisable();
                    SelectedTabIndex = _toggles.IndexOf(selected.GetComponent<Toggle>());
                    OnEnable();
                }
            }
        }

        public void SetActiveTab(int index, bool enable)
        {
            // An index out of range gives null and is ignored.
            var toggle = _toggles.ElementAtOrDefault(index);
            if (toggle != null)
            {
                toggle.gameObject.SetActive(enable);
            }
        }

        public virtual int SelectedTabIndex
        {
            get
            {
                Toggle selectedToggle = _toggles.FirstOrDefault(temp => temp.isOn);
                return null == selectedToggle ? -1 : _toggles.IndexOf(selectedToggle);
            }
            set
            {
                OnDisable();
                for (int i = 0; i < _toggles.Count; i++)
                {
                    _toggles[i].isOn = i == value;
                    if (i < _panels.Length)
                    {
                        _panels[i].SetActive(i == value);
                    }

                    if (null != _lineLeft && null != _lineRight)
                    {
                        // The fill is split evenly among active toggles. With 4 active toggles and
                        // value 1, linesSize is 0.25, the left fill is 0.25 and the right fill is
                        // 1 - 2*0.25 = 0.5, leaving the selected tab's slot unfilled.
                        var linesSize = 1f / _toggles.Count(temp => temp.gameObject.activeInHierarchy);
                        _lineLeft.fillAmount = value * linesSize;
                        _lineRight.fillAmount = 1f - (value + 1) * linesSize;
                    }
                }

                OnEnable();
                _tabChangedEventListener.Invoke(value);
            }
        }

        public void DisableAllTooglesExcept(int toogleIndex)
        {
            for (int i = 0; i < _toggles.Count; i++)
            {
                // Switches the Toggle component, not its GameObject, so the other toggles stay
                // visible but ignore input.
                _toggles[i].enabled = toogleIndex == i;
            }
        }
    }
}
