/*
 * Item view with several animator states, one shown at a time, whose sprites all share one sorting
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
	public class ButterflyView : BaseItemView
	{
		[SerializeField] private List<Animator>       _conditions;
		[SerializeField] private Animator             _butterfly;
		[SerializeField] private List<SpriteRenderer> _animationSprites;

		public override int Order
		{
			get
			{
				return _spriteRenderer.sortingOrder;
			}
			// Gives the main sprite and every animation sprite the same order.
			set
			{
				_spriteRenderer.sortingOrder = value;

				foreach (SpriteRenderer animationRenderer in _animationSprites)
				{
					animationRenderer.sortingOrder = value;
				}
			}
		}

		public Animator Butterflyes
		{
			get
			{
				return _butterfly;
			}
		}

		/// <summary>
		/// Clamps index into the list, e.g. 5 with three conditions becomes 2, hides every
		/// condition, then shows that one and makes it the active animator for later animation
		/// calls.
		/// </summary>
		public override void SetActiveCondition(int index)
		{
			if (index < 0)
			{
				index = 0;
			}

			if (index > _conditions.Count - 1)
			{
				index = _conditions.Count - 1;
			}

			foreach (Animator animator in _conditions)
			{
				animator.gameObject.SetActive(false);
			}

			_conditions[index].gameObject.SetActive(true);
			_animator = _conditions[index];
		}

		protected override void OnValidate()
		{
			if (_animator == null)
			{
				_animator = _conditions[_conditions.Count - 1];
			}
		}
	}
}
