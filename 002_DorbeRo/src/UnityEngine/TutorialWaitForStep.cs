/*
 * Waits for the first click on the match field, at any position. It then queues children that
 * clean up, remove the blocker fade, pass an empty cell list to the match bridge, wait 0.6 s for
 * the field and grey all cells, and then completes. The handler unsubscribes first, so later
 * clicks are ignored.
 */
using System.Collections.Generic;
using Match2;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialWaitForStep : TutorialAction
    {
        private List<Vector2> _cells;
        
        public TutorialWaitForStep(List<Vector2> cells)
        {
            _cells = cells;
        }

        public override bool Do()
        {
            Match2Events.OnClikPosition += OnClick;
            return false;
        }

        private void OnClick(Vector2 position)
        {
            Match2Events.OnClikPosition -= OnClick;
            
            AddAction(new TutorialCleanupAction());
            AddAction(new TutorialBlockerAction(false, new List<Base.Managers.UILinkKey>()));
            AddAction(new TutorialEnableSpecificCellsAction(new List<Vector2>(), false));
            AddAction(new TutorialWaitForFieldStopAction());
            AddAction(new TutorialDisableCellsAction());
            
            Complete(true);
        }
    }
}
