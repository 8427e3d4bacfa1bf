/*
 * View for the goals window. It places target elements in a container in the order they arrive,
 * shows a localized heading, and uses the shared window show and hide animation names.
 */
using Traveling.UI.Windows;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;

namespace DorbeRo.UI.Windows
{
    public class LevelGoalWindowView : BaseWindowView
    {
        [SerializeField]
        private Transform _targetsContainer;
        [SerializeField]
        private TextOverride _goalsText;

        protected override string ShowAnimationName
        {
            get
            {
                return AnimationConstants.WINDOW_SHOW;
            }
        }

        protected override string HideAnimationName
        {
            get
            {
                return AnimationConstants.WINDOW_HIDE;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Both animations are enabled only when an animator is assigned.
            _hasShowAnimation = _showHideAnimator != null;
            _hasHideAnimation = _showHideAnimator != null;
        }

        public void AddTargetElement(TargetElementView item)
        {
            // Passing false keeps the element's local position, rotation and scale rather than its
            // world ones. SetAsLastSibling keeps the goals in the order they were added.
            item.transform.SetParent(_targetsContainer, false);
            item.transform.SetAsLastSibling();
        }
        public string GoalsText
        {
            set
            {
                _goalsText.text = value;
            }
        }
    }
}
