/*
 * Installs the UI, action and time managers into a context; each of the four Links pairs a
 * concrete manager with the interface or base type beside it, and the other four managers are
 * added as plain instances.
 */
using Context;
using MVC.Managers;

namespace Base.Managers
{
    public sealed class BaseManagerExtension : IExtension
    {
        #region Public Methods

        public void Extend(IContext context)
        {
            context.Install(
                new Link<WindowsManager, IWindowsManager>(),
                new Link<TooltipManager, ITooltipManager>(),
                new Link<PopupMenuManager, IMenuManager>(),
                new Link<ExtendedActionManager, ActionManager>(),
                new UILinkStorageManager(),
                new UISoundManager(),
                new TimeManager(),
                new BasePopUpBlurManager());
        }

        #endregion
    }
}
