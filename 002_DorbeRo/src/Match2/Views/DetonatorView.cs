/*
 * Detonator item view, based on ItemView, that sets its match-counter text and its detonator and
 * handle sprites straight from the caller's values.
 */
using TMPro;
using UnityEngine;

namespace Match2.Views
{
	public class DetonatorView : ItemView
	{
		[SerializeField] private TextMeshPro    _matchCounter;
		[SerializeField] private SpriteRenderer _detonatorHandleIcon;
		[SerializeField] private SpriteRenderer _detonatorIcon;

		public void SetMatchCounterValue(string value)
		{
			_matchCounter.text = value;
		}

		public void SetDetonatorSprite(Sprite value)
		{
			_detonatorIcon.sprite = value;
		}

		public void SetDetonatorHandleSprite(Sprite value)
		{
			_detonatorHandleIcon.sprite = value;
		}
	}
}
