/*
 * Queue entry that pairs a window id with optional open data.
 */
using JetBrains.Annotations;

namespace Base.Managers
{
	public class WindowIdData
	{
		public readonly WindowId Id;
		public WindowData data;

		public WindowIdData()
		{
		}

		public WindowIdData(WindowId id, [CanBeNull] WindowData data)
		{
			Id = id;

			this.data = data;
		}
	}
}
