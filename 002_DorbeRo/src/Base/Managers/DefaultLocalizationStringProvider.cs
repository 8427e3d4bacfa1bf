/*
 * Passes every localization string through unchanged, with no script-specific processing.
 */
using System.Collections.Generic;
using Logger = MVC.Log;
using LocalizationString = System.Collections.Generic.KeyValuePair<string, string>;

namespace Base.Managers
{
	public class DefaultLocalizationStringProvider : ILocalizationStringProvider
	{
		public string Get(string value)
		{
			return value;
		}
	}
}
