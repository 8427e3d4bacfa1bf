/*
 * An IExtension whose Extend leaves the given context unchanged.
 */
using Context;
using Injection;
namespace MVC.Bindings
{
    public class BindingExtensions : IExtension
    {
        public BindingExtensions()
        {
           
        }
        public void Extend(IContext context)
        {
        }
    }
}
