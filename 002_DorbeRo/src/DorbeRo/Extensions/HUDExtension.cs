/*
 * Installs HUD and map mediator support into the context: each manager type is registered first,
 * followed by an instance of its configuration.
 */
using Context;
using DorbeRo.Configurations;

namespace DorbeRo.Extensions
{
    public class HUDExtension : IExtension
    {
        public HUDExtension()
        {
        }

        public void Extend(IContext context)
        {
            // The HUD pair is installed before the map pair, in four separate Install calls.
            context.Install(
                typeof(HUDMediatorManager));

            context.Install(
                new HUDMediatorConfiguration());

            context.Install(typeof(MapMediatorManager));
            context.Install(new MapMediatorConfiguration());
        }
    }
}
