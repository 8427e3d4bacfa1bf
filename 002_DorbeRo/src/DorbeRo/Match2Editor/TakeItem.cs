/*
 * Clicking this palette item makes its preferences, cached in Start from the PreferencesTakeItem
 * on the same GameObject, the editor's current selection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DorbeRo.Match2Editor
{
	public class TakeItem : MonoBehaviour, IPointerClickHandler
	{
		private PreferencesTakeItemBase _currentItem;

		private EditorController _editor;

		private void Start()
		{
			_currentItem = gameObject.GetComponent<PreferencesTakeItem>().preferences;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// The EditorController is looked up on the first click and reused after that.
			_editor = _editor ?? FindObjectOfType<EditorController>();
			_editor.SetCurrent(_currentItem);
		}
	}
}
