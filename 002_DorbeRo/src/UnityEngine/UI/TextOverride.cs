/*
 * TextMeshPro UI text that implements IText by forwarding each interface member to the matching
 * TMP property, so it and TtfTextOverride can be used interchangeably.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[SelectionBase]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class TextOverride : TextMeshProUGUI, IText
	{
		public float GetPreferredWidth(string s)
		{
			// The width the string would need, taken from TMP's preferred size.
			return GetPreferredValues(s).x;
		}

		#region IText

		string IText.text
		{
			get { return text; }
			set { text = value; }
		}

		bool IText.enableWordWrapping
		{
			get { return enableWordWrapping; }
			set { enableWordWrapping = value; }
		}

		TextAlignmentOptions IText.alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		#endregion // IText
	}
}
