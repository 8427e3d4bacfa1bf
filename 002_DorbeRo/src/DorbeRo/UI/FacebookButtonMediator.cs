/*
 * Connects a FacebookButtonView to social, inventory, config and localization state. Mediate
 * stores the view, subscribes to its click and to the social manager's change event, then fills
 * the view once. UnMediate removes both subscriptions. Call it before the view or the mediator is
 * dropped, or the social manager keeps calling SetData on a stale view.
 */
using Injection;
using MVC.Mediator;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DorbeRo.UI
{
	public class FacebookButtonMediator : IMediator
	{
		#region private and protected fields ----------------------------------

		[Inject]
		private ITBLocalizationManager _localizationManager;
		[Inject]
		private ILocalDataManager _localDataManager;
		[Inject]
		private ISocialManager _socialManager;
		[Inject]
		private ISoundManager _soundManager;
		[Inject]
		private IInventoryManager _inventoryManager;

		private FacebookButtonView _view;

		#endregion -------------------------------------------------------------

		#region public methods  -----------------------------------------------

		public void Mediate(object view)
		{
			_view = (FacebookButtonView)view;
			_view.CLICK += OnClick;
			_socialManager.OnChange += SetData;
			SetData();
		}

		public void UnMediate()
		{
			_socialManager.OnChange -= SetData;
			_view.CLICK -= OnClick;
		}

		#endregion -------------------------------------------------------------

		#region private methods -----------------------------------------------

		/// <summary>
		/// The button hides itself once connected. The coin badge shows only while the inventory
		/// lacks SocialConnect, which ConnectSocialTask adds after paying the same coinLogInFB
		/// amount.
		/// </summary>
		private void SetData()
		{
			_view.ButtonText = _localizationManager.Localize("Connect", LocalesCategory.Default);
			_view.Enabled = !_socialManager.IsConnected;
			_view.Coins = _localDataManager.Config.coinLogInFB.ToString();
			_view.IsCoinAvailable = !_inventoryManager.Inventory.ContainsKey(GeneralItemId.SocialConnect);
		}

		/// <summary>
		/// The only action here is the tap sound.
		/// </summary>
		private void OnClick()
		{
			_soundManager.Play(AudioNames.TapButtonSound);
		}

		#endregion ------------------------------------------------------------
	}
}
