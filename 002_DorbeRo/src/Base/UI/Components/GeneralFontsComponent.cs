/*
 * Registers itself on Awake as the shared TextsUtilites.GeneralFonts, and reports whether a
 * character is covered by any general font or its fallbacks.
 */
using UnityEngine;

namespace Base.UI.Components
{
	public class GeneralFontsComponent : MonoBehaviour
	{
		public TMPro.TMP_FontAsset[] GeneralFonts;
		public TMPro.TMP_FontAsset[] GeneralFallbackFonts;
		
		private void Awake()
		{
			Utilities.TextsUtilites.GeneralFonts = this;
		}

		/// <summary>
		/// Checks each font and then that font's own fallbackFontAssets, returning true on the
		/// first hit; the GeneralFallbackFonts array is not consulted.
		/// </summary>
		public bool HasCharacter(char c)
		{
			foreach (var item in GeneralFonts)
			{
				if(item.HasCharacter(c))
				{
					return true;
				}

				foreach(var fallbackFont in item.fallbackFontAssets)
				{
					if(fallbackFont.HasCharacter(c))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
