/*
 * Installs one TickManager as ITick and builds a TimerManager around that same instance, so both
 * links share one tick source.
 */
using Context;
using Managers;
using MVC;

namespace MVC.Extensions
{
	/// <summary>
	/// controlls ITick context and LinkTimerManager context
	/// </summary>
	public class TimerExtension : IExtension
	{
		public void Extend(IContext context)
		{
			TickManager tickManager = new TickManager();
			context.Install(new Link(tickManager, typeof(ITick)));
			context.Install(new Link(new TimerManager(tickManager), typeof(TimerManager)));
			context.Install(new Link<TimerManager, ITimer>());
		}
	}
}
