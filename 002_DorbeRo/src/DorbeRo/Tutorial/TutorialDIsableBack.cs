/*
 * Sets the windows manager's BackDisabled flag to the value given at construction and completes at
 * once; a later instance built with false clears the flag again.
 */
using DorbeRo.Tutorial;

namespace DorbeRo.Tutorial
{
    public class TutorialDIsableBack : TutorialAction
    {
        [Injection.Inject]
        private Base.Managers.IWindowsManager _windowsManager;

        private bool _disable;
        public TutorialDIsableBack(bool disable)
        {
            _disable = disable;
        }

        public override bool Do()
        {
            _windowsManager.BackDisabled = _disable;
            return true;
        }
    }
}
