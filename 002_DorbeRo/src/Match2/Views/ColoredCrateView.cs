/*
 * Crate item view with exposed animation sprites, particles tinted by element color, and a
 * WrongTap state suffixed by Gradation.
 */
using System.Collections.Generic;
using Match2.Data;
using Match2.Utilities;
using UnityEngine;

namespace Match2.Views
{
	public class ColoredCrateView : BaseItemView
	{
		[SerializeField] private List<SpriteRenderer> _animationSprites;

		[SerializeField] private List<ParticleSystem> _particles;

		public int Gradation;

		/// <summary>
		/// Returns the serialized list itself, not a copy.
		/// </summary>
		public List<SpriteRenderer> AnimationSprites
		{
			get
			{
				return _animationSprites;
			}
		}

		public override string Animation
		{
			get
			{
				return base.Animation;
			}
			set
			{
				// Idle is dropped; WrongTap becomes e.g. WrongTap1 when Gradation is 1; anything
				// else goes to the base unchanged.
				if (value == "Idle")
				{
					return;
				}

				if (value == "WrongTap")
				{
					base.Animation = value + Gradation;

					return;
				}

				base.Animation = value;
			}
		}

		public void SetParticleColor(ElementColors color)
		{
			foreach (ParticleSystem particle in _particles)
			{
				ParticleSystem.MainModule mainModule = particle.main;
				mainModule.startColor = DestroyColorUtil.GetDestroyColor(color);
			}
		}
	}
}
