/*
 * Holds static localization tables: the extra font bundle and component each language code needs,
 * and a fixed list of localization keys.
 */
using System.Collections.Generic;
using UnityEngine;
using Base.Utilities;
using Logger = MVC.Log;

using LocalizationString = System.Collections.Generic.KeyValuePair<string, string>;

namespace Base.Managers
{
	public class LocalizationProvider
	{
		private const string KoreanBundleName = "korean";
		private const string CkjBundleName = "ckj";
		private const string ArabicBundleName = "arabic";

		private const string KoreanComponentName = "AdditionalFonts4";
		private const string CkjComponentName = "AdditionalFonts2";
		private const string ArabicComponentName = "AdditionalFonts1";

		/// <summary>
		/// Keys are ISO 639-1 codes from Localization.LanguageToIso6391, and each value pairs an
		/// asset bundle name with a component name. Japanese and both Chinese variants share the
		/// ckj entry, while Korean and Arabic each have their own. The initializer uses Add, so two
		/// languages converting to the same code would make the type initializer throw.
		/// </summary>
		public static readonly Dictionary<string, KeyValuePair<string, string>> AdditionalFontsMap =
			new Dictionary<string, KeyValuePair<string, string>>
				{
					{
						Localization.LanguageToIso6391(SystemLanguage.Japanese),
							new KeyValuePair<string, string>(CkjBundleName, CkjComponentName)
					},
					{
						Localization.LanguageToIso6391(SystemLanguage.ChineseTraditional),
							new KeyValuePair<string, string>(CkjBundleName, CkjComponentName)
					},
					{
						Localization.LanguageToIso6391(SystemLanguage.ChineseSimplified),
							new KeyValuePair<string, string>(CkjBundleName, CkjComponentName)
					},
					{
						Localization.LanguageToIso6391(SystemLanguage.Korean),
						new KeyValuePair<string, string>(KoreanBundleName, KoreanComponentName)
					},
					{
						Localization.LanguageToIso6391(SystemLanguage.Arabic),
						new KeyValuePair<string, string>(ArabicBundleName, ArabicComponentName)
					}

				};

		/// <summary>
		/// A plain list of key strings, so checking whether a key is in it is a linear search.
		/// </summary>
		public static readonly List<string> EmbeddedLocalizationKeys = new List<string>
		{
			"warning",
			"offline_text",
			"offline_re",
			"connection_error_hint_1",
			"reconnect",
			"update_up",
			"update_text",
			"update",
			"loading",
			"err_enough_space_up",
			"err_enough_space_text",
			"help_00",
			"help_01",
			"help_02",
			"help_03",
			"help_04",
			"help_05",
			"help_06",
			"help_07",
			"help_08",
			"help_12",
			"help_13",
			"help_14",
			"help_15",
			"help_16",
			"help_17",
			"help_18",
			"help_19",
			"help_20",
			"help_21",
			"help_22",
			"help_23",
			"help_24",
			"bad_connection2",
			"push_spin",
			"server_maintenance",
			"server_maintenance_hint",
			"id",
			"version",
			"gdpr_text_new",
			"gdpr_text_old",
			"gdpr_agree",
			"ok",
			"privacy_policy1",
			"push_notifications",
		};
	}
}
