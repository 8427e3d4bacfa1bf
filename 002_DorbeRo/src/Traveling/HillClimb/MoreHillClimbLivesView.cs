/*
 * Provides the more-lives window view. Serialized buttons, text fields and containers are driven
 * by write-only properties that the mediator sets, and refill and play clicks are relayed through
 * two events while the object is enabled. The lives icon is loaded at runtime, and its first
 * TextOverride child becomes the lives count label. The countdown texts and the full-lives text
 * share one spot, and SwitchDescription enables one group and disables the other.
 */
using System;
using Base.UI;
using TMPro;
using MVC.Unity;
using UnityEngine.UI;
using UnityEngine;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;
using DorbeRo.Utils;
using DorbeRo.Utils.UI;

namespace Traveling.HillClimb
{
	
	public class MoreHillClimbLivesView : BaseWindowView
	{
		[SerializeField] private ButtonBehaviour refillButton;
		[SerializeField] private ButtonLabel playButton;
		[SerializeField] private TextOverride timerText;
		[SerializeField] private TextOverride freeLifeInText;
		[SerializeField] private TextOverride refillText;
		[SerializeField] private TextOverride fullText;
		[SerializeField] private TextOverride priceText;
		[SerializeField] private Transform imageIconParent;
		[SerializeField] private Transform characterContainer;
		
		private GameObject _livesIconGO;
		
		private TextOverride _livesCount;
		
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
		
		/// <summary>
		/// Any earlier icon is destroyed before the new one is instantiated, so repeated loads do
		/// not stack icons.
		/// </summary>
		public void SetLivesIcon(PrefabResult result) {
			if (_livesIconGO){
				Destroy(_livesIconGO);
			}
			_livesIconGO = result.Instantiate();
			_livesIconGO.transform.SetParent(imageIconParent, false);
			_livesCount = _livesIconGO.GetComponentInChildren<TextOverride>();
		}

		public Transform CharacterContainer => characterContainer;
		
		/// <summary>
		/// Ignored until SetLivesIcon has supplied the label.
		/// </summary>
		public string LivesCount {
			set {
				if (_livesCount != null) {
					_livesCount.text = value;				
				}
			}
		}
		
		/// <summary>
		/// Buttons are shown or hidden by activating their game objects rather than by toggling
		/// interactivity.
		/// </summary>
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
			set {
				SwitchDescription(false);
				freeLifeInText.text = value;
			}
		}
		
		public string TimerText {
			set {
				SwitchDescription(false);
				timerText.text = value;
			}
		}
		
		public string FullText {
			set {
				SwitchDescription(true);
				fullText.text = value;
			}
		}

		/// <summary>
		/// Toggles the components' enabled flags, not their game objects: true shows only the full
		/// text, false shows the free-life caption and the timer.
		/// </summary>
		private void SwitchDescription(bool isLivesFull) {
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
