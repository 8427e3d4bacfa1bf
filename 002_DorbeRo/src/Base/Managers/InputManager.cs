/*
 * Turns per-tick polling of Unity mouse input into four events: button down, button down with a UI
 * raycast, held press, and release. Each event hooks its polling handler to the injected timer's
 * TICK only while it has at least one listener. Every handler ignores input while more than one
 * touch is active or after IsActive is set to false. IsTouchedByView reads the raycast hits stored
 * by the last ON_INPUT_TOUCH_BY_VIEW poll.
 */
using System;
using System.Collections.Generic;
using Managers;
using Injection;
using MVC.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Base.Managers
{
	public class InputManager : Manager
	{
		/// <summary>
		/// This list stays null until the first touch handled for ON_INPUT_TOUCH_BY_VIEW, so
		/// IsTouchedByView must not run before that.
		/// </summary>
		private List<RaycastResult> _raycastResults;

		private readonly OneListener _onInputTouchByView = new OneListener();
		private readonly OneListener _onInputTouch = new OneListener();
		private readonly OneListener _onInputPress = new OneListener();
		private readonly OneListener _onInputUp = new OneListener();

		[Inject]
		private ITimer _timer;
		[Inject]
		private IUILayers _uiLayers;

		private bool _isActive = true;

		public InputManager()
		{}

		public event Action  ON_INPUT_TOUCH_BY_VIEW
		{
			add
			{
				_onInputTouchByView.Add(value);
				// The first listener hooks the tick handler and removing the last one unhooks it,
				// so no polling runs without subscribers.
				if (_onInputTouchByView.Count == 1)
				{
					_timer.TICK += OnInputTouchByView;
				}
			}
			remove
			{
				_onInputTouchByView.Remove(value);
				if (_onInputTouchByView.Count == 0)
				{
					_timer.TICK -= OnInputTouchByView;
				}
			}
		}

		public event Action  ON_INPUT_TOUCH
		{
			add
			{
				_onInputTouch.Add(value);
				if (_onInputTouch.Count == 1)
				{
					_timer.TICK += OnInputTouch;
				}
			}
			remove
			{
				_onInputTouch.Remove(value);
				if (_onInputTouch.Count == 0)
				{
					_timer.TICK -= OnInputTouch;
				}
			}
		}

		public event Action  ON_INPUT_PRESS
		{
			add
			{
				_onInputPress.Add(value);
				if (_onInputPress.Count == 1)
				{
					_timer.TICK += OnInputPress;
				}
			}
			remove
			{
				_onInputPress.Remove(value);
				if (_onInputPress.Count == 0)
				{
					_timer.TICK -= OnInputPress;
				}
			}
		}

		public event Action  ON_INPUT_UP
		{
			add
			{
				_onInputUp.Add(value);
				if (_onInputUp.Count == 1)
				{
					_timer.TICK += OnInputUp;
				}
			}
			remove
			{
				_onInputUp.Remove(value);
				if (_onInputUp.Count == 0)
				{
					_timer.TICK -= OnInputUp;
				}
			}
		}

		private void OnInputTouchByView()
		{
			if (!Input.GetMouseButtonDown(0) || Input.touchCount > 1 || !_isActive)
			{
				return;
			}
			var pointer = new PointerEventData(EventSystem.current);
			pointer.position = Input.mousePosition;
			// A fresh list replaces the previous hits before listeners run, so they can query
			// IsTouchedByView with this touch's results.
			_raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointer, _raycastResults);
			_onInputTouchByView.SafeInvoke();
		}

		private void OnInputTouch()
		{
			if (!Input.GetMouseButtonDown(0) || Input.touchCount > 1 || !_isActive)
			{
				return;
			}
			_onInputTouch.SafeInvoke();
		}

		private void OnInputPress()
		{
			// GetMouseButton is true on every frame the button is held, while the down and up
			// checks are true on a single frame.
			if (!Input.GetMouseButton(0) || Input.touchCount > 1 || !_isActive)
			{
				return;
			}
			_onInputPress.SafeInvoke();
		}

		private void OnInputUp()
		{
			if (!Input.GetMouseButtonUp (0) || Input.touchCount > 1 || !_isActive)
			{
				return;
			}
			_onInputUp.SafeInvoke();
		}

		public bool IsActive
		{
			set
			{
				_isActive = value;
			}
		}

		public bool IsTouchedByView<T>()
		{
			foreach (var result in _raycastResults)
			{
				if (result.gameObject.GetComponent<T> () != null)
				{
					return true;
				}
				if (result.gameObject.GetComponentInParent<T> () != null)
				{
					return true;
				}
			}
			return false;
		}

		public void Block()
		{
			// With blocksRaycasts off, the root CanvasGroup's UI receives no raycasts until
			// Unblock.
			_uiLayers.GetLayer (UILayer.ROOT).Get<CanvasGroup> ().blocksRaycasts = false;
		}

		public void Unblock()
		{
			_uiLayers.GetLayer (UILayer.ROOT).Get<CanvasGroup> ().blocksRaycasts = true;
		}
	}
}
