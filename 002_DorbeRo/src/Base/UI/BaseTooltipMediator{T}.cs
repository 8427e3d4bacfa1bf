/*
 * Gives typed view access: Target reads View cast to T, or null otherwise.
 */
using MVC.Mediator;

namespace Base.UI {
	public abstract class BaseTooltipMediator<T> : BaseTooltipMediator, IMediator<T>, ITooltipMediator<T> where T : BaseTooltipView {
		public T Target {
			get => View as T;
			set => View = value;
		}
	}
}
