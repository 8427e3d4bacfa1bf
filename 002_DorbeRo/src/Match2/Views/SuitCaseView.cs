/*
 * Suitcase item view that drives its animator directly, suffixing Landing, WrongTap and Idle with
 * a 0-or-1 gradation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Match2.Views
{
	public class SuitCaseView : BaseItemView
	{
		[SerializeField] private List<ParticleSystemRenderer> _destroyEffects;

		private int _gradation;

		public int Gradation
		{
			set
			{
				_gradation = Mathf.Clamp(value, 0, 1);
			}
		}

		public override string Animation
		{
			get
			{
				// Reports the first clip playing on layer 0, not the last requested name.
				AnimatorClipInfo[] clipInfos = _animator.GetCurrentAnimatorClipInfo(0);

				return clipInfos.First().clip.name;
			}
			set
			{
				switch (value)
				{
					case "Landing":
					case "WrongTap":
					case "Idle":
						value += _gradation;

						break;
				}

				// Rebind resets the animator, Play starts the state at time 0 and Update(0)
				// applies it at once; null or an inactive object stops playback.
				if (value != null && gameObject.activeSelf)
				{
					_animator.Rebind();
					_animator.Play(value, -1, 0f);
					_animator.Update(0);
				}
				else
				{
					_animator.StopPlayback();
				}
			}
		}

		public override int Order
		{
			get
			{
				return _spriteRenderer.sortingOrder;
			}
			set
			{
				_spriteRenderer.sortingOrder = value;

				foreach (var effect in _destroyEffects)
				{
					effect.sortingOrder = value + 1;
				}
			}
		}
	}
}
