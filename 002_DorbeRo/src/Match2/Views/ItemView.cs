/*
 * Item view whose extra sprite renderers follow the main renderer's sorting layer and sit one
 * order below it. It also exposes highlight and move-tip particle systems.
 */
using System.Collections.Generic;
using DG.Tweening;
using Match2.Utilities;
using UnityEngine;

namespace Match2.Views
{
	public class ItemView : BaseItemView
	{
		#region Fields
		[SerializeField]
		private ParticleSystem _particleHighlight;
		[SerializeField]
		private List<SpriteRenderer>_additionalSprites;
		[SerializeField] 
		private ParticleSystem particleMoveTip;

		public List<SpriteRenderer> AdditionalSprites => _additionalSprites;

		public ParticleSystem ParticleHighlight => _particleHighlight;

		public ParticleSystem ParticleMoveTip => particleMoveTip;

		#endregion

		public override string Layer  {
			get { 
				return _spriteRenderer.sortingLayerName;
			}
			set { 
				base.Layer = value;
				foreach (var sprite in _additionalSprites) {
					sprite.sortingLayerName = value;
				}
			}
		}
		
		public override int Order { 
			get { 
				return _spriteRenderer.sortingOrder;
			}
			set {
				base.Order = value;
				foreach (var sprite in _additionalSprites) {
					// Extras go one below the new main order: value 3 gives the main renderer 30
					// and the extras 29, so they draw just behind it.
					sprite.sortingOrder = Order - 1;
				}
			}
		}
	}
}
