/*
 * Installs configuration processing, the initialize extension and the mediator extension into a
 * context in one Install call.
 */
using Context;
using MVC.Configurations;
using MVC.Initializations;
using MVC.Mediator;

namespace MVC
{
    public class MVCBundle : IExtension
    {
        public void Extend(IContext context)
        {
            context.Install(new ConfigurationProcessor(), new InitializeExtension(), new MediatorExtension());
        }
    }
}
