/*
 * Maps game and UI events to audio clip key strings, where several events share one key and so
 * play the same clip. Because the members are const, the compiler copies each string into every
 * caller, so a changed value reaches other assemblies only after they are rebuilt.
 */
namespace Base.Constants
{

	public static class AudioNames
	{
		public const string Preloader = "music_start";
		public const string Location = "music_main";
		public const string Lobby = "music_lobby";
		public const string EnterGame = "sound_game_start";
		public const string EnterLocation = "sound_open_location";
		public const string UIScroll = "sound_swipe";
		public const string UIDefaultTouchRelease = "sound_button_click";
		public const string UIDisabledTouchRelease = "sound_disable";
		/// <summary>
		/// UIWindowOpens, UIMenuOpens and PokerChatOpens all hold "sound_open", so changing one of
		/// them here splits that event off from the other two.
		/// </summary>
		public const string UIWindowOpens = "sound_open";
		public const string UIConfirmationOpens = "sound_confirm";
		/// <summary>
		/// UICloseButtonClicked, UIMenuCloses and PokerChatCloses all hold the same "sound_close"
		/// key.
		/// </summary>
		public const string UICloseButtonClicked = "sound_close";
		public const string UIMenuOpens = "sound_open";
		public const string UIMenuCloses = "sound_close";
		public const string UIError = "sound_error";
		public const string UITimer = "sound_spinner";
		/// <summary>
		/// ChipsShopOpen and PokerPlayerCollection share the "sound_shop_chips" key.
		/// </summary>
		public const string ChipsShopOpen = "sound_shop_chips";
		public const string CashShopOpen = "sound_shop_dollars";
		public const string PokerPlayerJoins = "sound_new_player";
		public const string PokerPlayerLeaves = "sound_exit";
		public const string PokerChatOpens = "sound_open";
		public const string PokerChatCloses = "sound_close";
		public const string PokerChangeDealer = "sound_change_dealer";
		public const string PokerTurn = "sound_next";
		public const string PokerBankCollection = "sound_buy_chips";
		public const string PokerPlayerCollection = "sound_shop_chips";
		public const string PokerBet = "sound_bet";
		public const string PokerCheck = "sound_check";
		public const string PokerFold = "sound_fold";
		public const string PokerCardDealt = "sound_card";
		public const string PokerCardsOpen = "sound_card_open";
		public const string PokerWin = "sound_win";
		public const string PokerPremiumWin = "sound_win_premium";
	}
}
