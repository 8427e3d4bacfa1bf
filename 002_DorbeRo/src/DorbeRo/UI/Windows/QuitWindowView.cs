/*
 * Level quit window view that re-exposes its header's close click and its body's play and quit
 * clicks as its own events. SetHead and SetBody store the parts and forward their signals into
 * local OneListeners. OnDisable unhooks that forwarding, and OnEnable restores it for whichever
 * parts are set. The remaining methods pass texts and elements through to the head or body.
 */
using System;
using Base.UI;
using UnityEngine;

namespace DorbeRo.UI.Windows
{
	public class QuitWindowView : BaseLevelWindowView
	{
		private readonly OneListener _closeClickedSignal = new OneListener();

		public event Action CloseClickedSignal
		{
			add { _closeClickedSignal.Add(value); }
			remove { _closeClickedSignal.Remove(value); }
		}

		private readonly OneListener _playClickedSignal = new OneListener();

		public event Action PlayClickedSignal
		{
			add { _playClickedSignal.Add(value); }
			remove { _playClickedSignal.Remove(value); }
		}

		private readonly OneListener _quitClickedSignal = new OneListener();

		public event Action QuitClickedSignal
		{
			add { _quitClickedSignal.Add(value); }
			remove { _quitClickedSignal.Remove(value); }
		}

		private LevelQuitBodyView    _body;
		private LevelTargetsView     _head;


		public void SetHead(LevelTargetsView head)
		{
			_head = head;
			_head.CloseClickedSignal += _closeClickedSignal.Invoke;
		}
		
		public void SetBody(LevelQuitBodyView body)
		{
			_body = body;
			_body.PlayClickedSignal += _playClickedSignal.Invoke;
			_body.QuitClickedSignal += _quitClickedSignal.Invoke;

		}

		/// <summary>
		/// SetTitle, SetLivesText, SetCloseButtonActive and AddTargetElement need SetHead to have
		/// run first, as _head is used without a check.
		/// </summary>
		public void SetTitle(string text)
		{
			_head.SetTitle(text);
		}
		
		public void SetLivesText(string text, bool isUnlim)
		{
			_head.SetLivesText(text, isUnlim);
		}

		public void SetCloseButtonActive(bool isActive)
		{
			_head.SetCloseButtonActive(isActive);
		}

		public void AddTargetElement(GameObject element)
		{
			_head.AddToPanel(element);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (_head != null)
			{
				_head.CloseClickedSignal += _closeClickedSignal.Invoke;
			}
			if (_body != null)
			{
				_body.PlayClickedSignal += _playClickedSignal.Invoke;
				_body.QuitClickedSignal += _quitClickedSignal.Invoke;
			}
		}

		public void SetPlayText(string text)
		{
			// Unity's object truth test is false both for null and for a destroyed body, so these
			// text setters are no-ops until SetBody has run.
			if (_body)
			{
				_body.SetPlayText(text);
			}
		}
		
		public Transform GetCharacterContainer()
		{
			return _body.CharacterContainer;
		}
		
		public void SetQuitText(string text)
		{
			if (_body)
			{
				_body.SetQuitText(text);
			}
		}

		public void SetBodyText(string text)
		{
			if (_body)
			{
				_body.SetBodyText(text);
			}
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			if (_head != null)
			{
				_head.CloseClickedSignal -= _closeClickedSignal.Invoke;
			}

			if (_body != null)
			{
				_body.PlayClickedSignal -= _playClickedSignal.Invoke;
				_body.QuitClickedSignal -= _quitClickedSignal.Invoke;
			}
		}
	}
}
