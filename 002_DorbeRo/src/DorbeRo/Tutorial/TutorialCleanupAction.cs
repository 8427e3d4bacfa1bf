/*
 * Calls the tutorial cleanup manager's CleanUp, the counterpart of the AddForCleanup registrations
 * made by other actions, and completes at once by returning true.
 */
using Base.Managers;
using Injection;
using Tasks.Impl;
using Traveling.Managers.Tutorials;
using Traveling.UI.Components;

namespace DorbeRo.Tutorial
{
    public class TutorialCleanupAction:TutorialAction
    {
        [Inject]
        private ITutorialCleanupManager _cleanup;
        
        [Inject]
        private TutorialCameraComponent _tutorialCameraComponent;
        
        public TutorialCleanupAction()
        {
        }

        public override bool Do()
        {
            _cleanup.CleanUp();
            return true;
        }
    }
}
