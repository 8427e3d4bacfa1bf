/*
 * Drives the HUD coin counter: it sets the amount text, shows or hides the spin and bonus markers,
 * and plays a short punch-scale pulse when a coin lands. It also gives other code the coin icon's
 * world position and scale, and forwards the button's clicks through ClickedSignal.
 */
using System;
using Base.UI;
using DG.Tweening;
using TMPro;
using Traveling.Utils;

namespace DorbeRo.UI.HUD
{
	using UnityEngine;
	using UnityEngine.UI;
	
	public class CoinsPanelView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _coinsText;
		[SerializeField] private ButtonBehaviour _button;
		[SerializeField] private RectTransform _coinRT;
		[SerializeField] private GameObject freeSpinContainer;
		[SerializeField] private GameObject paidSpinContainer;
		[SerializeField] private GameObject bonusTextContainer;
		[SerializeField] private Vector3 _coinPunchDirections = new Vector3(0.2f, 0.2f, 0.2f);
		[SerializeField] private float _coinPunchDuration = 0.1f;
		
		/// <summary>
		/// The button holds this listener only while the panel is enabled, so subscribers get no
		/// clicks while it is disabled.
		/// </summary>
		private readonly OneListener _clickedSignal = new OneListener();
		
		public event Action ClickedSignal
		{
			add => _clickedSignal.Add(value);
			remove => _clickedSignal.Remove(value);
		}

		public Vector3 CoinPosition => _coinRT.position;
		/// <summary>
		/// Finds the parent Canvas on every read, so the value follows the canvas's current scale.
		/// </summary>
		public Vector3 CoinScale =>
			ScreenAnimationUtils.ConvertCanvasToWorldScale(_coinRT.sizeDelta, GetComponentInParent<Canvas>().transform.localScale);

		public void AchieveCoin()
		{
			// Passing true completes any running pulse, so the icon is back at rest scale before
			// it is read as the scale to restore.
			_coinRT.transform.DOKill(true);
			var defaultScale = _coinRT.transform.localScale;
			// Punch with vibrato 10 and elasticity 1, then the rest scale is set again in case the
			// tween leaves it slightly off.
			_coinRT.transform.DOPunchScale(_coinPunchDirections, _coinPunchDuration, 10, 1f)
				.OnComplete(() => _coinRT.transform.localScale = defaultScale);
		}
		
		public bool FreeSpinIconAvailable
		{
			set => freeSpinContainer.SetActive(value);
		}
		
		public bool PaidSpinIconAvailable
		{
			set => paidSpinContainer.SetActive(value);
		}
		
		public bool BonusTextAvailable

		{
			set => bonusTextContainer.SetActive(value);
		}
		
		public void SetCoinsText(string text)
		{
			_coinsText.text = text;
		}

		private void OnEnable()
		{
			_button.AddClickListener(_clickedSignal);
		}

		private void OnDisable()
		{
			_button.RemoveClickListener(_clickedSignal);
		}
	}
}
