/*
 * Registers every game window in one place. Each Map call first writes the window id, window type,
 * size and background into WindowIdMap, then binds the mediator through WindowMediatorManager to a
 * WindowPrefabProvider for its prefab path. Config relies on both injected fields being set.
 * Mediators and views come from several namespaces, and pairs that cross namespaces are bound the
 * same way as the rest.
 */
using Base.Managers;
using Context;
using Injection;
using MVC.Configurations;

namespace MVC.UI
{
	/// <summary>
	/// Installed by WindowsContextExtensions. Config binds each window id to its mediator, the
	/// mediator to its view's prefab, and gives the window its layer, size and background.
	/// </summary>
	public class WindowMediatorConfiguration : IConfigurable
	{
		/// <summary>
		/// Size codes passed through to WindowIdMap.Map; this class only forwards them. Of the 42
		/// windows mapped in Config, 37 use BigPopup.
		/// </summary>
		private const int BigPopup = 1;
		/// <summary>
		/// Used by five windows: level settings, both info points, new postcard and confirmation.
		/// </summary>
		private const int MiniPopup = 2;

		/// <summary>
		/// Set by the injector; Map calls it for each window, and it also builds the default
		/// WindowPrefabProvider from the path.
		/// </summary>
		[Inject]
		private WindowMediatorManager _mediatorManager;

		/// <summary>
		/// Set by the injector; receives the id, window type, size and background for each
		/// mediator.
		/// </summary>
		[Inject]
		private WindowIdMap _idMap;

		/// <summary>
		/// Every window gets the default background type, since no call passes backType. Every
		/// window is a popup except the map cheats window. A mediator type may appear only once:
		/// WindowMediatorManager adds it to a dictionary and throws ArgumentException on a repeat,
		/// after WindowIdMap has already received the id.
		/// </summary>
		public void Config(IContext context)
		{
			// Each line pairs a WindowId with a mediator, a view, the prefab path the provider
			// loads and a size. The mediator type also becomes the key for PathByType and ReMap in
			// WindowMediatorManager.
			Map<Traveling.UI.Windows.LevelSettings.LevelSettingsWindowMediator, Traveling.UI.Windows.LevelSettings.LevelSettingsWindowView>(WindowId.LEVEL_SETTINGS, "WINDOW - LEVELSETTINGS", MiniPopup);
			Map<Traveling.UI.Windows.ChangeEpisodeWindowMediator, Traveling.UI.Windows.ChangeEpisodeWindowView>(WindowId.CHANGE_EPISODE, "WINDOW - CHANGEEPISODE", BigPopup);
			Map<DorbeRo.UI.Windows.EpisodeCompletedMediator, DorbeRo.UI.Windows.EpisodeCompletedView>(WindowId.EPISODE_COMPLETED, "WINDOW - EPISODECOMPLETED", BigPopup);
			Map<Traveling.UI.Windows.InfoPointWindowLeftSideMediator, Traveling.UI.Windows.InfoPointWindowLeftSideView>(WindowId.INFO_POINT_LEFT, "WINDOW - INFOPOINTLEFT", MiniPopup);
			Map<Traveling.UI.Windows.NewPostcardWindowMediator, Traveling.UI.Windows.NewPostcardWindowView>(WindowId.NEW_POSTCARD, "WINDOW - NEWPOSTCARD", MiniPopup);
			Map<DorbeRo.UI.Windows.TopScoresRulesWindowMediator, DorbeRo.UI.Windows.TopScoresRulesWindowView>(WindowId.TOPSCORES_RULES, "WINDOW - TOPSCORESRULES", BigPopup);
			Map<Traveling.UI.Windows.InfoPointWindowRightSideMediator, Traveling.UI.Windows.InfoPointWindowRightSideView>(WindowId.INFO_POINT_RIGHT, "WINDOW - INFOPOINTRIGHT", MiniPopup);
			Map<DorbeRo.UI.Windows.SettingsWindowMediator, DorbeRo.UI.Windows.SettingsWindowView>(WindowId.SETTINGS, "WINDOW - SETTINGS", BigPopup);
			Map<DorbeRo.UI.Windows.LanguagesWindowMediator, DorbeRo.UI.Windows.LanguagesWindowView>(WindowId.LANGUAGES, "WINDOW - LANGUAGES", BigPopup);
			Map<DorbeRo.UI.Windows.ConfirmationWindowMediator, DorbeRo.UI.Windows.ConfirmationWindowView>(WindowId.CONFIRMATION, "WINDOW - CONFIRMATION", MiniPopup);
			Map<DorbeRo.UI.Windows.QuitWindowMediator, DorbeRo.UI.Windows.QuitWindowView>(WindowId.QUIT, "WINDOW - QUIT", BigPopup);
			Map<Traveling.UI.Windows.MoreLivesWindowMediator, Traveling.UI.Windows.MoreLivesWindowView>(WindowId.MORE_LIVES, "WINDOW - MORELIVES", BigPopup);
			Map<Traveling.UI.Windows.PostcardStorageWindowMediator, Traveling.UI.Windows.PostcardStorageWindowView>(WindowId.POSTCARD_STORAGE, "WINDOW - POSTCARDSTORAGE", BigPopup);
			Map<Traveling.UI.Windows.PostcardDetailsWindowMediator, Traveling.UI.Windows.PostcardDetailsWindowView>(WindowId.POSTCARD_DETAILS, "WINDOW - POSTCARDDETAILS", BigPopup);
			Map<DorbeRo.UI.Windows.LevelGoalWindowMediator, DorbeRo.UI.Windows.LevelGoalWindowView>(WindowId.LEVEL_GOAL, "WINDOW - LEVELGOAL", BigPopup);
			Map<DorbeRo.UI.Windows.LevelQuitWindowMediator, DorbeRo.UI.Windows.LevelQuitWindowView>(WindowId.LEVEL_QUIT, "WINDOW - LEVELQUIT", BigPopup);
			Map<DorbeRo.UI.Windows.StarChestWindowMediator, DorbeRo.UI.Windows.StarChestWindowView>(WindowId.STAR_CHEST, "WINDOW - STARCHEST", BigPopup);
			Map<DorbeRo.UI.Windows.BuyBoosterWindowMediator, DorbeRo.UI.Windows.BuyBoosterWindowView>(WindowId.BUY_BOOSTER, "WINDOW - BUYBOOSTER", BigPopup);
			Map<DorbeRo.UI.Windows.BankWindowMediator, DorbeRo.UI.Windows.BankWindowView>(WindowId.BANK, "WINDOW - BANK", BigPopup);
			Map<DorbeRo.UI.Windows.StarterPackWindowMediator, DorbeRo.UI.Windows.StarterPackWindowView>(WindowId.STARTER_PACK, "WINDOW - STARTERPACK", BigPopup);
			Map<DorbeRo.UI.Windows.PromoPackWindowMediator, DorbeRo.UI.Windows.PromoPackWindowView>(WindowId.PROMO_PACK, "WINDOW - PROMOPACK", BigPopup);
			Map<Traveling.UI.Windows.AnimateAchieveRewardWindowMediator, Traveling.UI.Windows.AnimateAchieveRewardWindowView>(WindowId.ACHIEVE_REWARD, "WINDOW - ACHIEVEREWARD", BigPopup);
			Map<Traveling.UI.Windows.SystemReward.SystemRewardWindowMediator, Traveling.UI.Windows.SystemReward.SystemRewardWindowView>(WindowId.SYSTEM_REWARD, "WINDOW - SYSTEMREWARD", BigPopup);
			Map<DorbeRo.UI.Windows.LevelStartWindowMediator, DorbeRo.UI.Windows.LevelStartWindowView>(WindowId.LEVEL_START, "WINDOW - LEVELSTART", BigPopup);
			Map<DorbeRo.UI.Windows.NoMoreMovesWindowMediator, DorbeRo.UI.Windows.NoMoreMovesWindowView>(WindowId.NO_MORE_MOVES, "WINDOW - NOMOREMOVES", BigPopup);
			Map<DorbeRo.UI.Windows.LevelCompleteWindowMediator, DorbeRo.UI.Windows.LevelCompleteWindowView>(WindowId.LEVEL_COMPLETE, "WINDOW - LEVELCOMPLETE", BigPopup);
			Map<Traveling.HillClimb.MoreHillClimbLivesMediator, Traveling.HillClimb.MoreHillClimbLivesView>(WindowId.MORE_HILL_CLIMB_LIVES, "WINDOW - MOREHILLCLIMBLIVES", BigPopup);
			Map<Traveling.HillClimb.HillClimbRulesWindowMediator, Traveling.HillClimb.HillClimbRulesWindowView>(WindowId.HILL_CLIMB_RULES, "WINDOW - HILLCLIMBRULES", BigPopup);
			// This mediator and its view come from different namespaces; Map only needs the
			// mediator to implement IWindowMediator of that view type.
			Map<Traveling.HillClimb.HillClimbLevelStartMediator, DorbeRo.UI.Windows.HillClimbLevelStartWindowView>(WindowId.HILL_CLIMB_LEVEL_START, "WINDOW - HILLCLIMBLEVELSTART", BigPopup);
			Map<Traveling.HillClimb.HillClimbLevelCompleteWindowMediator, Traveling.HillClimb.HillClimbLevelCompleteWindowView>(WindowId.HILL_CLIMB_LEVEL_COMPLETE, "WINDOW - HILLCLIMBLEVELCOMPLETE", BigPopup);
			Map<DorbeRo.Traveling.HillClimb.Windows.HillClimbLevelQuitWindowMediator, DorbeRo.Traveling.HillClimb.Windows.HillClimbLevelQuitWindowView>(WindowId.HILL_CLIMB_LEVEL_QUIT, "WINDOW - HILLCLIMBLEVELQUIT", BigPopup);
			// The only entry set to WindowType.WINDOW rather than the POPUP default, and the only
			// prefab path that does not start with WINDOW.
			Map<Traveling.UI.Map.Cheats.MapCheatsMediator, Traveling.UI.Map.Cheats.MapCheatsView>(WindowId.MAP_CHEATS, "MAPCHEATS - SCREEN", BigPopup, windowType: WindowType.WINDOW);
			Map<DorbeRo.UI.Windows.LevelRetryWindowMediator, DorbeRo.UI.Windows.LevelRetryWindowView>(WindowId.LEVEL_RETRY, "WINDOW - LEVELRETRY", BigPopup);
			Map<DorbeRo.UI.Windows.RewardsWindowMediator, DorbeRo.UI.Windows.RewardsWindowView>(WindowId.REWARDS, "WINDOW - REWARDS", BigPopup);
			Map<DorbeRo.UI.Windows.TreasureChestWindowMediator, DorbeRo.UI.Windows.TreasureChestWindowView>(WindowId.TREASURE_CHEST, "WINDOW - TREASURECHEST", BigPopup);
			Map<DorbeRo.UI.Windows.CrownRushWindowMediator, DorbeRo.UI.Windows.CrownRushWindowView>(WindowId.CROWN_RUSH, "WINDOW - CROWNRUSH", BigPopup);
			Map<DorbeRo.UI.Windows.ClanSystemWindowMediator, DorbeRo.UI.Windows.ClanSystemWindowView>(WindowId.CLANS, "WINDOW - CLANS", BigPopup);
			Map<DorbeRo.UI.Windows.TopScoresWelcomeWindowMediator, DorbeRo.UI.Windows.TopScoresWelcomeWindowView>(WindowId.TOPSCORES_WELCOME, "WINDOW - TOPSCORESWELCOME", BigPopup);
			Map<DorbeRo.UI.Windows.TopScoresLeaderBoardWindowMediator, DorbeRo.UI.Windows.TopScoresLeaderBoardWindowView>(WindowId.TOPSCORES_LEADERBOARD, "WINDOW - TOPSCORESLEADERBOARD", BigPopup);
			// The game logo window uses the plain BaseWindowView as its view type.
			Map<DorbeRo.Traveling.Windows.GameLogoWindowMediator, DorbeRo.UI.Windows.BaseWindowView>(WindowId.GAME_LOGO, "WINDOW - GAMELOGO", BigPopup);
			Map<DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneWindowMediator, DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneWindowView>(WindowId.WHEEL_OF_FORTUNE, "WINDOW - WHEELOFFORTUNE", BigPopup);
			Map<DorbeRo.UI.Windows.WelcomeMessageMediator, DorbeRo.UI.Windows.WelcomeMessageView>(WindowId.WELCOME_MESSAGE, "WINDOW - WELCOMEMESSAGE", BigPopup);
		}

		/// <summary>
		/// The constraints require the mediator to be both an IWindowMediator of its view and an
		/// IBaseWindowMediator, so a mismatched pair fails at compile time.
		/// </summary>
		private void Map<TMediator, TView>(WindowId id, string prefabPath, int size,
			WindowBackgroundType backType = WindowBackgroundType.DEFAULT, WindowType windowType = WindowType.POPUP)
			where TMediator : class, IWindowMediator<TView>, IBaseWindowMediator where TView : class
		{
			// The id map is written first, so if the manager's Map then throws on a duplicate
			// mediator, the id map call has already been made.
			_idMap.Map<TMediator>(id, windowType, size, backType);
			_mediatorManager.Map<TMediator, TView>(prefabPath);
		}
	}
}
