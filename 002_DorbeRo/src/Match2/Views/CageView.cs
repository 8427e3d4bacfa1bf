/*
 * Cage item view that parents a preview item into a container, hands it an order five below its
 * own, and ignores Idle animation requests.
 */
using UnityEngine;

namespace Match2.Views
{
	public class CageView : BaseItemView
	{
		[SerializeField] private GameObject _previewContainer;

		public override int Order
		{
			get
			{
				return _spriteRenderer.sortingOrder;
			}
			set
			{
				// After the base sets the order, any preview gets that order minus 5, e.g. 20
				// gives 15.
				base.Order = value;

				if (PreviewElement)
				{
					PreviewElement.SetMultiplyOrder(base.Order - 5);
				}
			}
		}

		public BaseItemView PreviewElement
		{
			get;
			private set;
		}

		public override string Animation
		{
			get
			{
				return base.Animation;
			}
			set
			{
				if (value == "Idle")
				{
					return;
				}

				base.Animation = value;
			}
		}

		public override void SetActiveCondition(int index)
		{
			index = Mathf.Clamp(index, -1, 1);
		}

		/// <summary>
		/// Parents without keeping world position, then zeroes local position so the preview sits
		/// at the container origin.
		/// </summary>
		public void SetPreviewElement(BaseItemView previewElement)
		{
			previewElement.transform.SetParent(_previewContainer.transform, false);
			previewElement.gameObject.SetActive(true);
			previewElement.transform.localPosition = Vector3.zero;
			PreviewElement                         = previewElement;
		}

		public void DestroyPreviewElement()
		{
			if (PreviewElement != null)
			{
				// This destroys the preview's GameObject, and PreviewElement is not
				// cleared.
				Destroy(PreviewElement.gameObject);
			}
		}
	}
}
