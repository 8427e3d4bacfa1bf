using System;
using System.Collections;
using System.Diagnostics;
using Context;
using MVC.Applications;
using MVC.MVCContext.Game;
using Base.Constants;
using UnityEngine;

namespace MVC.Unity
{
	public class UnityStartBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Both delays are limited to 0–100 in the inspector and hidden there; only the delay type
		/// is shown.
		/// </summary>
		[Range(0, 100)]
		[SerializeField] [HideInInspector]
		private float _initializeDelayTime = 0.0f;

		[Range(0, 100)]
		[HideInInspector] [SerializeField]
		private int _initializeDelayFrame = 1;

		[SerializeField]
		private DelayType _initializeDelayType = DelayType.None;

		/// <summary>
		/// Hidden from the inspector, so it is set from code. InitializeContext reads it.
		/// </summary>
		[HideInInspector] public BaseGameContext Context;

		/// <summary>
		/// How many milliseconds of initialization should run in each frame 
		/// </summary>
		[Range(5, 5000)]
		[SerializeField]
		private int _initializationTimePerFrame = 10;

		/// <summary>
		/// Move the construction of the context to its own method -- which can be overrridden.
		/// </summary>
		/// <returns>By default, a new <see cref="global::BaseGameContext" />.</returns>
		virtual protected BaseGameContext ContextFactory()
		{
			return new BaseGameContext();
		}

		virtual protected IEnumerable InitializeContext()
		{
			// The context's steps run until this frame's share of time is spent; the rest go on
			// in the next frames.
			var stopwatch = Stopwatch.StartNew();
			foreach (var step in Context.InitializeAsync())
			{
				if (stopwatch.ElapsedMilliseconds >= _initializationTimePerFrame)
				{
					yield return null;
					stopwatch.Restart();
				}
			}
		}

		/// <summary>
		/// Builds the context, lets subclasses add to it, then starts its initialization.
		/// </summary>
		protected virtual void Awake()
		{
			Context = ContextFactory();
			AddBehaviours();
			PreinitializeContext();
			StartCoroutine(Initialize());
		}

		/// <summary>
		/// By default the object gets the behaviours that tick the context and tell it of the
		/// application's life.
		/// </summary>
		protected virtual void AddBehaviours()
		{
			gameObject.AddComponent<UnityTickBehaviour>();
			gameObject.AddComponent<UnityApplicationBehaviour>();
		}

		/// <summary>
		/// By default the object's tick and application behaviours are installed.
		/// </summary>
		protected virtual void PreinitializeContext()
		{
			Context.Install(GetComponent<UnityTickBehaviour>(), GetComponent<UnityApplicationBehaviour>());
		}

		protected virtual void PostInitializeContext()
		{
		}

		private IEnumerator Initialize()
		{
			switch (_initializeDelayType)
			{
				case DelayType.Time:
					yield return new WaitForSeconds(_initializeDelayTime);
					break;
				case DelayType.Frame:
					for (var i = 0; i < _initializeDelayFrame; i++)
						yield return null;
					break;
			}

			// IApplication is what the context's objects ask for; the object's application
			// behaviour answers it.
			var application = GetComponent<UnityApplicationBehaviour>();
			if (application != null)
				Context.Install(new Link(application, typeof(IApplication)));

			Log.Info(Channel.Initialization, "Initializing " + Context.GetType().Name);
			var frame = Time.frameCount;
			foreach (var step in InitializeContext())
				yield return step;
			Log.Info(Channel.Initialization, Context.GetType().Name + " initialized in " + (Time.frameCount - frame + 1) + " frames");

			PostInitializeContext();
		}
	}

	/// <summary>
	/// What the context's initialization waits for first: nothing, a time or a number of frames.
	/// </summary>
	public enum DelayType
	{
		None,
		Time,
		Frame
	}
}
