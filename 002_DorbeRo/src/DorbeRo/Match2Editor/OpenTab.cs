/*
 * Shows one CanvasGroup tab at a time and makes the button at the same index non-interactable.
 * Start hides every tab and, when isOpenFirstInStart is set, opens the first. ChooseTab hides the
 * current tab and opens the chosen one. CloseTab hides the current tab.
 */
namespace DorbeRo.Match2Editor
{
    using UnityEngine;
    using UnityEngine.UI;

    public class OpenTab : MonoBehaviour
    {
        [SerializeField]
        private bool isOpenFirstInStart;
        [SerializeField]
        private bool isNeedEnabling;
        [SerializeField]
        private CanvasGroup[] tabs;
        [SerializeField]
        private Button[] _buttons;
        private CanvasGroup _currentTab;

        private void Start()
        {
            foreach (var tab in tabs)
            {
                EnableCanvasGroup(tab, false);
            }
            if (isOpenFirstInStart)
            {
                // With this flag on, at least one tab and one button are needed.
                _currentTab = tabs[0];
                EnableCanvasGroup(_currentTab, true);
                foreach (var bt in _buttons)
                {
                    bt.interactable = true;
                }
                _buttons[0].interactable = false;
            }
        }

        public void ChooseTab(int index)
        {
            if (_currentTab != null)
            {
                EnableCanvasGroup(_currentTab, false);
            }
            _currentTab = tabs[index];
            EnableCanvasGroup(_currentTab, true);
            foreach (var bt in _buttons)
            {
                bt.interactable = true;
            }
            // An index past the button array still opens its tab, leaving every button
            // interactable.
            if (index < _buttons.Length)
            {
                _buttons[index].interactable = false;
            }
        }

        /// <summary>
        /// With isNeedEnabling, the GameObject is also switched on or off; otherwise a hidden group
        /// stays active but is invisible and takes no input.
        /// </summary>
        private void EnableCanvasGroup(CanvasGroup group, bool enable)
        {
            if (isNeedEnabling)
            {
                group.gameObject.SetActive(enable);
            }

            group.alpha = enable ? 1 : 0;
            group.blocksRaycasts = enable;
            group.interactable = enable;
            // An open tab ignores parent CanvasGroup settings, so a parent's alpha or interactable
            // state does not hide or lock it.
            group.ignoreParentGroups = enable;

        }

        /// <summary>
        /// Needs a tab to have been opened first; the tab stays current, so a later ChooseTab hides
        /// it again.
        /// </summary>
        public void CloseTab()
        {
            EnableCanvasGroup(_currentTab, false);
        }
    }
}
