/*
 * Composes the game's setup: a single Install call receives six objects, the prefab path extension
 * first, then services, managers, characters, PrefabManager and HUD last.
 */
using Context;
using MVC.Unity;

namespace DorbeRo.Extensions
{
    public sealed class TravelingBlastExtention : IExtension
    {
        public TravelingBlastExtention()
        {
        }

        public void Extend(IContext context)
        {
            context.Install(
                new PrefabPathExtenstion(),
                new TravelingBlastServicesExtension(),
                new TravelingBlastManagerExtension(),
                new CharacterExtention(),
                new PrefabManager(),
                new HUDExtension());
        }        
    }
}
