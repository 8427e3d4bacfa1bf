/*
 * Singleton wrapper over LocalizationManager that switches the language, announces the change
 * through OnLocaleChangedEvent, and looks up terms, optionally prefixed by a category.
 */
using System;
using I2.Loc;

public class LocaleManager : ILocaleManager
{
	public event Action<string> OnLocaleChangedEvent = (a) => { };
	
	static LocaleManager()
	{
		Instance = new LocaleManager();
	}
	private LocaleManager()
	{
	}
	
	public static ILocaleManager Instance { get; set; }
	
	public void SetLanguage(string language, string code)
	{
		LocalizationManager.SetLanguageAndCode(language, code);
		// Reports the language LocalizationManager ends up on, not the argument passed in.
		OnLocaleChangedEvent.Invoke(LocalizationManager.CurrentLanguage);
	}
	
	public string Localize(string key, string category = LocaleConsts.DEFAULT_CATEGORY)
	{
		// For example, category "Tutorial" and key "Step1" look up "Tutorial/Step1"; a null or
		// empty category looks up the key alone.
		if (!string.IsNullOrEmpty(category))
			return LocalizationManager.GetTranslation(string.Format(LocaleConsts.LOCALE_CATEGORY_FORMAT, category, key));
		else
			return LocalizationManager.GetTranslation(key);
	}
}
