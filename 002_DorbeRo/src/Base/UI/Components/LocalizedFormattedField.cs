/*
 * Variant of LocalizedField that inserts the localized value into a format string; for example,
 * format "Level {0}" with value "5" gives "Level 5".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
	public class LocalizedFormattedField : LocalizedField
	{
		[SerializeField]
		internal string _format;

		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
			}
		}

		public override string LocalizedValue
		{
			set
			{
				if (_text == null)
				{
					_text = GetComponent<TextOverride>();
				}

				// Replaces the base setter entirely, so the missing-text warning path does not run
				// here.
				_text.text = string.Format(_format, value);
			}
		}
	}
}
