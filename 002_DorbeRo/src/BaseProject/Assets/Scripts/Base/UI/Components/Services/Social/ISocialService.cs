/*
 * ProcessFBButton takes the WindowId of a window to reopen.
 */
using Base.Managers;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.Social
{
    public interface ISocialService
    {
        void ProcessFBButton(WindowId windowToReopen);
    }
}
