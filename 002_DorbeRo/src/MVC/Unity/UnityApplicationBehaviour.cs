/*
 * Turns Unity's application messages into the IApplication events. Each event's add and remove go
 * to its own listener object, and Start, OnApplicationFocus and OnApplicationPause invoke the
 * matching listener. QUIT is raised only through FireApplicationQuit, since no Unity quit message
 * is handled here.
 */
using System;
using MVC.Applications;
using UnityEngine;

namespace MVC.Unity
{
	public class UnityApplicationBehaviour : MonoBehaviour, IApplication
	{
		#region Client

		public event Action PAUSE
		{
			add { _pauseListener.Add(value); }
			remove { _pauseListener.Remove(value); }
		}

		public event Action RESUME
		{
			add { _resumeListener.Add(value); }
			remove { _resumeListener.Remove(value); }
		}

		public event Action START
		{
			add { _startListener.Add(value); }
			remove { _startListener.Remove(value); }
		}

		public event Action QUIT
		{
			add { _quitListener.Add(value); }
			remove { _quitListener.Remove(value); }
		}

		public event Action<bool> FOCUS
		{
			add { _focusListener.Add(value); }
			remove { _focusListener.Remove(value); }
		}

		public void FireApplicationQuit()
		{
			_quitListener.Invoke();
		}

		#endregion

		#region Private

		/// <summary>
		/// Created with the object, so handlers can subscribe before any Unity message arrives.
		/// </summary>
		private readonly OneListener _pauseListener = new OneListener();
		private readonly OneListener _resumeListener = new OneListener();
		private readonly OneListener _startListener = new OneListener();
		private readonly OneListener _quitListener = new OneListener();
		private readonly OneListener<bool> _focusListener = new OneListener<bool>();

		private void OnApplicationFocus(bool focus)
		{
			_focusListener.Invoke(focus);
		}

		private void Start()
		{
			_startListener.Invoke();
		}

		/// <summary>
		/// A true pause raises PAUSE and a false one RESUME, so one Unity message feeds two events.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				_pauseListener.Invoke();
			}
			else
			{
				_resumeListener.Invoke();
			}
		}
		#endregion
	}
}
