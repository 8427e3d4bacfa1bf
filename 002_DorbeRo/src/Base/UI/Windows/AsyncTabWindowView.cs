/*
 * Tab window view that maps an array of toggles to tab indices, holds an optional spinner, and
 * exposes the Container that tab content is parented under. When a toggle turns on, the listener
 * added in Awake scans all the toggles and raises SELECT_TAB with the index of each toggle that is
 * on. The mediator uses the view to set the active toggle, to check whether a tab is on, and to
 * write tab titles by toggle position.
 */
using Base.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Windows
{
    public class AsyncTabWindowView : BaseWindowView
    {
        [SerializeField] private GameObject _spinner;
        public GameObject Container;

        private OneListener<int> _selectTabListener = new OneListener<int>();

        public event Action<int> SELECT_TAB
        {
            add => _selectTabListener.Add(value);
            remove => _selectTabListener.Remove(value);
        }

        public bool ShowSpinner
        {
            get => _spinner != null && _spinner.activeSelf;
            set
            {
                if (_spinner != null)
                {
                    _spinner.gameObject.SetActive(value);
                }
            }
        }

        public ToggleOverride[] _toggles;

        private void Awake()
        {
            // Null entries are skipped, so their indices can never raise a selection.
            for (int i = 0; i < _toggles.Length; i++)
            {
                var toggle = _toggles[i];

                if (toggle != null)
                {
                    toggle.onValueChanged.AddListener(this.SelectHandler);
                }
            }
        }

        private void SelectHandler(bool value)
        {
            // Off changes are ignored. Example: turning on toggle 2 raises SELECT_TAB(2); if
            // several toggles are on, each one raises its index in order.
            if (value)
            {
                for (int i = 0; i < _toggles.Length; i++)
                {
                    var toggle = _toggles[i];

                    if (toggle != null && toggle.isOn)
                    {
                        _selectTabListener.Invoke(i);
                    }
                }
            }
        }

        public bool IsActiveTab(int tabId)
        {
            // An out-of-range id reads as not active, and the mediator's SetActiveTab then falls
            // back to SetTab.
            if (tabId < 0 || tabId >= _toggles.Length)
            {
                return false;
            }

            var toggle = _toggles[tabId];
            return toggle != null && toggle.isOn;
        }

        public void SetActiveTab(int tabId)
        {
            if (tabId < 0 || tabId >= _toggles.Length)
            {
                return;
            }

            var toggle = _toggles[tabId];

            // A toggle that is already on is left untouched.
            if (toggle != null && !toggle.isOn)
            {
                toggle.isOn = true;
            }
        }

        public void SetTabsTitle( List<string> tabTitles )
        {
            // Stops at the shorter of the two lists, so any extra toggles keep their current text.
            for ( int i = 0; i < _toggles.Length && i < tabTitles.Count; ++i )
            {
                // we need to change text only, don't set default data
                // this method is not about setting proper toggle or active the proper tab

                var toggle = _toggles[ i ];

                if ( toggle.Text == null )
                {
                    continue;
                }

                toggle.Text.text = tabTitles[ i ];
            }
        }

        public void SetTabTitle(int index, string value)
        {
            // ElementAtOrDefault returns null for an index outside the array, so such calls do
            // nothing.
            ToggleOverride tab = _toggles.ElementAtOrDefault(index);
            if (tab != null)
            {
                tab.Text.text = value;
            }
        }

        public void ShowHideTab(int tabId, bool value)
        {
            // Hiding a toggle's object removes its tab button, but the tab stays registered in the
            // mediator.
            var toggle = _toggles[tabId];
            
            if(toggle != null)
            {
                toggle.gameObject.SetActive(value);
            }
        }
    }
}
