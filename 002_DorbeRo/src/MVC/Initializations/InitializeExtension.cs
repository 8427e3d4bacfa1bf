/*
 * Installs an InitializeProcessor into the context and maps the Initialize attribute through the
 * injector's description provider.
 */
using Context;

namespace MVC.Initializations
{
    public class InitializeExtension : IExtension
    {
        public InitializeExtension()
        {
           
        }

        public void Extend(IContext context)
        {
            context.Install(new InitializeProcessor());
            context.Injector.DescriptionProvider.MapAttribute<Initialize>();
        }

         
    }
}
