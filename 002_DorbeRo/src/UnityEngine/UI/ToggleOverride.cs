/*
 * Toggle that can be switched off and shown as disabled, and that records its latest selection
 * state whenever a text label is assigned.
 */
namespace UnityEngine.UI
{
	public class ToggleOverride : Toggle
	{
		#region UnityInspector

		[SerializeField]
		private Color _pressedTextColor;

		[SerializeField]
		private TextOverride _text;

		[SerializeField]
		private GameObject _disabledImage;
		#endregion

		private SelectionState _state;
		private Color? _enabledTextColor;

		protected override void DoStateTransition(SelectionState state, bool instant)
		{
			base.DoStateTransition(state, instant);

			if (null == _text || _state == state)
				return;

			_state = state;

		}

		public TextOverride Text
		{
			get { return _text; }
		}

		private Color EnabledTextColor
		{
			get
			{
				// Captured lazily on first read, so it holds whatever colour the label had at that
				// moment.
				if (null == _enabledTextColor)
					_enabledTextColor = _text.color;

				return _enabledTextColor.Value;
			}
		}

		public void TurnOffAndDisable()
		{
			isOn = false;
			interactable = false;

			// Both _disabledImage and _text must be assigned before this is called.
			_disabledImage.SetActive(true);
			_text.color = new Color(0.259f, 0.267f, 0.306f);
		}
	}
}
