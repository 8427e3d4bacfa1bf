/*
 * Root view of the match HUD: it exposes the head, the footer, the skip button and the notch
 * spacer, and passes text and target element views on to the head panel. Footer settings clicks
 * and skip button clicks are forwarded through its own listeners, which are connected only while
 * the view is enabled.
 */
using System;
using System.Collections.Generic;
using Base.UI;
using DG.Tweening;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.HUD
{
	using UnityEngine;
	using UnityEngine.UI;

	public class GameHUDView : MonoBehaviour
	{
		[SerializeField] private GameObject _iphoneX;
		
		[SerializeField] private GameHeadPanelView _head;
		[SerializeField] private GameFooterPanelView _footer;
		[SerializeField] private ButtonBehaviour _skipButton;
		
		private readonly OneListener _skipClick = new OneListener();
		
		private readonly OneListener _settingsClickedSignal = new OneListener();
		
		public event Action skipClick
		{
			add => _skipClick.Add(value);
			remove => _skipClick.Remove(value);
		}
		
		public ButtonBehaviour SkipButton => _skipButton;
		public GameObject IphoneX => _iphoneX;
		public GameHeadPanelView Head => _head;
		public List<TargetElementView> TargetElementViews => _head.TargetElementViews;
		
		public GameFooterPanelView Footer => _footer;

		public event Action SettingsClickedSignal
		{
			add => _settingsClickedSignal.Add(value);
			remove => _settingsClickedSignal.Remove(value);
		}

		private void OnEnable()
		{
			// The footer's settings signal is relayed into _settingsClickedSignal, so subscribers
			// go through this view and not through the footer.
			Footer.SettingscClickedSignal += _settingsClickedSignal.Invoke;
			_skipButton.AddClickListener(_skipClick);
		}

		private void OnDisable()
		{
			Footer.SettingscClickedSignal -= _settingsClickedSignal.Invoke;
			_skipButton.RemoveClickListener(_skipClick);
		}

		public void SetMovesCount(string text)
		{
			_head.SetMovesCount(text);
		}

		public void SetMovesTitleText(string text)
		{
			_head.MovesText(text);
		}
		
		public Transform GetCharacterContainer()
		{
			return _head.CharacterContainer;
		}

		public void AddTargetElement(TargetElementView item)
		{
			_head.AddTargetElement(item);
		}
	}
}
