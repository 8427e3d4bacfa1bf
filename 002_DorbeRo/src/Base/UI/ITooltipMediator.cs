/*
 * Generic mediator extended with Show and an InvokeMediated call.
 */
using MVC.Mediator;

namespace Base.UI
{
    public interface ITooltipMediator<T> : IMediator<T>
    {
        void Show();
        void InvokeMediated();
    }
}
