using System;
using System.Threading;
using UnityEngine;

namespace Environments
{
	/// <summary>
	/// Threads helper.
	/// </summary>
	public class ThreadEnvironment
	{
		public ThreadEnvironment ()
		{
			// This captures the thread that builds the object. Creating it off the main thread
			// makes that other thread the environment thread.
			Thread = Thread.CurrentThread;
			Id = Thread.ManagedThreadId;
		}

		/// <summary>
		/// Environment thread id.
		/// </summary>
		/// <returns>Thread id.</returns>
		public int Id { get; private set; }

		/// <summary>
		/// Environment thread.
		/// </summary>
		/// <returns><see cref="Thread"/></returns>
		public Thread Thread { get; private set; }

		/// <summary>
		/// Checks is environment thread.
		/// </summary>
		/// <value><c>true</c> if this is environment thread; otherwise, <c>false</c>.</value>
		public bool IsEnviromentThread { get { return Thread.CurrentThread.ManagedThreadId == Id; } }

		/// <summary>
		/// Throws <see cref="ThreadException"/> if not environment thread.
		/// </summary>
		public void AssertEnviromentThread ()
		{
			// This throws when called from any thread other than the one that created the
			// environment.
			if (!IsEnviromentThread)
				throw new ThreadException ();
		}
	}

	//---------------------------------------------------------------------

	/// <summary>
	/// Exception for thread helper.
	/// </summary>
	public class ThreadException : Exception
	{
	}
}
