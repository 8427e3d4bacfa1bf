/*
 * Calls the match field's SetActiveTutorial with the given flag and completes at once;
 * TutorialCompleteAction uses it with false.
 */
using Match2;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialSetBlockFieldStateAction : TutorialAction
    {
        private readonly bool _isBlocked;

        public TutorialSetBlockFieldStateAction(bool isBlocked)
        {
            _isBlocked = isBlocked;
        }

        public override bool Do()
        {
            Match2Events.SetActiveTutorial(_isBlocked);
            return true;
        }
    }
}
