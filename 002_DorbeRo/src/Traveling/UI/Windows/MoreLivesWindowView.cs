using System;
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

namespace Traveling.UI.Windows
{
	/// <summary>
	/// View for the more-lives window: the lives count, the time to the next free life or the
	/// full-lives text, the refill for coins and the play button.
	/// </summary>
	public class MoreLivesWindowView : BaseWindowView
	{
		[SerializeField] private ButtonBehaviour refillButton;
		[SerializeField] private ButtonLabel playButton;
		[SerializeField] private TextOverride livesCount;
		[SerializeField] private TextOverride timerText;
		[SerializeField] private TextOverride freeLifeInText;
		[SerializeField] private TextOverride refillText;
		[SerializeField] private TextOverride fullText;
		[SerializeField] private TextOverride priceText;
		[SerializeField] private Transform characterContainer;

		private readonly OneListener _refillClickedSignal = new OneListener();
		private readonly OneListener _playButtonClick = new OneListener();

		public event Action RefillClickedSignal {
			add => _refillClickedSignal.Add(value);
			remove => _refillClickedSignal.Remove(value);
		}

		public event Action PlayClickedSignal {
			add => _playButtonClick.Add(value);
			remove => _playButtonClick.Remove(value);
		}

		public Transform CharacterContainer => characterContainer;

		public string LivesCount {
			set => livesCount.text = value;
		}

		public bool RefillButtonEnabled {
			set => refillButton.gameObject.SetActive(value);
		}

		public bool PlayButtonEnabled {
			set => playButton.gameObject.SetActive(value);
		}

		public string RefillText {
			set => refillText.text = value;
		}

		public string PlayText {
			set => playButton.Text = value;
		}

		public string PriceText {
			set => priceText.text = value;
		}

		public string FreeLifeInText {
			set => freeLifeInText.text = value;
		}

		public string TimerText {
			set => timerText.text = value;
		}

		public string FullText {
			set => fullText.text = value;
		}

		/// <summary>
		/// The time to the next life and the full-lives text are never shown together.
		/// </summary>
		public void SwitchDescription(bool isLivesFull) {
			freeLifeInText.enabled = !isLivesFull;
			timerText.enabled = !isLivesFull;
			fullText.enabled = isLivesFull;
		}

		protected override void OnEnable() {
			base.OnEnable();
			UIUtils.AddClickListener(refillButton, _refillClickedSignal);
			UIUtils.AddClickListener(playButton, _playButtonClick);
		}

		protected override void OnDisable() {
			base.OnDisable();
			UIUtils.RemoveClickListener(refillButton, _refillClickedSignal);
			UIUtils.RemoveClickListener(playButton, _playButtonClick);
		}
	}
}
