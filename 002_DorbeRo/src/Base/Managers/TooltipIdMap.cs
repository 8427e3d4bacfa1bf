/*
 * Maps tooltip ids to the mediator type and IsMoveble flag registered for them. Map overwrites any
 * existing entry for an id.
 */
using System;
using System.Collections.Generic;
using MVC;

namespace Base.Managers
{
	public class TooltipIdMap
	{
		public class TooltopTypeInfo
		{
			public Type Type;
			public bool IsMoveble;
		}

		private readonly Dictionary<TooltipId, TooltopTypeInfo> _collection = new Dictionary<TooltipId, TooltopTypeInfo> ();

		public void Map<T>(TooltipId id, bool isMoveble)
		{
			_collection[id] = new TooltopTypeInfo
			{
				Type = typeof(T),
				IsMoveble = isMoveble
			};
		}

		public Type Get(TooltipId id)
		{
			return GetInfo (id).Type;
		}

		public TooltopTypeInfo GetInfo(TooltipId id)
		{
			TooltopTypeInfo info;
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
