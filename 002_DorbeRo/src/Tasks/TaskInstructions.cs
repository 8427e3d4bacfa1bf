using System;

namespace Tasks
{
	/// <summary>
	/// Thread Instruction class to abort the task
	/// </summary>
	public sealed class TaskAbort : TaskInstruction
	{
		/// <summary>
		/// Single shared instance; the private constructor means every TaskAbort is this same
		/// reference.
		/// </summary>
		public static readonly TaskAbort Instance = new TaskAbort();
		private TaskAbort()
		{

		}
	}
	/// <summary>
	/// Thread instruction class to skip the given number of ticks
	/// </summary>
	public class TaskSkipTick : TaskNextTick
	{
		public TaskSkipTick(int ticks) : base(ticks)
		{
		}
	}
	/// <summary>
	/// Thread instruction class to call next tick
	/// </summary>
	public class TaskNextTick : TaskInstruction
	{
		private int _ticks;
		public TaskNextTick()
		{
			_ticks = 1;
		}
		public TaskNextTick(int ticks)
		{
			// Values below 1 become 1, so TaskNextTick(0) and TaskNextTick(1) behave alike.
			_ticks = Math.Max(1, ticks);
		}
		public override bool MoveNext()
		{
			// Returns true _ticks times, then false. For example, 3 gives true, true, true, false.
			// The count only decreases, so an instance is used up after one run.
			return --_ticks >= 0;
		}
	}
	/// <summary>
	/// Thread instruction class to brake the execution flow,
	/// Cannot be used outside of <code>TaskInstructions</code>
	/// </summary>
	public class TaskBreak : TaskInstruction
	{
		/// <summary>
		/// Protected, so only subclasses such as TaskMainThread and TaskBackgroundThread create
		/// instances.
		/// </summary>
		protected TaskBreak()
		{

		}
	}
	/// <summary>
	/// Thread instruction class to wait for x miliseconds
	/// </summary>
	public class TaskWait : TaskInstruction
	{
		/// <summary>
		/// Time when the wait finishes
		/// </summary>
		private readonly int _finishTime;

		public TaskWait(int milliseconds)
		{
			// The deadline is fixed when the instruction is created, not when it is yielded, so
			// time spent before the yield counts toward the wait.
			_finishTime = Environment.TickCount + milliseconds;
		}
		public TaskWait(float seconds)
		{
			// Seconds are truncated to whole milliseconds: 1.5f gives 1500, 0.0004f gives 0.
			_finishTime = Environment.TickCount + (int)(seconds * 1000f);
		}

		/// <summary>
		/// Remaining time to wait
		/// </summary>
		private int RemainigTime
		{
			// Never negative; a zero or negative duration is already finished.
			get { return Math.Max(0, _finishTime - Environment.TickCount); }
		}

		public override object Current
		{
			// Remaining milliseconds as a boxed int; the background pool sleeps for this value.
			get { return RemainigTime; }
		}

		public override bool MoveNext()
		{
			return RemainigTime > 0;
		}

		public override string ToString()
		{
			return base.ToString() + ":" + RemainigTime;
		}
	}
	/// <summary>
	/// Thread instruction class to run on main thread (unity thread)
	/// </summary>
	public class TaskMainThread : TaskBreak
	{
		public TaskMainThread()
		{
		}
	}
	/// <summary>
	/// Thread instruction class to run on separated thread
	/// (dotnet thread pool)
	/// </summary>
	public class TaskBackgroundThread : TaskBreak
	{
		public TaskBackgroundThread()
		{
		}
	}
}
