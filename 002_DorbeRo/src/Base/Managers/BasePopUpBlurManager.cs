using System;
using Base.UI.Components;
using Injection;
using Managers;

namespace Base.Managers
{
	/// <summary>
	/// Puts the blurred, darkened background behind the popups while any is open and tells the HUDs
	/// whether they stay visible: a popup's background type decides both.
	/// </summary>
	public sealed class BasePopUpBlurManager : Manager
	{
		[Inject]
		private IWindowsManager _windowsManager;

		[Inject]
		private BlurComponent _blurComponent;

		private readonly OneListener<bool> _hudVisible = new OneListener<bool>();

		public event Action<bool> HUD_VISIBLE
		{
			add { _hudVisible.Add(value); }
			remove { _hudVisible.Remove(value); }
		}

		protected override void Initialize()
		{
			base.Initialize();
			_windowsManager.PopupController.BAKE += OnBake;
		}

		public override void Dispose()
		{
			base.Dispose();
			_windowsManager.PopupController.BAKE -= OnBake;
		}

		/// <summary>
		/// Bake is true when the first popup of a chain opens and false when the last one closes.
		/// </summary>
		private void OnBake(bool bake, WindowId id)
		{
			WindowBackgroundType type = _windowsManager.GetBackType(id);
			bool withBackground = type == WindowBackgroundType.DEFAULT || type == WindowBackgroundType.ONLY_DARK_BACK;

			if (bake)
			{
				if (withBackground)
				{
					_blurComponent.Show();
					_blurComponent.BakeComponent.ShowDarkBackgroundWithFade(_windowsManager.GetAnimation(id));
					if (type == WindowBackgroundType.DEFAULT)
					{
						_blurComponent.BakeComponent.BakeBlur();
					}
				}

				_hudVisible.Invoke(type == WindowBackgroundType.WITHOUT_BACKGROUND);
			}
			else
			{
				_blurComponent.Hide();
				_hudVisible.Invoke(true);
			}
		}
	}
}
