/*
 * An action whose Do reports completion at once by returning true and has no other effect.
 */
using Match2;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialEnableGeneratorsAction:TutorialAction
    {
        public TutorialEnableGeneratorsAction()
        {
        }

        public override bool Do()
        {
            return true;
        }
    }
}
