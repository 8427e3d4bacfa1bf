/*
 * Base mediator for tooltip views. It holds the tooltip id, data and canvas layer, attaches the
 * view to that layer when mediated, and drives show and hide through overridable start and end
 * steps. Initialization must run before Mediate for the view to be added to the layer. Listeners
 * of MEDIATED receive the id and data when InvokeMediated runs.
 */
using System;
using Base.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI {
	public abstract class BaseTooltipMediator : IBaseTooltipMediator {
		
		private readonly OneListener<TooltipId, TooltipData> _onMediated = new OneListener<TooltipId, TooltipData>();
		private MVC.Unity.UICanvasLayer _layer;

		public event    Action<TooltipId, TooltipData> MEDIATED {
			add => _onMediated.Add(value);
			remove => _onMediated.Remove(value);
		}
		public bool IsDisplayed { get; private set; }
		public bool ViewWasAdd { get; private set; }
		public bool IsMediated { get; private set; }
		
		private bool              IsAlreadyClosed { get; set; }
		public BaseTooltipView View { get; protected set; }
		public TooltipId Id { get; private set; }
		public TooltipData Data { get; set; }

		public void Initialization(TooltipId id, TooltipData data, MVC.Unity.UICanvasLayer layer) {
			Id = id;
			_layer = layer;
			Data = data;
		}

		public virtual void Dispose() {
			View = null;
			Data = null;
		}

		public virtual void Mediate(object value) {
			// A value that is not a BaseTooltipView leaves View null, and the guarded view calls
			// then do nothing.
			View = value as BaseTooltipView;
			SetView();
			IsDisplayed = true;
			if (View != null) View.CLOSE_BUTTON_CLICK += Close;
		}

		public virtual void UnMediate() {
			if (View != null) View.CLOSE_BUTTON_CLICK -= Close;
			// Clears only the ViewWasAdd flag; IsDisplayed and View are left as they are.
			ViewWasAdd = false;
		}

		public virtual void Show() {
			if (View != null) {
				IsAlreadyClosed = false;
				ShowStart();
				ShowEnd();
			}
		}

		public virtual void Hide() {
			HideStart();
			HideEnd();
		}

		public virtual void ShowStart() {
			ShowView();
		}

		public virtual void ShowEnd() {
			IsDisplayed = true;
		}

		public virtual void HideStart() {
			HideView();
		}

		public virtual void HideEnd() {
			IsDisplayed = false;
		}

		/// <summary>
		/// Runs when the view's close-button event fires; it hides the view without updating
		/// IsDisplayed.
		/// </summary>
		protected virtual void Close() {
			View.Hide();
		}

		public virtual void HideView() {
			if (View != null) View.Hide();
		}

		public virtual void ShowView() {
			if (View != null) View.Show();
		}
		
		public virtual void SetView() {
			if (View != null && _layer != null) {
				_layer.Add(View);
				ViewWasAdd = true;
			}
		}

		public void InvokeMediated() {
			IsMediated = true;
			_onMediated.Invoke(Id, Data);
		}
	}
}
