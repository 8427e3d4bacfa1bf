/*
 * Manager exposing an INITIALIZED event whose subscribers are kept in a private OneListener.
 */
using Managers;
using System;

namespace Base.Managers
{
	public sealed class InitializationManager : Manager
	{
		private OneListener _initializedListener = new OneListener();

		public event Action  INITIALIZED
		{
			add { _initializedListener.Add(value); }
			remove { _initializedListener.Remove(value); }
		}
	}
}
