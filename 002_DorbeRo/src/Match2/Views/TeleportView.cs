/*
 * Teleport view with enter and exit animators; SetMode shows one and makes it the active animator,
 * and particles follow order shifts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
	public class TeleportView : BaseItemView
	{
		[SerializeField] private Animator _enter;
		[SerializeField] private Animator _exit;

		[SerializeField] private List<ParticleSystemRenderer> _particles;

		public void SetMode(bool isEnter)
		{
			_animator = isEnter ? _enter : _exit;

			_exit.gameObject.SetActive(!isEnter);
			_enter.gameObject.SetActive(isEnter);
		}

		/// <summary>
		/// Shifts every particle by the same delta after the base renderers.
		/// </summary>
		protected override void SetRenderersOrder(int delta)
		{
			base.SetRenderersOrder(delta);

			foreach (ParticleSystemRenderer particle in _particles)
			{
				particle.sortingOrder += delta;
			}
		}
	}
}
