/*
 * Exposes a TextMeshPro label's text and, in the editor, fills an unassigned reference with the
 * first TextMeshPro found under this object.
 */
using TMPro;
using UnityEngine;

public class IndicatorView : MonoBehaviour
{
	[SerializeField]
	private TextMeshPro _textMesh;

	public string Text
	{
		get { return _textMesh.text; }
		set { _textMesh.text = value; }
	}

	private void OnValidate()
	{
		if (_textMesh == null)
		{
			_textMesh = GetComponentInChildren<TextMeshPro>();
		}
	}
}
