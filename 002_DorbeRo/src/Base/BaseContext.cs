/*
 * Builds the game context by installing the base services, base managers and location extensions
 * in one call.
 */
using Base.Extensions;
using Base.Managers;
using MVC;
using Location.Extensions;

namespace Base
{
    public class BaseContext : BaseGameContext
    {
        public BaseContext()
        {
            Install(new BaseExtension(),
                new BaseManagerExtension(),
                new LocationExtension()
            );
        }
    }
}
