/*
 * Unity view for the social connect button. It exposes a click event and setters for the label
 * text, the coin text, coin visibility and its own active state. All CLICK subscribers go into one
 * OneListener, which is attached to the button in OnEnable and detached in OnDisable. Clicks reach
 * handlers only while the object is enabled.
 */
using System;
using Base.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI
{
	public class FacebookButtonView : MonoBehaviour
	{
		#region private and protected fields ----------------------------------

		[SerializeField]
		private ButtonLabel _button;
		[SerializeField]
		private TextOverride _coins;

		private readonly OneListener _clickListener = new OneListener();

		#endregion -------------------------------------------------------------

		#region accessors -----------------------------------------------------

		public event Action CLICK
		{
			add { _clickListener.Add(value); }
			remove { _clickListener.Remove(value); }
		}

		#endregion -------------------------------------------------------------

		#region events registration -------------------------------------------

		protected void OnEnable()
		{
			UIUtils.AddClickListener(_button, _clickListener);
		}

		protected void OnDisable()
		{
			UIUtils.RemoveClickListener(_button, _clickListener);
		}

		#endregion -------------------------------------------------------------

		#region public methods -------------------------------------------------

		public ButtonLabel Button
		{
			get { return _button; }
		}

		public string Coins
		{
			get { return _coins != null ? _coins.text : string.Empty; }
			set
			{
				if (_coins != null)
				{
					_coins.text = value;
				}
			}
		}

		public bool IsCoinAvailable
		{
			set
			{
				// The coin label's parent is toggled, so the whole coin group shows or hides
				// together. SetActive runs only when the state actually changes.
				if(_coins != null && _coins.transform.parent.gameObject.activeSelf != value)
				{
					_coins.transform.parent.gameObject.SetActive(value);
				}
			}
		}

		public string ButtonText
		{
			get { return _button != null ? _button.Text : string.Empty; }
			set
			{
				if(_button != null)
				{
					_button.Text = value;
				}
			}
		}

		/// <summary>
		/// Deactivating the object also triggers OnDisable, which detaches the click listener until
		/// the object is enabled again.
		/// </summary>
		public bool Enabled
		{
			set
			{
				if(gameObject != null)
				{
					gameObject.SetActive(value);
				}
			}
		}

		#endregion -------------------------------------------------------------
	}
}
