/*
 * Wraps a BakeMaterialComponent and a dark background button, and relays clicks on that button as
 * BACKGROUND_CLICK while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
	public class BlurComponent : MonoBehaviour
	{
		[SerializeField]
		private BakeMaterialComponent _bakeMaterialComponent;

		[SerializeField]
		private Button _darkBackgroundButton;

		private readonly OneListener _backgroundClick = new OneListener();

		public event Action BACKGROUND_CLICK
		{
			add { _backgroundClick.Add(value); }
			remove { _backgroundClick.Remove(value); }
		}

		private void OnEnable()
		{
			_darkBackgroundButton.onClick.AddListener(_backgroundClick.Invoke);
		}

		private void OnDisable()
		{
			// RemoveAllListeners drops every listener added through code on this button, not just
			// the relay added in OnEnable.
			_darkBackgroundButton.onClick.RemoveAllListeners();
		}

		public BakeMaterialComponent BakeComponent
		{
			get { return _bakeMaterialComponent; }
		}

		/// <summary>
		/// Show and Hide only toggle the bake component's GameObject and start no fade or blur.
		/// </summary>
		public void Show()
		{
			_bakeMaterialComponent.ShowComponent();
		}

		public void Hide()
		{
			_bakeMaterialComponent.HideComponent();
		}
	}
}
