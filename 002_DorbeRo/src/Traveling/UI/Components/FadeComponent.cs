/*
 * Holds one serialized ImageOverride reference, assigned in the inspector, and returns it through
 * the read-only Fade property. It has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Components
{
	public class FadeComponent : MonoBehaviour
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private ImageOverride _fade;

		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public ImageOverride Fade { get { return _fade; } }

		#endregion -------------------------------------------------------------
	}
}
