/*
 * Maps menu ids to the mediator type and IsMoveble flag registered for them. Map overwrites an
 * existing entry.
 */
using System;
using System.Collections.Generic;
using MVC;

namespace Base.Managers
{
	public class MenuIdMap
	{
		public class MenuTypeInfo
		{
			public Type Type;
			public bool IsMoveble;
		}

		private readonly Dictionary<MenuId, MenuTypeInfo> _collection = new Dictionary<MenuId, MenuTypeInfo> ();

		public void Map<T>(MenuId id, bool isMoveble)
		{
			_collection[id] = new MenuTypeInfo
			{
				Type = typeof(T),
				IsMoveble = isMoveble
			};
		}

		public Type Get(MenuId id)
		{
			return GetInfo (id).Type;
		}

		public MenuTypeInfo GetInfo(MenuId id)
		{
			MenuTypeInfo info;
			// An unknown id is logged as a NullReferenceException and null is returned, so Get
			// then dereferences null.
			if (!_collection.TryGetValue(id, out info))
			{
				Log.Exception(new NullReferenceException());
			}
			return info;
		}
	}
}
