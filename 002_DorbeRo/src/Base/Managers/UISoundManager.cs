/*
 * Plays UI feedback sounds: one when a window opens, a click or refusal sound when a press ends on
 * a UI element, and a looping spinner after a delay. Initialize hooks the per-frame TICK, the
 * one-second tick and the window OPEN event, and Dispose removes them. For each press, SetInitials
 * runs at the start, UpdateInitials while it is held and Process at release. They share the
 * _initial* fields, which record what was pressed and whether it moved, vanished or became
 * disabled. StartTimer and StopTimer bracket the spinner, which OnTickTimer starts.
 */
using System;
using System.Collections.Generic;
using Base.UI.Components;
using Injection;
using Managers;
using MVC.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DorbeRo.UI.WindowsBase;
using Object = UnityEngine.Object;

namespace Base.Managers
{
	public sealed class UISoundManager : Manager
	{
		//NOTE: sound ids work: window open: 5, click button: 10

		public const int WINDOW_OPENS = 5;
		public const int DEFAULT = 10;

		private const float TIMER_DELAY = 2f;

		[Inject] private IAudioManager _audioManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private ITimer _timer;

		private int _mode;
		private int _touchId;
		private GameObject _initialTarget;
		private GameObject _initialTouchableParent;
		private bool _initialTargetExists;
		private bool _initialTargetEnabled;
		private Vector2 _initialPosition;
		private bool _initialPositionChanged;
		private float _timerStartTime;
		private bool _timerStarted;
		private bool _timerPlaying;

		protected override void Initialize()
		{
			// The handler is picked once from Input.touchSupported, and Dispose evaluates the same
			// condition to remove that same handler.
			_timer.TICK += Input.touchSupported ? OnTickTouch : OnTickMouse;

			_timer.ONE_SECOND_TICK += OnTickTimer;

			_windowsManager.OPEN += OnWindowOpen;
		}

		public override void Dispose()
		{
			_timer.TICK -= Input.touchSupported ? OnTickTouch : OnTickMouse;
			_timer.ONE_SECOND_TICK -= OnTickTimer;
			StopTimer();

			_windowsManager.OPEN -= OnWindowOpen;
		}

		private void OnWindowOpen(WindowId id, WindowData data)
		{
			string sound = null;
			AudioClipChannel channel = AudioClipChannel.Sound;
			// Confirmation windows get a sound chosen by Blocking; any other data type, including
			// null, gets the generic open sound.
			ConfirmationWindowData cdata = data as ConfirmationWindowData;
			if (cdata == null)
			{
				sound = "sound_open";
			}
			else
			{
				sound = cdata.Blocking ? "sound_error" : "sound_confirm";
			}
			
			if (sound != null)
			{
				_audioManager.Play(sound, channel, 1f, channel == AudioClipChannel.Music, WINDOW_OPENS);
			}
		}

		private void OnTickMouse()
		{
			if (!EventSystemWrapper.current.enabled)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				SetInitials(Input.mousePosition);
			}

			// GetMouseButton is also true on the press frame, so UpdateInitials runs right after
			// SetInitials with the same position and records no movement.
			if (Input.GetMouseButton(0))
			{
				UpdateInitials(Input.mousePosition);
			}

			if (Input.GetMouseButtonUp(0))
			{
				Process(Input.mousePosition);
			}
		}

		private void OnTickTouch()
		{
			if (!EventSystemWrapper.current.enabled)
			{
				return;
			}

			// _mode 0 waits for a touch, 1 follows a single finger by _touchId, and 2 ignores
			// input until every finger lifts. Any second finger switches to 2, so multi-touch
			// gestures never reach Process.
			switch (_mode)
			{
				case 0:

					if (Input.touchCount == 1)
					{
						_mode = 1;
						SetInitials(Input.touches[0].position);
						_touchId = Input.touches[0].fingerId;
					}
					else if (Input.touchCount > 1)
					{
						_mode = 2;
					}

					break;

				case 1:

					if (Input.touchCount == 1)
					{
						if (Input.touches[0].fingerId == _touchId)
						{
							if (Input.touches[0].phase == TouchPhase.Ended)
							{
								_mode = 0;
								Process(Input.touches[0].position);
							}
							else
							{
								UpdateInitials(Input.touches[0].position);
							}
						}
						else
						{
							_mode = 2;
						}
					}
					else if (Input.touchCount > 1)
					{
						_mode = 2;
					}

					break;

				case 2:

					if (Input.touchCount == 0)
					{
						_mode = 0;
					}

					break;
			}
		}

		private GameObject FindObject(Vector2 position)
		{
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.pointerId = -1;
			pointerEventData.position = position;

			List<RaycastResult> raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerEventData, raycastResults);

			// RaycastAll sorts hits front to back, so index 0 is the topmost UI element under the
			// point.
			return raycastResults.Count > 0 ? raycastResults[0].gameObject : null;
		}

		private bool IsObjectSlider(GameObject obj)
		{
			return obj.GetComponent<Slider>() != null;
		}

		private bool IsObjectMultiSlider(GameObject obj)
		{
			Slider slider = obj.GetComponent<Slider>();
			// A 0..1 slider behaves like a switch and still clicks; a 0..100 slider counts as
			// multi-valued and stays silent in Process.
			return slider != null && slider.maxValue - slider.minValue > 1;
		}

		private bool IsSoundPrevented(GameObject obj)
		{
			UISoundSettings soundSettings = obj.GetComponent<UISoundSettings>();
			return soundSettings != null && soundSettings.PreventDefaultSoundEffect;
		}

		private bool IsObjectButton(GameObject obj)
		{
			return obj.GetComponent<ButtonBehaviour>() != null || obj.GetComponent<Toggle>() != null;
		}

		private bool IsTouchable(GameObject obj)
		{
			return IsObjectButton(obj) || IsObjectSlider(obj);
		}

		/// <summary>
		/// Climbs to the first button, toggle or slider, then keeps climbing from there looking for
		/// a Slider, so a button nested in a slider resolves to the slider itself.
		/// </summary>
		private GameObject GetTouchableParent(GameObject obj)
		{
			Transform touchable = obj == null ? null : obj.transform;

			while (touchable != null)
			{
				if (IsTouchable(touchable.gameObject))
				{
					Transform slider = touchable;

					while (slider != null)
					{
						if (IsObjectSlider(slider.gameObject))
						{
							return slider.gameObject;
						}

						slider = slider.parent;
					}

					return touchable.gameObject;
				}

				touchable = touchable.parent;
			}

			return null;
		}

		private bool IsInsideScrollRect(GameObject obj)
		{
			Transform parent = obj == null ? null : obj.transform;

			while (parent != null)
			{
				if (parent.gameObject.GetComponent<ScrollRect>() != null)
				{
					return true;
				}

				parent = parent.parent;
			}

			return false;
		}

		private bool IsObjectDisabled(GameObject obj)
		{
			// A missing object counts as disabled, so a press that hit no touchable records
			// _initialTargetEnabled as false.
			if (obj == null)
			{
				return true;
			}

			ShaderSwitcher shader = obj.GetComponent<ShaderSwitcher>();
			ButtonBehaviour button = obj.GetComponent<ButtonBehaviour>();

			return (shader != null && shader.IsDisable) || (button != null && !button.IsEnabled);
		}

		private bool IsObjectVisible(GameObject obj)
		{
			return obj != null && obj.activeInHierarchy;
		}

		private void SetInitials(Vector2 position)
		{
			_initialTarget = FindObject(position);
			_initialTouchableParent = GetTouchableParent(_initialTarget);
			_initialTargetExists = IsObjectVisible(_initialTarget);
			_initialTargetEnabled = !IsObjectDisabled(_initialTouchableParent);
			_initialPosition = position;
			_initialPositionChanged = false;
		}

		/// <summary>
		/// All three flags are sticky for the gesture: once hidden, disabled or moved, they stay
		/// that way until the next SetInitials.
		/// </summary>
		private void UpdateInitials(Vector2 position)
		{
			_initialTargetExists = _initialTargetExists && IsObjectVisible(_initialTarget);
			_initialTargetEnabled = _initialTargetEnabled && !IsObjectDisabled(_initialTouchableParent);
			_initialPositionChanged = _initialPositionChanged || position != _initialPosition;
		}

		private void Process(Vector2 position)
		{
			// The pressed object is gone at release, for example because its window closed during
			// the press; it still clicks if it was visible when pressed.
			if (!IsObjectVisible(_initialTarget))
			{
				if (_initialTargetExists)
				{
					_audioManager.Play("sound_button_click", AudioClipChannel.Sound, 1f, false, DEFAULT);
				}

				return;
			}

			GameObject touchableNow = FindObject(position);
			GameObject touchableParent = GetTouchableParent(touchableNow);

			// Press and release resolved to the same touchable. A disabled one plays the refusal
			// sound unless it stayed enabled through the press. An enabled one clicks unless it is
			// a multi-value slider, opts out through UISoundSettings, or was dragged inside a
			// ScrollRect.
			if (touchableParent != null && touchableParent == _initialTouchableParent)
			{
				string sound = null;

				if (IsObjectDisabled(touchableParent))
				{
					sound = _initialTargetEnabled ? "sound_button_click" : "sound_disable";
				}
				else if (!IsObjectMultiSlider(touchableParent) && !IsSoundPrevented(touchableParent))
				{
					if (!_initialPositionChanged || !IsInsideScrollRect(touchableParent))
					{
						sound = "sound_button_click";
					}
				}

				if (sound != null)
				{
					_audioManager.Play(sound, AudioClipChannel.Sound, 1f, false, DEFAULT);
				}
			}
			else if (touchableNow == _initialTarget && !_initialPositionChanged)
			{
				// Reached when press and release resolve to different touchables or to none; a tap
				// that stays on the same object without moving plays the refusal sound.
				_audioManager.Play("sound_disable", AudioClipChannel.Sound, 1f, false, DEFAULT);
			}
		}

		public void StartTimer()
		{
			if (!_timerStarted)
			{
				_timerPlaying = false;
				_timerStartTime = Time.time;
				_timerStarted = true;
			}
		}

		public void StopTimer()
		{
			if (_timerStarted)
			{
				// Stops the clip only if OnTickTimer actually started it.
				if (_timerPlaying)
				{
					_audioManager.Stop("sound_spinner", AudioClipChannel.Sound);
				}

				_timerStarted = false;
				_timerPlaying = false;
			}
		}

		private void OnTickTimer()
		{
			// Checked once per second, so with the 2 s delay the spinner begins at the first tick
			// at least 2 s after StartTimer and loops until StopTimer.
			if (_timerStarted && !_timerPlaying && Time.time >= _timerStartTime + TIMER_DELAY)
			{
				_timerPlaying = true;
				_audioManager.Play("sound_spinner", AudioClipChannel.Sound, 1f, true);
			}
		}
	}
}
