using System;

namespace MVC
{
	/// <summary>
	/// TickManager for updating tasks
	/// </summary>
	public sealed class TickManager : ITick
	{
		/// <summary>
		/// TICK and POST_TICK keep separate listener lists; each method fires only its own, and the
		/// caller decides their order.
		/// </summary>
		private readonly global::OneListener _tickListener = new global::OneListener();
		private readonly global::OneListener _postTickListener = new global::OneListener();
		/// <summary>
		/// Constructor for tick manager
		/// </summary>
		public TickManager()
		{

		}
		/// <summary>
		/// Event for tick listener
		/// </summary>
		public event Action TICK
		{
			add { _tickListener.Add(value); }
			remove { _tickListener.Remove(value); }
		}
		/// <summary>
		/// Event for post tick listener
		/// </summary>
		public event Action POST_TICK
		{
			add { _postTickListener.Add(value); }
			remove { _postTickListener.Remove(value); }
		}
		/// <summary>
		/// INVOKES TICK
		/// </summary>
		public void Tick()
		{
			OnTick();
		}
		/// <summary>
		/// INVOKES POST_TICK
		/// </summary>
		public void PostTick()
		{
			OnPostTick();
		}
		/// <summary>
		/// INVOKE TICK
		/// </summary>
		private void OnTick()
		{
			_tickListener.Invoke();
		}
		/// <summary>
		/// INVOKE POST TICK
		/// </summary>
		private void OnPostTick()
		{
			_postTickListener.Invoke();
		}
	}
}
