/*
 * Sends UI objects back to a serialized pool root by deactivating them and moving them under that
 * root.
 */
using Base.UI.Components;
using UnityEngine;

namespace Traveling.UI.Components
{
	public class UIPoolComponent : MonoBehaviour
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private Transform _poolRoot;

		#endregion -------------------------------------------------------------

		#region public methods ------------------------------------------------

		/// <summary>
		/// Deactivates the object, then reparents it. Passing false keeps its local position,
		/// rotation and scale rather than its world placement.
		/// </summary>
		public void Retrieve(GameObject component)
		{
			component.SetActive(false);
			component.transform.SetParent(_poolRoot, false);
		}

		#endregion ------------------------------------------------------------
	}
}
