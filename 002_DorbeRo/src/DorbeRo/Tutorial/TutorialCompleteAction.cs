/*
 * Ends a tutorial sequence by queuing three children: a cleanup, a field-state action set to
 * false, and a blocker action that turns the tutorial camera off and removes the fade.
 */
using System.Collections.Generic;
using Base.Managers;
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialCompleteAction : TutorialAction
    {
        public TutorialCompleteAction()
        {
        }

        public override bool Do()
        {
            AddAction(new TutorialCleanupAction());
            AddAction(new UnityEngine.TutorialSetBlockFieldStateAction(false));
            AddAction(new TutorialBlockerAction(false, new List<UILinkKey>()));
            
            Complete();
            return false;
        }
    }
}
