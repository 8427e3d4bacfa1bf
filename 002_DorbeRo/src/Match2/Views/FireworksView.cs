/*
 * Fireworks item view exposing rocket start sprites and suffixing WrongTap, Landing and Idle with
 * Gradation, e.g. Landing with 2 plays Landing2.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
	public class FireworksView : BaseItemView
	{
		[SerializeField] private List<SpriteRenderer> _rocketsStartPositions;

		public int Gradation;

		/// <summary>
		/// The serialized list itself is returned, so callers share it.
		/// </summary>
		public List<SpriteRenderer> RocketsStartPositions
		{
			get
			{
				return _rocketsStartPositions;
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
				if (value == "WrongTap" || value == "Landing" || value == "Idle")
				{
					base.Animation = value + Gradation;

					return;
				}

				base.Animation = value;
			}
		}
	}
}
