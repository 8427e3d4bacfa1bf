/*
 * When applied to a context, installs the base logger and sprite path provider extensions into it.
 */
using Context;

namespace Base.Extensions
{
    public sealed class BaseExtension : IExtension
    {
        #region Public Methods

        public void Extend(IContext context)
        {
            context.Install(new BaseLoggerExtension(), new BaseSpritePathProviderExtension());
        }

        #endregion
    }
}
