/*
 * Line bomb view that, beyond the power-up particle handling, exposes its moving parts and keeps a
 * rotating texture's sorting group and mask in line with its own layer and order. Order and
 * SetMultiplyOrder both end in ValidateRockerLayers, which prefers a value derived from the
 * entity's item position x over the order passed in.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Match2.Views
{
	public class LineBombView : BasePowerUpView
	{
		[SerializeField] private Transform _partOne;
		[SerializeField] private Transform _partTwo;

		[SerializeField] private Transform _baseTransform;
		[SerializeField] private Transform _destroyTransform;

		[SerializeField] private Transform _tailTransform;

		[Header("Rotate Texture")]
		[SerializeField] private SpriteRenderer    _rotateTexture;
		[SerializeField] private SortingGroup      _rotateTextureGroup;
		[SerializeField] private SpriteMask        _rotateTextureGroupMask;

		public Transform BaseTransform
		{
			get
			{
				return _baseTransform;
			}
		}

		public Transform DestroyTransform
		{
			get
			{
				return _destroyTransform;
			}
		}

		public Transform PartOne
		{
			get
			{
				return _partOne;
			}
		}

		public Transform PartTwo
		{
			get
			{
				return _partTwo;
			}
		}

		public Transform Tail
		{
			get
			{
				return _tailTransform;
			}
		}

		/// <summary>
		/// Toggles each direct child of the base transform; the base transform itself stays active.
		/// </summary>
		public override void SetActiveView(bool value)
		{
			foreach (Transform transform in _baseTransform)
			{
				transform.gameObject.SetActive(value);
			}
		}

		public override string Layer
		{
			get
			{
				return base.Layer;
			}
			set
			{
				// Group and mask copy the rotate texture's layer after the base setter runs, so
				// they follow whatever layer it ends up on.
				base.Layer = value;
				
				_rotateTextureGroup.sortingLayerName = _rotateTexture.sortingLayerName;
				_rotateTextureGroupMask.frontSortingLayerID = _rotateTexture.sortingLayerID;
				_rotateTextureGroupMask.backSortingLayerID = _rotateTexture.sortingLayerID;
			}
		}

		public override int Order
		{
			get
			{
				return base.Order;
			}
			set
			{
                base.Order = value;

                ValidateRockerLayers(base.Order);
            }
		}

        public override void SetMultiplyOrder(int value)
        {
            base.SetMultiplyOrder(value);
            
            ValidateRockerLayers(value);
        }

        private void ValidateRockerLayers(int value)
        {
	        if (Entity != null && Entity.hasItemPosition)
	        {
		        // Order comes from the texture's order minus twice x, e.g. order 10 at x 3 gives
		        // 4, and the mask covers front 4 down to back 3.
		        int newValue = _rotateTexture.sortingOrder - Entity.itemPosition.Value.x * 2;
		        
				_rotateTextureGroup.sortingOrder = newValue;
				_rotateTextureGroupMask.frontSortingOrder = newValue;
				_rotateTextureGroupMask.backSortingOrder = newValue - 1;
			}
			else
			{
				_rotateTextureGroup.sortingOrder = value;
				_rotateTextureGroupMask.frontSortingOrder = value;
				_rotateTextureGroupMask.backSortingOrder = value - 1;
			}
        }
    }
}
