namespace Base.Utilities
{
	/// <summary>
	/// Static access to the scene's general fonts, set by GeneralFontsComponent when it wakes.
	/// </summary>
	public static class TextsUtilites
	{
		public static UI.Components.GeneralFontsComponent GeneralFonts;
	}
}
