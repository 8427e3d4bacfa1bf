/*
 * Localization contract: text lookup by key, a settable language, a LocalizationChanged event with
 * no arguments, right-to-left mode with its own string provider, and checks for loaded Arabic, CJK
 * and Korean fonts.
 */
using System;
using UnityEngine;


namespace Base.Managers
{
    public interface ILocalizationManager
    {
        string Get( string key );

        string Language { get; set; }
        string PreloaderLanguage { get; }
        
        bool IsNeedToSetLanguage { get; }

		event Action LocalizationChanged;
		
		bool IsCurrentlyRtl { get; }
		ILocalizationStringProvider RtlStringProvider { get; }

	    void AddExtraRtlObject( GameObject obj );

		bool HasLoadedArabicFonts();
		bool HasLoadedCJKFonts();
		bool HasLoadedKoreanFonts();
	}
}
