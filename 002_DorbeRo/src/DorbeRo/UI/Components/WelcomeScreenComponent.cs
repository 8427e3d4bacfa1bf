/*
 * A PreloaderComponent that also carries a serialized WelcomeScreenView, assigned in the
 * inspector, and hands it out through the read-only View property.
 */
using Base.UI.Components;
using UnityEngine;

namespace DorbeRo.UI.Components
{
	public class WelcomeScreenComponent : PreloaderComponent
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private WelcomeScreenView _welcomeScreenView;

		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public WelcomeScreenView View { get { return _welcomeScreenView; } }

		#endregion -------------------------------------------------------------

		/// <summary>
		/// The body is empty, so the flag passed in has no effect within this class.
		/// </summary>
		public void PreloaderProgressVisible(bool value)
		{
		}
	}
}
