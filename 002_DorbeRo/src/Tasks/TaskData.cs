using System.Collections;
using System.Collections.Generic;

namespace Tasks
{
	/// <summary>
	/// What a scheduler needs to know about a task (scheduler, state, threads, last instruction),
	/// kept as data under the Markers, and the enumerator it steps. The framework's and the board's
	/// tasks share it.
	/// </summary>
	public class TaskData
	{
		public static class Markers
		{
			public static readonly object TaskSchedulerMarker = new object();
			public static readonly object TaskStateMarker = new object();
			public static readonly object NextThreadExecuterMarker = new object();
			public static readonly object CurrentThreadExecuterMarker = new object();
			public static readonly object LastStateMarker = new object();
		}

		protected IEnumerator _enumerator;
		private readonly Dictionary<object, object> _data = new Dictionary<object, object>();

		public IEnumerator Enumerator { get { return _enumerator; } }

		public object LastInstruction { get { return GetData(Markers.LastStateMarker); } }

		public void SetData(object marker, object value)
		{
			lock (_data)
				_data[marker] = value;
		}

		public object GetData(object marker)
		{
			object value;
			lock (_data)
				_data.TryGetValue(marker, out value);
			return value;
		}
	}
}
