/*
 * Holds TextMeshPro font assets that are filled in the inspector; it has no behavior of its own.
 */
using UnityEngine;

namespace Base.UI.Components
{
	public class AdditionalFontsComponent : MonoBehaviour
	{
		public TMPro.TMP_FontAsset[] ArialFonts;
	}
}
