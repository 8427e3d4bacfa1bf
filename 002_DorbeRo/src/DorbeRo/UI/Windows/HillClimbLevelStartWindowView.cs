/*
 * Presents the hill-climb level-start window. It exposes the booster item views and character
 * container set in the inspector, relays play-button clicks through one signal, and relays the
 * close click of a separately loaded head view through another. The head arrives later through
 * SetHead, and lives text set before then is dropped.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.HillClimb.Windows;
using DorbeRo.Utils.UI;
using DorbeRo.VO;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
	public class HillClimbLevelStartWindowView : BaseLevelWindowView
	{
		[SerializeField] private ButtonBehaviour playButton;
		[SerializeField] private Transform characterContainer;
		
		[SerializeField] private List<BoosterItemView> boosterItemViews;

		private HillClimbLevelTargetsView _head;
		private readonly OneListener _clickedSignal = new OneListener();
		
		private readonly OneListener _closeClickedSignal = new OneListener();

		public event Action ClickedSignal {
			add => _clickedSignal.Add(value);
			remove => _clickedSignal.Remove(value);
		}
		
		public event Action CloseClickedSignal {
			add => _closeClickedSignal.Add(value);
			remove => _closeClickedSignal.Remove(value);
		}

		public List<BoosterItemView> BoosterItemViews => boosterItemViews;

		public Transform CharacterContainer => characterContainer;

		public void SetHead(HillClimbLevelTargetsView head) {
			_head = head;
			// The close button lives in the head prefab, so close clicks reach subscribers only
			// after SetHead has run.
			_head.CloseClick += _closeClickedSignal.Invoke;
		}

		public void SetLivesText(string text) {
			if (_head) {
				_head.SetLivesText(text);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UIUtils.AddClickListener(playButton, _clickedSignal);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			UIUtils.RemoveClickListener(playButton, _clickedSignal);
		}
	}
}
