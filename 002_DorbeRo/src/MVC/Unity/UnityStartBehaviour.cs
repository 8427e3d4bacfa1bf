using System;
using System.Collections;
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
			BaseGameContext context = new BaseGameContext();
			return context;
		}

		virtual protected IEnumerable InitializeContext()
		{
			using (IEnumerator enumerator = Context.InitializeAsync().GetEnumerator() as IDisposableEnumeratorMarker ?? null)
			{
			}
			yield break;
		}
	}
}
