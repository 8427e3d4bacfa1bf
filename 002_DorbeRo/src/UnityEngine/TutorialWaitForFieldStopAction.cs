/*
 * Completes 0.6 seconds after Do through the task scheduler, without inspecting the field; Do
 * returns false so the scheduled call is what ends the action.
 */
using MVC;
using Match2;
using Tasks;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialWaitForFieldStopAction : TutorialAction
    {
        [Injection.Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;
        
        public TutorialWaitForFieldStopAction()
        {
        }

        public override bool Do()
        {
            _manageableTaskScheduler.Execute(() =>
            {
                OnClick();
            }, 0.6f);
            return false;
        }

        private void OnClick()
        {
            Complete(true);
        }
    }
}
