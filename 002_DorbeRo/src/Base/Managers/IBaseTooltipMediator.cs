/*
 * Tooltip mediator contract: initialised with an id, data and canvas layer, then shown or hidden.
 */
using MVC.Mediator;
using MVC.Unity;


namespace Base.Managers
{
	public interface IBaseTooltipMediator
	{
		TooltipId Id { get; }

		TooltipData Data { get; }
		
		
		void Initialization( TooltipId id, TooltipData data, UICanvasLayer layer );
		void Show();
		void Hide();
	}
}
