/*
 * A MonoBehaviour exposing an Image and a Text for assignment in the inspector.
 */
using Match2.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Match2.HUD
{
	public class Goals : MonoBehaviour
	{
		[SerializeField]
		public Image Image;

		[SerializeField]
		public Text Text;
	}
}
