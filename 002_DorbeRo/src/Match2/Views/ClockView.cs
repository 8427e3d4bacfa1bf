/*
 * Item view whose WrongTap, Landing and Idle states take a 0 or 1 suffix, e.g. Idle with gradation
 * 3 plays Idle1.
 */
using UnityEngine;

namespace Match2.Views
{
	public class ClockView : BaseItemView
	{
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
				return _animaton;
			}
			set
			{
				if (value == "WrongTap" || value == "Landing" || value == "Idle")
				{
					base.Animation = value + _gradation;

					return;
				}

				base.Animation = value;
			}
		}
	}
}
