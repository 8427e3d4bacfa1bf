/*
 * Installs two Link entries for MediatorContext into the context: one typed with IMediatorContext
 * and the string "mediatorContext", one typed with MediatorContext and null.
 */
using Context;

namespace MVC.Mediator
{
    public class MediatorExtension : IExtension
    {
        public MediatorExtension()
        {
           
        }
        public void Extend(IContext context)
        {
            context.Install(new Link<MediatorContext, IMediatorContext>("mediatorContext"));
            context.Install(new Link<MediatorContext, MediatorContext>(null));
        }
    }
}
