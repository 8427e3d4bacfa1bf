/*
 * Clay item view built from edge, corner and corner-piece sprites that callers switch on one at a
 * time. Edge setters play that edge's dust effect when its visibility changes, while corner and
 * piece setters only toggle objects. A preview item is parented into a container and given an
 * order two above the clay, and WrongTap animation names are built from Type and Gradation.
 * DisableTile hides every tile sprite at once.
 */
using Match2.Data;
using UnityEngine;

namespace Match2.Views
{
	public class ClayView : BaseItemView
	{
		/// <summary>
		/// Parent for the preview item; its origin is where SetPreviewElement places it.
		/// </summary>
		[SerializeField] private GameObject _previewContainer;

		/// <summary>
		/// Edge tiles; each has a dust effect that plays when it is shown or hidden through its
		/// setter.
		/// </summary>
		[SerializeField] private SpriteRenderer _leftTile;
		[SerializeField] private SpriteRenderer _rightTile;
		[SerializeField] private SpriteRenderer _topTile;
		[SerializeField] private SpriteRenderer _bottomTile;

		/// <summary>
		/// Outer corner tiles, toggled directly with no dust effect.
		/// </summary>
		[SerializeField] private SpriteRenderer _topLeftCornerTile;
		[SerializeField] private SpriteRenderer _topRightCornerTile;
		[SerializeField] private SpriteRenderer _bottomLeftCornerTile;
		[SerializeField] private SpriteRenderer _bottomRightCornerTile;

		/// <summary>
		/// Corner pieces per corner: horizontal, vertical and angle; the bottom corners add a top
		/// angle.
		/// </summary>
		[SerializeField] private SpriteRenderer _tlHorizontal;
		[SerializeField] private SpriteRenderer _tlVertical;
		[SerializeField] private SpriteRenderer _tlAngle;

		[SerializeField] private SpriteRenderer _trHorizontal;
		[SerializeField] private SpriteRenderer _trVertical;
		[SerializeField] private SpriteRenderer _trAngle;

		[SerializeField] private SpriteRenderer _blHorizontal;
		[SerializeField] private SpriteRenderer _blVertical;
		[SerializeField] private SpriteRenderer _blAngle;
		[SerializeField] private SpriteRenderer _blTopAngle;

		[SerializeField] private SpriteRenderer _brHorizontal;
		[SerializeField] private SpriteRenderer _brVertical;
		[SerializeField] private SpriteRenderer _brAngle;
		[SerializeField] private SpriteRenderer _brTopAngle;

		/// <summary>
		/// One dust effect per edge, activated and played by the matching edge setter.
		/// </summary>
		[SerializeField] private ParticleSystem _leftDust;
		[SerializeField] private ParticleSystem _rightDust;
		[SerializeField] private ParticleSystem _topDust;
		[SerializeField] private ParticleSystem _bottomDust;

		/// <summary>
		/// Gradation and Type are combined with WrongTap to form the animator state name; see
		/// Animation.
		/// </summary>
		public int    Gradation;
		public string Type;

		public bool LeftTileVisible
		{
			// Compares against the tile's current active state before changing it, so dust plays
			// only on an actual change, either showing or hiding; setting the same value twice
			// plays nothing.
			set
			{
				if (value && !_leftTile.gameObject.activeSelf)
				{
					_leftDust.gameObject.SetActive(true);
					_leftDust.Play();
				}
				else if (!value && _leftTile.gameObject.activeSelf)
				{
					_leftDust.gameObject.SetActive(true);
					_leftDust.Play();
				}

				_leftTile.gameObject.SetActive(value);
			}
		}

		public bool RightTileVisible
		{
			set
			{
				if (value && !_rightTile.gameObject.activeSelf)
				{
					_rightDust.gameObject.SetActive(true);
					_rightDust.Play();
				}
				else if (!value && _rightTile.gameObject.activeSelf)
				{
					_rightDust.gameObject.SetActive(true);
					_rightDust.Play();
				}

				_rightTile.gameObject.SetActive(value);
			}
		}

		public bool TopTileVisible
		{
			set
			{
				if (value && !_topTile.gameObject.activeSelf)
				{
					_topDust.gameObject.SetActive(true);
					_topDust.Play();
				}
				else if (!value && _topTile.gameObject.activeSelf)
				{
					_topDust.gameObject.SetActive(true);
					_topDust.Play();
				}

				_topTile.gameObject.SetActive(value);
			}
		}

		public bool BottomTileVisible
		{
			set
			{
				if (value && !_bottomTile.gameObject.activeSelf)
				{
					_bottomDust.gameObject.SetActive(true);
					_bottomDust.Play();
				}
				else if (!value && _bottomTile.gameObject.activeSelf)
				{
					_bottomDust.gameObject.SetActive(true);
					_bottomDust.Play();
				}

				_bottomTile.gameObject.SetActive(value);
			}
		}

		public bool TopLeftCornerTileVisible
		{
			set
			{
				_topLeftCornerTile.gameObject.SetActive(value);
			}
		}

		public bool TopRightCornerTileVisible
		{
			set
			{
				_topRightCornerTile.gameObject.SetActive(value);
			}
		}

		public bool BottomLeftCornerTileVisible
		{
			set
			{
				_bottomLeftCornerTile.gameObject.SetActive(value);
			}
		}

		public bool BottomRightCornerTileVisible
		{
			set
			{
				_bottomRightCornerTile.gameObject.SetActive(value);
			}
		}

		public bool TopLeftHorizontal
		{
			set
			{
				_tlHorizontal.gameObject.SetActive(value);
			}
		}

		public bool TopLeftVertical
		{
			set
			{
				_tlVertical.gameObject.SetActive(value);
			}
		}

		public bool TopLeftAngle
		{
			set
			{
				_tlAngle.gameObject.SetActive(value);
			}
		}

		public bool TopRightHorizontal
		{
			set
			{
				_trHorizontal.gameObject.SetActive(value);
			}
		}

		public bool TopRightVertical
		{
			set
			{
				_trVertical.gameObject.SetActive(value);
			}
		}

		public bool TopRightAngle
		{
			set
			{
				_trAngle.gameObject.SetActive(value);
			}
		}

		public bool BottomLeftHorizontal
		{
			set
			{
				_blHorizontal.gameObject.SetActive(value);
			}
		}

		public bool BottomLeftVertical
		{
			set
			{
				_blVertical.gameObject.SetActive(value);
			}
		}

		public bool BottomLeftAngle
		{
			set
			{
				_blAngle.gameObject.SetActive(value);
			}
		}

		public bool BottomLeftTopAngle
		{
			set
			{
				_blTopAngle.gameObject.SetActive(value);
			}
		}

		public bool BottomRightHorizontal
		{
			set
			{
				_brHorizontal.gameObject.SetActive(value);
			}
		}

		public bool BottomRightVertical
		{
			set
			{
				_brVertical.gameObject.SetActive(value);
			}
		}

		public bool BottomRightAngle
		{
			set
			{
				_brAngle.gameObject.SetActive(value);
			}
		}

		public bool BottomRightTopAngle
		{
			set
			{
				_brTopAngle.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Sets the base order first, then gives any preview that order plus two, e.g. 10 gives 12.
		/// </summary>
		public override int Order
		{
			get
			{
				return _spriteRenderer.sortingOrder;
			}
			set
			{
				base.Order = value;

				if (PreviewElement)
				{
					PreviewElement.SetMultiplyOrder(base.Order + 2);
				}
			}
		}

		/// <summary>
		/// Public setter, so callers can assign or clear the preview without going through
		/// SetPreviewElement and its reparenting.
		/// </summary>
		public BaseItemView PreviewElement
		{
			get;
			set;
		}

		public override string Animation
		{
			get
			{
				return base.Animation;
			}
			set
			{
				// WrongTap becomes Type + WrongTap + Gradation, e.g. Type "A" and Gradation 2 give
				// "AWrongTap2".
				if (value == "WrongTap")
				{
					base.Animation = Type + value + Gradation;

					return;
				}

				// Idle and Landing are dropped without reaching the base setter.
				if (value == "Idle" || value == "Landing")
				{
					return;
				}

				base.Animation = value;
			}
		}

		/// <summary>
		/// Puts the element on the Default layer, parents it into the container at its origin and
		/// records it before adjusting line bombs.
		/// </summary>
		public void SetPreviewElement(BaseItemView elementView, ElementTypes type)
		{
			// Set before reparenting, so the preview ends up on Default whatever layer it had.
			elementView.Layer = "Default";
			elementView.transform.SetParent(_previewContainer.transform, false);
			elementView.gameObject.SetActive(true);
			elementView.transform.localPosition = Vector3.zero;
			PreviewElement                      = elementView;

			// LineHor and LineVert elements must be LineBombView or the casts throw
			// InvalidCastException; the horizontal case gets an extra 90-degree turn about z on
			// both transforms that the vertical case does not.
			if (type == ElementTypes.LineHor)
			{
				((LineBombView)elementView).BaseTransform.rotation    = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
				((LineBombView)elementView).DestroyTransform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

				((LineBombView)elementView).BaseTransform.Rotate(0, 0, 90.0f);
				((LineBombView)elementView).DestroyTransform.Rotate(0, 0, 90.0f);
			}

			if (type == ElementTypes.LineVert)
			{
				((LineBombView)elementView).BaseTransform.rotation    = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
				((LineBombView)elementView).DestroyTransform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
			}
		}

		public void DestroyPreviewElement()
		{
			if (PreviewElement != null)
			{
				// The whole preview object is destroyed and the reference stays.
				Destroy(PreviewElement.gameObject);
			}
		}

		/// <summary>
		/// Hides all 22 tile sprites directly rather than through the setters, so no dust plays;
		/// preview and dust objects are left as they are.
		/// </summary>
		public void DisableTile()
		{
			_topTile.gameObject.SetActive(false);
			_bottomTile.gameObject.SetActive(false);
			_leftTile.gameObject.SetActive(false);
			_rightTile.gameObject.SetActive(false);

			_topLeftCornerTile.gameObject.SetActive(false);
			_topRightCornerTile.gameObject.SetActive(false);
			_bottomLeftCornerTile.gameObject.SetActive(false);
			_bottomRightCornerTile.gameObject.SetActive(false);

			_tlHorizontal.gameObject.SetActive(false);
			_tlVertical.gameObject.SetActive(false);
			_tlAngle.gameObject.SetActive(false);

			_trHorizontal.gameObject.SetActive(false);
			_trVertical.gameObject.SetActive(false);
			_trAngle.gameObject.SetActive(false);

			_blHorizontal.gameObject.SetActive(false);
			_blVertical.gameObject.SetActive(false);
			_blAngle.gameObject.SetActive(false);
			_blTopAngle.gameObject.SetActive(false);

			_brHorizontal.gameObject.SetActive(false);
			_brVertical.gameObject.SetActive(false);
			_brAngle.gameObject.SetActive(false);
			_brTopAngle.gameObject.SetActive(false);
		}
	}
}
