/*
 * Sets the match field's tutorial mode to the given status, blocks input exactly when status is
 * false, then completes at once.
 */
using Match2;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialEnableClickAction:TutorialAction
    {
        public bool _status;
        public TutorialEnableClickAction(bool status)
        {
            _status = status;
        }

        public override bool Do()
        {
            Match2Events.SetActiveTutorial(_status);
            Match2Events.IsInputBlock = _status == false;
            return true;
        }
    }
}
