/*
 * Supplies elapsed times measured from manager construction and from process start, and converts
 * between 100-nanosecond tick counts and seconds.
 */
using System;
using System.Diagnostics;
using Managers;

namespace Base.Managers
{
	public sealed class TimeManager : Manager
	{
		private DateTime _appStartTime = Process.GetCurrentProcess().StartTime;
		private readonly int _startTime = Environment.TickCount;

		public float UnscaledTime
		{
			get { return Elapsed / 1000.0f; }
		}

		public int Elapsed
		{
			// Environment.TickCount wraps around, but int subtraction still gives the right
			// difference for spans under about 24.9 days.
			get { return Environment.TickCount - _startTime; }
		}
		
		public int ApplicationLifeTime
		{
			get { return (int)(DateTime.Now - _appStartTime).TotalMilliseconds; }
		}
		
		/// <summary>
		/// Process start as milliseconds since 0001-01-01.
		/// </summary>
		public long ApplicationStartTime
		{
			get { return (long)TimeSpan.FromTicks(_appStartTime.Ticks).TotalMilliseconds; }
		}

		public float ServerTimeToClient(long ticks)
		{
			// Ticks are 100 ns, so 10,000,000 becomes 1.0f. Float precision drops for large tick
			// counts.
			return (float)TimeSpan.FromTicks(ticks).TotalSeconds;
		}

		public long ClientTimeToServer(float seconds)
		{
			// Inverse of ServerTimeToClient: seconds to 100 ns ticks.
			return TimeSpan.FromSeconds(seconds).Ticks;
		}
		
		public long ClientDurationToServer(float seconds)
		{
			return TimeSpan.FromSeconds(seconds).Ticks;
		}
	}
}
