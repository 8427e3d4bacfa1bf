/*
 * Ball item view whose destroy effects sort one above its sprite and take a start color from
 * DestroyColorUtil for the ball's color.
 */
using System.Collections.Generic;
using Match2.Data;
using Match2.Utilities;
using UnityEngine;

namespace Match2.Views
{
	public class ColoredBall2View : BaseItemView
	{
		[SerializeField] private List<ParticleSystemRenderer> _effects;

		public override int Order
		{
			get
			{
				return _spriteRenderer.sortingOrder;
			}
			set
			{
				_spriteRenderer.sortingOrder = value;

				foreach (ParticleSystemRenderer particleSystemRenderer in _effects)
				{
					particleSystemRenderer.sortingOrder = value + 1;
				}
			}
		}

		public void SetDestroyEffectColor(ElementColors value)
		{
			foreach (ParticleSystemRenderer particleSystemRenderer in _effects)
			{
				// MainModule is a struct view onto the system, so setting startColor on the local
				// copy still changes the particle system.
				ParticleSystem          particleSystem = particleSystemRenderer.gameObject.GetComponent<ParticleSystem>();
				ParticleSystem.MainModule main         = particleSystem.main;
				main.startColor = DestroyColorUtil.GetDestroyColor(value);
			}
		}
	}
}
