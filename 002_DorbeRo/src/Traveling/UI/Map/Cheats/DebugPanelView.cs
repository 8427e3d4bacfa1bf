/*
 * Root debug panel view. A button, or the D key, raises OnActivityButtonClicked. A dropdown lists
 * each sub-view by its class name and reports the chosen index through OnActivePanelChanged.
 * ShowCheatPanel and HideCheatPanel play HUD animator states. In the editor, OnValidate refills
 * the sub-view list from the child DebugSubPanelViews whenever the list has gone out of step with
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DorbeRo.Constants;

namespace Traveling.UI.Map.Cheats
{
    public sealed class DebugPanelView : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private Button _button;
        [SerializeField]
        private TMP_Dropdown _activePanelComboBox;
        [SerializeField]
        private List<DebugSubPanelView> _subViews;

        public event Action OnActivityButtonClicked = () => { };

        public event Action<int> OnActivePanelChanged = a => { };

        public List<DebugSubPanelView> SubViews => _subViews;

        public TMP_Dropdown ActivePanelComboBox => _activePanelComboBox;

        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, OnActivity);
            _activePanelComboBox.onValueChanged.AddListener(OnActivePanelComboBoxValueChanged);
            // Options are rebuilt on every enable in list order, so dropdown index i refers to
            // _subViews[i].
            _activePanelComboBox.options =
                _subViews.Select(v => new TMP_Dropdown.OptionData(v.GetType().Name)).ToList();
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, OnActivity);
            _activePanelComboBox.onValueChanged.RemoveListener(OnActivePanelComboBoxValueChanged);
        }

        private void OnActivity()
        {
            OnActivityButtonClicked();
        }

        private void OnActivePanelComboBoxValueChanged(int index)
        {
            OnActivePanelChanged(index);
        }

        public void ShowCheatPanel()
        {
            _animator.Play(AnimationConstants.HUD_SHOW);
        }

        public void HideCheatPanel()
        {
            _animator.Play(AnimationConstants.HUD_HIDE);
        }

        public int DropdownMenuIndex
        {
            set => _activePanelComboBox.value = value;
        }

        private void Update()
        {
            // The D key is checked every frame and acts like a press of the activity button.
            if (Input.GetKeyDown(KeyCode.D))
            {
                OnActivityButtonClicked();
            }
        }

        private void OnValidate()
        {
            // true includes inactive children, which matters because hidden sub-panels are
            // deactivated GameObjects.
            var childs = GetComponentsInChildren<DebugSubPanelView>(true);
            // Example: with three child sub-views and two list entries, the list is cleared and
            // refilled with all three. A list of the right length with no null entries is kept as
            // it is.
            if (_subViews.Count != childs.Length || _subViews.Any(e => e == null))
            {
                _subViews.Clear();
                _subViews.AddRange(childs);
            }
        }
    }
}
