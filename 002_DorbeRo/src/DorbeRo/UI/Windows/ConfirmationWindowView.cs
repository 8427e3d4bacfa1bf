/*
 * View for the confirmation dialog. It exposes the message text, the confirm button and its label,
 * the panel that receives loaded items, and the current item. Confirm clicks are routed through a
 * OneListener that is attached to the button only while the view is enabled.
 */
namespace DorbeRo.UI.Windows
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using global::Traveling.UI.Windows.Confirmation;
	using TMPro;
	
    public class ConfirmationWindowView : BaseWindowView
	{
		[SerializeField] private TextOverride _confirmationText;
		[SerializeField] private ButtonLabel _confirmButton;
		[SerializeField] private Transform _panel;

		[SerializeField] private ConfirmationItemView _confirmationItem;
		
		private readonly OneListener _confirmClick = new OneListener();
		
		/// <summary>
		/// Handlers are stored in _confirmClick rather than on the button. They fire only between
		/// OnEnable and OnDisable, when the listener is attached to ConfirmButton.
		/// </summary>
		public event Action CONFIRM_CLICK
		{
			add => _confirmClick.Add(value);
			remove => _confirmClick.Remove(value);
		}

		/// <summary>
		/// The mediator parents dynamically created items under this transform.
		/// </summary>
		public Transform Panel
		{
			get => _panel;
			set => _panel = value;
		}

		public ConfirmationItemView ConfirmationItem
		{
			get => _confirmationItem;
			set => _confirmationItem = value;
		}

		public ButtonLabel ConfirmButton => _confirmButton;

		public void SetConfirmText(string value)
		{
			_confirmationText.text = value;
		}
		
		public void SetConfirmButtontext(string value)
		{
			ConfirmButton.Text = value;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Base.UI.UIUtils.AddClickListener(ConfirmButton, _confirmClick);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			Base.UI.UIUtils.RemoveClickListener(ConfirmButton, _confirmClick);
		}
	}
}
