using System;

namespace MVC
{
	/// <summary>
	/// The frame tick: Tick fires TICK, PostTick fires POST_TICK.
	/// </summary>
	public interface ITick
	{
		event Action TICK;
		event Action POST_TICK;
		void Tick();
		void PostTick();
	}
}
