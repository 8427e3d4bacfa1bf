/*
 * Extends IMediator<TView> with a Data property of type TData that can be read and written.
 */
using MVC.Mediator;

namespace DorbeRo.UI.Windows
{
    public interface IMediatorWithData<TView, TData> : IMediator<TView>
    {
        TData Data { get; set; }
    }
}
