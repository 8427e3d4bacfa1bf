/*
 * Adds the UI services to a context when Extend is called. Four Link pairs bind the confirmation
 * window, social, loading tips and icon service classes to their interfaces. LanguageService is
 * installed as a plain instance with no interface pair.
 */
using BaseProject.Assets.Scripts.Base.UI.Components.Services;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Social;
using Context;
using DorbeRo.Traveling.Services;
using InputService = BaseProject.Assets.Scripts.Base.UI.Components.Services.InputService;

namespace DorbeRo.Extensions 
{
    public class TravelingBlastServicesExtension : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(new Link<ConfirmationWindowService, IConfirmationWindowService>());
            context.Install(new Link<SocialService, ISocialService>());
            context.Install(new Link<LoadingTipsService, ILoadingTipsService>());
            context.Install(new Link<IconService, IIconService>());
            context.Install(new LanguageService());
        }    
    }
}
