/*
 * Plain MonoBehaviour for a lamp: sets its icon sprite, orders the icon one above its shadow, and
 * gives every destroy effect one shared order and start color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
	public class LampItemView : MonoBehaviour
	{
		[SerializeField] private SpriteRenderer _icon;
		[SerializeField] private SpriteRenderer _iconShadow;
		[SerializeField] private Animator       _animator;

		[SerializeField] private List<ParticleSystemRenderer> _effects;

		/// <summary>
		/// Stored only; nothing in this class reads it.
		/// </summary>
		public int OrderDelta
		{
			get;
			set;
		}

		public Animator Animator
		{
			get
			{
				return _animator;
			}
		}

		public Sprite Icon
		{
			set
			{
				_icon.sprite = value;
			}
		}

		public int IconOrder
		{
			// Shadow takes the value and the icon value + 1, e.g. 7 puts the shadow at 7 and the
			// icon at 8.
			set
			{
				_icon.sortingOrder       = value + 1;
				_iconShadow.sortingOrder = value;
			}
		}

		public int DestroyEffectOrder
		{
			set
			{
				foreach (ParticleSystemRenderer particleSystemRenderer in _effects)
				{
					particleSystemRenderer.sortingOrder = value;
				}
			}
		}

		public Color DestroyEffectColor
		{
			set
			{
				foreach (ParticleSystemRenderer particleSystemRenderer in _effects)
				{
					ParticleSystem          particleSystem = particleSystemRenderer.gameObject.GetComponent<ParticleSystem>();
					ParticleSystem.MainModule main         = particleSystem.main;
					main.startColor = value;
				}
			}
		}
	}
}
