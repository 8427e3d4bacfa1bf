/*
 * Defines a base for components that receive a localized string for their Key, plus an
 * implementation that writes the string to a TextOverride. If none is assigned, it uses one found
 * on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using Base.Constants;
using MVC;

namespace Base.UI.Components
{
	public abstract class ALocalizedField : MonoBehaviour
	{
		public string Key;
		public abstract string LocalizedValue { set; }
	}

	[ExecuteInEditMode]
	public class LocalizedField : ALocalizedField
	{
	    [SerializeField] protected TextOverride _text;

        void Awake()
        {
            if(_text == null)
            {
                _text = GetComponent<TextOverride>();
            }
        }

		/// <summary>
		/// Looks up the text again if it is still missing. If none is found, it logs a warning only
		/// in sandbox builds and drops the value.
		/// </summary>
		public override string LocalizedValue 
		{
			set
			{
                if (_text == null)
                {
                    _text = GetComponent<TextOverride>();
                }

				if (null == _text)
				{
					if(Defines.SANDBOX)
						Log.Warning(Channel.Localization, gameObject, "Not found localization text on " + gameObject);
					return;
				}

				_text.text = value;
			}
		}
	}
}
