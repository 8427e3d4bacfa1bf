/*
 * Holds two tutorial cameras and a material, and registers itself as the static Instance in Awake.
 * The last component to wake is the one reached through Instance.
 */
using UnityEngine;

namespace Traveling.UI.Components
{
	public class TutorialCameraComponent : MonoBehaviour
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private Camera _tutorialCamera;
		[SerializeField]
		private Camera _tutorialFieldCamera;
		[SerializeField]
		private Material _grayMaterial;
		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public Camera TutorialCamera { get { return _tutorialCamera; } }
		public Camera TutorialFieldCamera { get { return _tutorialFieldCamera; } }
		/// <summary>
		/// Setting the flag first moves both cameras to the main camera's position, then shows or
		/// hides both. The field camera's depth becomes 6 when on and 4 when off. Camera.main must
		/// exist, or reading its transform throws.
		/// </summary>
		public bool IsActive
		{
			set
			{
				_tutorialCamera.transform.position = Camera.main.transform.position;
				_tutorialFieldCamera.transform.position = Camera.main.transform.position;
				_tutorialCamera.gameObject.SetActive(value);
				_tutorialFieldCamera.gameObject.SetActive(value);
				_tutorialFieldCamera.depth = value ? 6 : 4;
			}
		}
		public Material GrayMaterial { get { return _grayMaterial; } }
		public static TutorialCameraComponent Instance { get; private set; }
		#endregion -------------------------------------------------------------

		private void Awake()
		{
			Instance = this;
		}
	}
}
