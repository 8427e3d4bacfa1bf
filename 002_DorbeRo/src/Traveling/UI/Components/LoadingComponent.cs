/*
 * Holds one serialized LoadingView reference, assigned in the inspector, and returns it through
 * the read-only LoadingView property. It adds no behaviour of its own.
 */
using DorbeRo.UI.Windows;
using UnityEngine;

namespace Traveling.UI.Components
{
    public class LoadingComponent : MonoBehaviour
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private LoadingView _loadingView;

		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public LoadingView LoadingView { get { return _loadingView; } }

		#endregion -------------------------------------------------------------
	}
}
