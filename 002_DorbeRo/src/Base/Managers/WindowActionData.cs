/*
 * Pairs a deferred window command with its target; CloseAll and Back carry no WindowIdData.
 */
using JetBrains.Annotations;

namespace Base.Managers
{
	public class WindowActionData
	{
		public WindowActionData(WindowAction action, [CanBeNull] WindowIdData idData = null)
		{
			Action = action;

			Data = idData;
		}

		public WindowAction Action { get; private set; }

		public WindowIdData Data { get; private set; }
	}
}
