/*
 * Registers the tooltip mediator manager under its interface and installs the tooltip mediator
 * configuration into a context.
 */
using Context;

namespace Base.Managers {
	public class TooltipContextExtensions : IExtension {
		public void Extend(IContext context) {
			context.Install(new Link<TooltipMediatorManager, ITooltipMediatorManager>());
			context.Install(typeof(TooltipMediatorConfiguration));
		}
	}
}
