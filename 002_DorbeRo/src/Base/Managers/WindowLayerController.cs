/*
 * Drives the windows of one canvas layer. _queue is the chain of opened windows, and only one
 * mediator is on screen at a time. Mediators come from WindowMediatorManager by the type
 * WindowIdMap gives and stay in _poolledMediators until remapped. Each show or hide runs a Start
 * step, an optional animation-end event, then an End step, with IsAnimationPlay true in between. A
 * request that arrives during that span goes into the single _action slot, and ValidateAction
 * replays it afterwards. BAKE fires true when an empty layer opens a window and false when its
 * last window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.UI;
using Managers;
using MVC.Unity;
using MVC.UI;
using UnityEngine;

namespace Base.Managers
{
	public class WindowLayerController : IWindowLayerController
	{
		private readonly UICanvasLayer _currentUiLayer;
		private readonly WindowIdMap _idMap;

		private readonly OneListener<WindowId, WindowData> _open = new OneListener<WindowId, WindowData>();
		private readonly OneListener<WindowId> _show = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _hide = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _hideStart = new OneListener<WindowId>();
		private readonly OneListener<WindowId> _close = new OneListener<WindowId>();
		private readonly OneListener<bool, WindowId> _bake = new OneListener<bool, WindowId>();

		private readonly List<WindowIdData> _queue = new List<WindowIdData>();
		private readonly List<BaseWindowMediator> _poolledMediators = new List<BaseWindowMediator>();

		private WindowActionData _action;

		private BaseWindowMediator _currentWindow;
		private WindowId _currentWindowId;
		private readonly WindowMediatorManager _windowMediatorManager;

		public WindowLayerController(UICanvasLayer uiLayer, WindowMediatorManager windowMediatorManager, WindowIdMap idMap)
		{
			_idMap = idMap;
			_currentUiLayer = uiLayer;
			_windowMediatorManager = windowMediatorManager;
		}

		public event Action<WindowId, WindowData> OPEN
		{
			add { _open.Add(value); }
			remove { _open.Remove(value); }
		}

		public event Action<WindowId> SHOW
		{
			add { _show.Add(value); }
			remove { _show.Remove(value); }
		}

		public event Action<WindowId> HIDE
		{
			add { _hide.Add(value); }
			remove { _hide.Remove(value); }
		}

		public event Action<WindowId> HIDE_START
		{
			add { _hideStart.Add(value); }
			remove { _hideStart.Remove(value); }
		}

		public event Action<WindowId> CLOSE
		{
			add { _close.Add(value); }
			remove { _close.Remove(value); }
		}

		public event Action<bool, WindowId> BAKE
		{
			add { _bake.Add(value); }
			remove { _bake.Remove(value); }
		}
		
		/// <summary>
		/// Each change away from a defined id saves that id as PreviousWindowId; setting A, then
		/// UNDEFINED, then B leaves PreviousWindowId at A.
		/// </summary>
		public WindowId CurrentWindowId
		{
			get { return _currentWindowId; }
			private set
			{
				if (_currentWindowId != WindowId.UNDEFINED)
				{
					PreviousWindowId = _currentWindowId;
				}

				_currentWindowId = value;
			}
		}

		public WindowId PreviousWindowId { get; private set; }

		public BaseWindowMediator CurrentWindow
		{
			get { return _currentWindow; }
		}

		/// <summary>
		/// Counts queue entries, so an id opened twice counts twice.
		/// </summary>
		public int OpenedCount
		{
			get { return _queue.Count; }
		}

		public int LoadedCount
		{
			get { return _poolledMediators.Count; }
		}

		public List<WindowIdData> Queue
		{
			get { return _queue; }
		}

		public bool IsAnimationPlay { get; private set; }

		/// <summary>
		/// Appends to the end of the chain and shows the window at once only when nothing is on
		/// screen; otherwise it stays queued behind the current window. The id is set first so
		/// BAKE(true) carries the new window.
		/// </summary>
		public void Open(WindowId id, WindowData data)
		{
			if (_currentWindow == null)
			{
				CurrentWindowId = id;
			}

			ValidateBakeOnOpen();

			if (IsAnimationPlay)
			{
				AddActionData(new WindowActionData(WindowAction.Open, new WindowIdData(id, data)));
			}
			else
			{
				AddWindowToQueue(id, data);
			}

			if (_currentWindow == null)
			{
				StartShowWindow(id, data, false);
			}
		}

		public void ForceOpen(WindowId id, WindowData data, bool destroyChain)
		{
			// With a window on screen, the current one is hidden and the new id becomes the
			// follow-up. destroyChain leaves only the new entry in the queue. Otherwise the entry
			// goes right after the current window's last entry, so [A,B,D] with B current becomes
			// [A,B,C,D].
			if (_currentWindow != null)
			{
				WindowAction action = destroyChain ? WindowAction.ForceOpenDestroyChain : WindowAction.ForceOpen;
				if (IsAnimationPlay)
				{
					AddActionData(new WindowActionData(action, new WindowIdData(id, data)));
				}
				else
				{
					CurrentWindowId = id;

					ValidateBakeOnOpen();

					if (destroyChain)
					{
						_queue.Clear();
						_queue.Add(new WindowIdData(id, data));
					}
					else
					{
						AddWidowToChain(id, data);
					}

					StartHideWindow(_currentWindow.Id, action, id);
				}
			}
			else
			{
				Open(id, data);
			}
		}

		public void Close(WindowId id)
		{
			// Closing the current window drops it and every entry before it: [A,B,C] with B
			// current becomes [C], and the hide, having no follow-up, then shows C as the queue
			// head. A window that is only queued loses its first entry.
			if (CurrentWindowId == id)
			{
				if (IsAnimationPlay)
				{
					AddActionData(new WindowActionData(WindowAction.Close, new WindowIdData(id, null)));
				}
				else
				{
					CurrentWindowId = WindowId.UNDEFINED;

					RemoveChainWindow(_currentWindow.Id);

					if (_queue.Count > 0)
					{
						StartHideWindow(id, WindowAction.Close);
					}
					else
					{
						StartHideWindow(_currentWindow.Id, WindowAction.Close);
					}
				}
			}
			else if (_queue.Any(x => x.Id == id))
			{
				var windowId = _queue.FirstOrDefault(x => x.Id == id);
				_queue.Remove(windowId);
			}
		}

		public void CloseAll()
		{
			// Clears the whole chain; unless a deferred request is replayed first, the hidden
			// window's CloseAll action then releases every pooled mediator.
			if (IsAnimationPlay)
			{
				AddActionData(new WindowActionData(WindowAction.CloseAll));
			}
			else
			{
				_queue.Clear();
				CurrentWindowId = WindowId.UNDEFINED;

				if (_currentWindow != null)
				{
					StartHideWindow(_currentWindow.Id, WindowAction.CloseAll);
				}
			}
		}

		public void Back()
		{
			WindowIdData windowIdData;
			// Back targets the entry just before the current window's last occurrence. With [A,B]
			// and B current, it initializes A, drops B's entry and hides B with A as the
			// follow-up. If nothing precedes the current window, that window handles the request
			// through CloseByIconClick.
			if (CheckIdForBack(out windowIdData))
			{
				if (IsAnimationPlay)
				{
					AddActionData(new WindowActionData(WindowAction.Back));
				}
				else
				{
					CurrentWindowId = windowIdData.Id;
					var removeId = _currentWindow.Id;

					StartLoadPrefab(windowIdData.Id, windowIdData.data, true);

					RemoveDataFromQueue(removeId);

					StartHideWindow(removeId, WindowAction.Back, windowIdData.Id);
				}
			}
			else if (_currentWindow != null)
			{
				_currentWindow.CloseByIconClick();
			}
		}

		private void StartShowWindow(WindowId id, WindowData data, bool backButtonVisible)
		{
			IsAnimationPlay = true;

			// Assigns the backing field directly, so PreviousWindowId is not updated here.
			_currentWindowId = id;

			_open.Invoke(id, data);

			_currentWindow = StartLoadPrefab(id, data, backButtonVisible);

			// A view that already exists is mediated and attached once, then shown now; otherwise
			// showing waits for READY_TO_MEDIATED.
			if (_currentWindow.View != null)
			{
				if (!_currentWindow.IsMediated)
				{
					_currentWindow.Mediate(_currentWindow.View);
				}

				if (!_currentWindow.ViewWasAdd)
				{
					_currentWindow.SetView();
				}

				ShowMediatedWindow(id);
			}
			else
			{
				_currentWindow.READY_TO_MEDIATED += OnWindowReadyToBeMediated;
			}

			if (!_poolledMediators.Contains(_currentWindow))
			{
				_poolledMediators.Add(_currentWindow);
			}
		}

		private void OnWindowReadyToBeMediated(WindowId id)
		{
			var windowMediator = GetMediator(id);
			
			windowMediator.Mediate(windowMediator.View);

			// A CloseAll requested while the view was loading means the window is never shown.
			// SHOW, HIDE_START and HIDE fire back to back so listeners see a full cycle. The
			// mediator is then released, which fires CLOSE, followed by BAKE(false).
			if (_action != null && _action.Action == WindowAction.CloseAll)
			{
				_action = null;
				_queue.Clear();

				CurrentWindowId = WindowId.UNDEFINED;

				_currentWindow = null;

				_show.Invoke(id);
				_hideStart.Invoke(id);
				_hide.Invoke(id);
				
				_poolledMediators.Remove(windowMediator);
				RemapMediator(windowMediator);
				
				ValidateBakeOnClose(WindowId.UNDEFINED, id);

				return;
			}

			if (!windowMediator.ViewWasAdd)
			{
				windowMediator.SetView();
			}

			windowMediator.READY_TO_MEDIATED -= OnWindowReadyToBeMediated;

			ShowMediatedWindow(id);
		}
		
		private void ShowMediatedWindow(WindowId id)
		{
			var window = GetMediator(id);
			if (window.View.HasShowAnimation)
			{
				window.SHOW_ANIMATION_END += EndShowWindow;
				window.ShowStart();
			}
			else
			{
				window.ShowStart();
				EndShowWindow(id);
			}
		}

		private void EndShowWindow(WindowId id)
		{
			var window = GetMediator(id);

			window.SHOW_ANIMATION_END -= EndShowWindow;
			window.ShowEnd();

			// Cleared before SHOW and before the replay, so a replayed request runs directly
			// instead of being deferred again.
			IsAnimationPlay = false;

			_show.Invoke(id);

			ValidateAction(window);
		}

		private void StartHideWindow(WindowId id, WindowAction action, WindowId idForShowAfterHide = WindowId.UNDEFINED)
		{
			IsAnimationPlay = true;

			var window = GetMediator(id);

			// The follow-up id and action are stored on the mediator because OnWindowHideEnd,
			// possibly called later from an animation event, reads them back.
			window.IdForEnotherWindow = idForShowAfterHide;
			window.Action = action;

			_hideStart.Invoke(id);

			ValidateBakeOnClose(idForShowAfterHide, id);

			// The hide animation plays only with fewer than two queue entries; a ForceOpen onto
			// [A,B] gives [A,B,C], so B disappears instantly.
			if (window.View.HasHideAnimation && _queue.Count < 2)
			{
				window.HIDE_ANIMATION_END += OnWindowHideEnd;
				window.HideStart();
			}
			else
			{
				window.HideStart();
				OnWindowHideEnd(id);
			}
		}

		private void OnWindowHideEnd(WindowId id)
		{
			BaseWindowMediator window = GetMediator(id);

			window.HIDE_ANIMATION_END -= OnWindowHideEnd;
			window.HideEnd();

			_hide.Invoke(id);

			IsAnimationPlay = false;
			_currentWindow = null;
			CurrentWindowId = WindowId.UNDEFINED;

			// A replayed deferred request takes the place of the usual follow-up and unmapping for
			// this hide.
			if (!ValidateAction(window))
			{
				ValidateNextWindowOnHide(window);
				ValidateUnmapWindowOnHide(window);
			}
		}

		private void ValidateNextWindowOnHide(BaseWindowMediator mediator)
		{
			WindowIdData windowId;
			if (mediator.IdForEnotherWindow != WindowId.UNDEFINED && DataFromQueue(mediator.IdForEnotherWindow, out windowId))
			{
				// After Back from [A,B] the queue is [A], so A shows without a back button even
				// though Back initialized it with one.
				var backButtonVisibility = mediator.Action == WindowAction.Back && Queue.Count >= 2 ||
				                           mediator.Action == WindowAction.ForceOpen;
				StartShowWindow(windowId.Id, windowId.data, backButtonVisibility);
			}
			else if (mediator.Action == WindowAction.CloseAll || mediator.Action == WindowAction.Close)
			{
				if (mediator.IdForEnotherWindow == WindowId.UNDEFINED && _queue.Count > 0)
				{
					var data = _queue.First();
					StartShowWindow(data.Id, data.data, false);
				}
			}
		}

		private bool ValidateAction(BaseWindowMediator mediator)
		{
			if (_action != null)
			{
				var action = _action;

				// The slot is emptied before dispatch so the replayed call can defer a new request
				// of its own.
				_action = null;

				switch (action.Action)
				{
					case WindowAction.ForceOpen:
						ForceOpen(action.Data.Id, action.Data.data, false);
						break;

					case WindowAction.Back:
						Back();
						break;

					case WindowAction.Close:
						Close(action.Data.Id);
						ValidateBakeOnClose(WindowId.UNDEFINED, action.Data.Id);
						break;

					case WindowAction.CloseAll:
						CloseAll();
						ValidateBakeOnClose(WindowId.UNDEFINED, CurrentWindowId);
						if (_currentWindow == null)
						{
							ValidateUnmapWindowOnHide(mediator);
						}
						break;

					case WindowAction.ForceOpenDestroyChain:
						ForceOpen(action.Data.Id, action.Data.data, true);
						break;

					case WindowAction.Open:
						Open(action.Data.Id, action.Data.data);
						break;
				}

				return true;
			}

			return false;
		}

		private void ValidateUnmapWindowOnHide(BaseWindowMediator mediator)
		{
			// After Back, the hidden window's mediator is released unless its id still appears
			// more than once in the queue. Close, CloseAll and ForceOpenDestroyChain release every
			// pooled mediator whose id has left the queue, while a plain ForceOpen releases none.
			if (mediator.Action == WindowAction.Back && _poolledMediators.Contains(mediator) &&
			    _queue.Count(x => x.Id == mediator.Id) <= 1)
			{
				_poolledMediators.Remove(mediator);

				RemapMediator(mediator);
			}
			else if (mediator.Action == WindowAction.Close || mediator.Action == WindowAction.CloseAll ||
			         mediator.Action == WindowAction.ForceOpenDestroyChain)
			{
				RemapPooledWindows();
			}
		}

		private BaseWindowMediator StartLoadPrefab(WindowId id, WindowData data, bool backButtonVisible)
		{
			BaseWindowMediator window = GetMediator(id);

			// Initialization runs on every show and on Back, with the back-button flag chosen by
			// the caller.
			window.Initialization(id, data, _currentUiLayer, backButtonVisible);

			return window;
		}

		private void ValidateBakeOnOpen()
		{
			if (_queue.Count == 0 && _currentWindow == null)
			{
				_bake.Invoke(true, CurrentWindowId);
			}
		}

		private void ValidateBakeOnClose(WindowId nextWindow, WindowId id)
		{
			// BAKE(false) needs an empty queue, nothing deferred, no follow-up window and a
			// defined id.
			if (_queue.Count == 0 && _action == null && nextWindow == WindowId.UNDEFINED && id != WindowId.UNDEFINED)
			{
				_bake.Invoke(false, id);
			}
		}

		private void AddWidowToChain(WindowId id, WindowData data)
		{
			// If the current id is not queued, IndexOf(null) gives -1 and the new entry goes to
			// the front.
			var lastWindow = _queue.LastOrDefault(x => x.Id == _currentWindow.Id);
			var index = _queue.IndexOf(lastWindow);
			_queue.Insert(index + 1, new WindowIdData(id, data));
		}

		private void AddWindowToQueue(WindowId id, WindowData data)
		{
			_queue.Add(new WindowIdData(id, data));
		}

		private void RemoveChainWindow(WindowId id)
		{
			var index = GetWindowIndexInQueue(id);

			// An id that is not queued gives -1, so RemoveRange(0, 0) changes nothing.
			_queue.RemoveRange(0, index + 1);
		}

		private void RemoveDataFromQueue(WindowId id)
		{
			var removeId = _queue.LastOrDefault(x => x.Id == id);
			if (removeId != null)
			{
				_queue.Remove(removeId);
			}
		}

		private int GetWindowIndexInQueue(WindowId id)
		{
			var data = _queue.LastOrDefault(x => x.Id == id);

			return data != null ? _queue.IndexOf(data) : -1;
		}

		private bool CheckIdForBack(out WindowIdData id)
		{
			if (_currentWindow != null)
			{
				var index = GetWindowIndexInQueue(_currentWindow.Id);
				// Index -1 (not queued) and index 0 (first in the chain) both mean there is no
				// window to go back to.
				if (index <= 0)
				{
					id = null;

					return false;
				}

				id = _queue[index - 1];

				return true;
			}

			id = null;

			return false;
		}

		private BaseWindowMediator GetMediator(WindowId id)
		{
			Type type = GetMediatorType(id);

			// Relies on WindowIdMap knowing the id; the manager is asked for the mediator by its
			// registered type.
			return (BaseWindowMediator) _windowMediatorManager.Get(type);
		}

		private Type GetMediatorType(WindowId id)
		{
			return _idMap.Get(id);
		}

		private void RemapPooledWindows()
		{
			// Targets are copied into a pooled list first because removing from _poolledMediators
			// while enumerating it would throw.
			List<BaseWindowMediator> toRemove = ListPool<BaseWindowMediator>.Pop();
			toRemove.AddRange(_poolledMediators.Where(mediator => _queue.All(x => x.Id != mediator.Id)));

			foreach (var mediator in toRemove)
			{
				_poolledMediators.Remove(mediator);

				RemapMediator(mediator);
			}

			ListPool<BaseWindowMediator>.Push(toRemove);
		}

		private void RemapMediator(BaseWindowMediator mediator)
		{
			_windowMediatorManager.ReMap(mediator.GetType());
			// CLOSE fires only when a mediator leaves the pool, not on every hide.
			_close.Invoke(mediator.Id);
		}

		private bool DataFromQueue(WindowId id, out WindowIdData result)
		{
			result = _queue.LastOrDefault(x => x.Id == id);
			return result != null;
		}

		private bool DataFromQueueForBack(WindowId id, out WindowIdData result)
		{
			var index = GetWindowIndexInQueue(id);
			if (index <= 0)
			{
				result = null;
				return false;
			}

			result = _queue[index - 1];
			return true;
		}

		private void AddActionData(WindowActionData action)
		{
			// There is only one slot, so a later deferred request replaces an earlier one; an Open
			// followed by a Close during one animation replays just the Close.
			_action = action;
		}
	}
}
