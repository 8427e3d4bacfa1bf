/*
 * Const key strings for UI text, including one-letter time unit keys and loading hint keys.
 */
namespace Base.Constants
{
	public static class UIText
	{
		public const string W = "w";
		public const string D = "d";
		public const string H = "h";
		public const string M = "m";
		public const string S = "s";

		public const string OK = "ok";
		public const string Warning = "warning";
		public const string Loading = "loading";

		public const string Id = "id";
		public const string Version = "version";

		public const string HintAssetBundleLoad = "help_00";
		/// <summary>
		/// Format string: string.Format with 7 gives "help_07", and with 0 gives "help_00", the
		/// same key as HintAssetBundleLoad.
		/// </summary>
		public const string HintLoadingGameFormat = "help_{0:00}";
	}
}
