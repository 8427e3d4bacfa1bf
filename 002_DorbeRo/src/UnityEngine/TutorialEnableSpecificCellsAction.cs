/*
 * Hands the given cell list to the match bridge's TutorialEnableClickCells and completes at once
 * by returning true.
 */
using System.Collections.Generic;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialEnableSpecificCellsAction : TutorialAction
    {
        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;
        
        private readonly List<Vector2> _cells;
        private readonly bool _isGrey;

        public TutorialEnableSpecificCellsAction(List<Vector2> cells, bool isGrey = true)
        {
            _cells = cells;
            _isGrey = isGrey;
        }

        public override bool Do()
        {
            _match2Bridge.TutorialEnableClickCells(_cells);
            return true;
        }
    }
}
