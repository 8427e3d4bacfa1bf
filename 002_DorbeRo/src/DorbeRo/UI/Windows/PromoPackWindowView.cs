/*
 * Unity view for the promo pack window, exposing write-only properties that push texts, colours
 * and visibility flags into serialized scene references, plus a buy-click event. The event's
 * subscribers are stored in a OneListener. OnEnable attaches that listener to the buy button and
 * OnDisable detaches it, so clicks reach subscribers only while the view is enabled.
 */
using System;
using Base.UI;
using Traveling.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;

namespace DorbeRo.UI.Windows
{
	public class PromoPackWindowView : BaseWindowView
	{
		[Header("---")]
		[SerializeField] private ButtonBehaviour _buttonBuy;
		
		[SerializeField] private Transform       _characterContainerTr;
		
		[SerializeField] private TextMeshProUGUI _textButtonPrice;
		[SerializeField] private TextMeshProUGUI _textTimer;
		[SerializeField] private TextMeshProUGUI _textBusters;
		[SerializeField] private TextMeshProUGUI _textAbilitys;
		[SerializeField] private TextMeshProUGUI _textDiscount;
		[SerializeField] private TextMeshProUGUI _textLifeTime;
		[SerializeField] private TextMeshProUGUI _textCoins;
		
		[Header("Roof colors")]
		[SerializeField] private ImageOverride _imgRoof;
		[SerializeField] private ImageOverride _imgTape1;
		[SerializeField] private ImageOverride _imgTape2;
		
		[SerializeField] private GameObject _timerGO;
		[SerializeField] private GameObject _saleTagGO;

		
		private readonly OneListener _buyButtonClickSignal = new OneListener();
		public event Action BuyButtonClickSignal
		{
			add
			{
				_buyButtonClickSignal.Add(value);
			}
			remove
			{
				_buyButtonClickSignal.Remove(value);
			}
		}

		/// <summary>
		/// The same staff count text goes to both the booster and ability labels. Each of these
		/// labels is optional and skipped when unassigned, unlike the other text setters, which
		/// assume their label is set.
		/// </summary>
		public string StaffCount
		{
			set
			{
				if (_textBusters != null)
					_textBusters.text = value;

				if (_textAbilitys != null)
					_textAbilitys.text = value;
			}
		}

		/// <summary>
		/// Tints the roof image and both tape images with one colour so the three always match.
		/// </summary>
		public Color RoofColor
		{
			set
			{
				_imgRoof.color = value;
				_imgTape1.color = value;
				_imgTape2.color = value;
			}
		}

		public bool ShowTimer
		{
			set { _timerGO.SetActive(value); }
		}

		public bool ShowDiscount
		{
			set { _saleTagGO.SetActive(value); }
		}

		public string LifeTime
		{
			set { _textLifeTime.text = value; }
		}
		
		public string Discount
		{
			set { _textDiscount.text = value; }
		}
		
		public string ButtonPrice
		{
			set { _textButtonPrice.text = value; }
		}

		public string Title
		{
			// _title is inherited from the base window view.
			set { _title.text = value; }
		}
		
		public string TimerValue
		{
			set { _textTimer.text = value; }
		}

		public string Coins
		{
			set { _textCoins.text = value; }
		}

		
		public Transform CharacterContainer
		{
			get { return _characterContainerTr; }
		}
		
		protected override string ShowAnimationName
		{
			get { return AnimationConstants.SHOW; }
		}

		protected override string HideAnimationName
		{
			get { return AnimationConstants.HIDE; }
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Binding happens on each enable and is removed on each disable, so re-enabling the
			// window restores the buy click without the mediator subscribing again.
			UIUtils.AddClickListener(_buttonBuy, _buyButtonClickSignal);
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			
			UIUtils.RemoveClickListener(_buttonBuy, _buyButtonClickSignal);
		}
	}
}
