/// <summary>
/// Localization constants: language names with short codes, the category/key term format, and an
/// empty default category.
/// </summary>
public class LocaleConsts
{
    public const string LOCALE_CATEGORY_FORMAT = "{0}/{1}";
	public const string ENGLISH_LOCALE = "English";
	public const string ENGLISH_LOCALE_SHORT = "en";
	public const string RUSSIAN_LOCALE = "Russian";
	public const string RUSSIAN_LOCALE_SHORT = "ru";
	public const string DEFAULT_CATEGORY = "";
}
