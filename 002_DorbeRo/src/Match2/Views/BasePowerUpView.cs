/*
 * Item view base that keeps a list of particle renderers in step with the base sprite order and
 * sorting layer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
	public class BasePowerUpView : BaseItemView
	{
		[SerializeField] private List<ParticleSystemRenderer> _particles;

		/// <summary>
		/// Shifts each assigned particle by the same delta after the base renderers, skipping empty
		/// slots.
		/// </summary>
		protected override void SetRenderersOrder(int delta)
		{
			base.SetRenderersOrder(delta);

			for (var i = 0; i < _particles.Count; i++)
			{
				if (_particles[i])
				{
					_particles[i].sortingOrder += delta;
				}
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
				base.Layer = value;

				foreach (ParticleSystemRenderer particle in _particles)
				{
					particle.sortingLayerName = value;
				}
			}
		}
	}
}
