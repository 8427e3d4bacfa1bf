namespace DorbeRo.Managers
{
    /// <summary>
    /// Localizes a key in place, as TBLocalizationManager.Localize does: the key is looked up under
    /// its category (none for Default), and a key with no translation is shown as it is.
    /// </summary>
    public static class LocalizationExtensions
    {
        public static string Localize(this string key, LocalesCategory category = LocalesCategory.Default)
        {
            var localized = I2.Loc.LocalizationManager.GetTranslation(category.Equals(LocalesCategory.Default)
                ? key
                : string.Format("{0}/{1}", category, key));
            return string.IsNullOrEmpty(localized) ? key : localized;
        }
    }
}
