/*
 * Registry from WindowId to mediator type, layer type, size and background type; Map overwrites
 * any earlier entry for the same id.
 */
using System;
using System.Collections.Generic;
using Base.UI;

namespace Base.Managers
{
	public class WindowIdMap
	{
		private readonly Dictionary<WindowId, WindowTypeInfo> _collection =
			new Dictionary<WindowId, WindowTypeInfo>();

		public void Map<T>(WindowId windowId, WindowType windowType, int size, WindowBackgroundType backType) where T : IBaseWindowMediator
		{
			_collection[windowId] = new WindowTypeInfo
			{
				Type = typeof(T),
				WindowType = windowType,
				Size = size,
				BackgroundType = backType
			};
		}

		public Type Get(WindowId id)
		{
			return GetInfo(id).Type;
		}

		public WindowType GetWindowType(WindowId id)
		{
			return GetInfo(id).WindowType;
		}

		public WindowTypeInfo GetInfo(WindowId id)
		{
			WindowTypeInfo type;
			// An unregistered id is logged through MVC.Log.Exception and null is returned, so
			// every id must be mapped before Get or GetWindowType is called.
			if (!_collection.TryGetValue(id, out type))
			{
				MVC.Log.Exception(new NullReferenceException());
			}

			return type;
		}

		public class WindowTypeInfo
		{
			public Type Type;
			public WindowType WindowType;
			public int Size;
			public WindowBackgroundType BackgroundType;
		}
	}
}
