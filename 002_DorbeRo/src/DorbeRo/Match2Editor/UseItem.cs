/*
 * Lets a board cell take the editor's selected item, by a click or by moving the pointer over it
 * while the left mouse button is held, and adds a clone of the selection to the cell's
 * SetSettingsBase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DorbeRo.Match2Editor
{
	public class UseItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		private EditorController _editor;

		private SetSettingsBase _item;

		private bool _selected;

		private void Start()
		{
			_item = gameObject.GetComponent<SetSettingsBase>();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			SetItem();
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_selected = true;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_selected = false;
		}

		private void Update()
		{
			if (_selected && Input.GetMouseButton(0))
			{
				SetItem();
				// Clearing the flag means that holding the button over one cell adds once, until
				// the pointer leaves and enters again.
				_selected = false;
			}
		}

		private void SetItem()
		{
			_editor = _editor ?? FindObjectOfType<EditorController>();

			// With no selection, nothing is added.
			if (_editor.selectItem != null)
			{
				_item.AddSettings(_editor.selectItem.GetClone(_editor.selectItem), false);
			}
		}
	}
}
