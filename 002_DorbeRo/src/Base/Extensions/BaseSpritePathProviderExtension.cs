/*
 * Registers ImageOverrideSpinnerManager into the context and installs Link pairs joining
 * AsyncSpriteManager with ISpriteManager and BundleSpriteTextureProvider with
 * IAsyncSpriteTextureProvider.
 */
using Context;
using UnityEngine;
using UnityEngine.UI;
namespace Base.Extensions
{
    public class BaseSpritePathProviderExtension : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(typeof(ImageOverrideSpinnerManager));
            context.Install(new Link<AsyncSpriteManager, Managers.ISpriteManager>());
            context.Install(new Link<BundleSpriteTextureProvider, IAsyncSpriteTextureProvider>());
        }
    }
}
