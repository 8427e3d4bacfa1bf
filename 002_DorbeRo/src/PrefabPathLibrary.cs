/*
 * Builds a fixed lookup table that maps short lowercase names to relative, slash-separated asset
 * paths that have no file extension. The class is itself a Dictionary<string, string>, so its only
 * logic is the constructor, which fills the table once through the indexer. Callers then look up a
 * path by short name with the usual dictionary members, such as the indexer, TryGetValue or
 * ContainsKey. Each key is the last segment of its path in lower case, with spaces, hyphens,
 * underscores and digits kept as they are. The table keeps no other state, so the only thing that
 * happens in order is that construction finishes before the first lookup.
 */
using System.Collections.Generic;

/// <summary>
/// Inheriting from Dictionary&lt;string, string&gt; rather than wrapping one exposes every
/// dictionary member, including Add, Remove and Clear, so any holder of an instance can change the
/// table after construction. The class declares no fields of its own, and all of its data lives in
/// the base dictionary.
/// </summary>
public class PrefabPathLibrary : Dictionary<string, string> {

	/// <summary>
	/// The capacity of 466 equals the number of assignments in this constructor. The first is
	/// "character" and the last is "rateboxprefab", and counting them one by one gives 466. The
	/// backing table is therefore sized once and does not grow while it is being filled. Entries a
	/// caller adds later make it resize as any dictionary would. The default string comparer is
	/// used, so lookups are ordinal and case-sensitive.
	/// </summary>
	public PrefabPathLibrary() : base (466) {

		// The indexer setter adds the key if it is new and replaces the value if the key already
		// exists, so a repeated key overwrites silently instead of throwing, as Add would. Because
		// keys are lower case, looking up "Character" misses this entry and only "character"
		// matches.
		this["character"] = "Character";

		this["characterui"] = "CharacterUI";

		this["i2languages"] = "I2Languages";

		// The key drops the folder part of the value. "Match2/Match2Config" is stored as
		// "match2config", so a caller can find an asset without knowing which folder holds it.
		this["match2config"] = "Match2/Match2Config";

		// Since a key keeps only the file name, two assets with the same file name in different
		// folders would share one key. The assignment that runs later would replace the earlier
		// one through the indexer.
		this["abilitytapeffect"] = "Match2/Elements/Abilities/AbilityTapEffect";

		this["aimeffect"] = "Match2/Elements/Abilities/AimEffect";

		this["colormagnetability"] = "Match2/Elements/Abilities/ColorMagnetAbility";

		this["crossfireworksability"] = "Match2/Elements/Abilities/CrossFireworksAbility";

		this["hammerability"] = "Match2/Elements/Abilities/HammerAbility";

		this["levelability"] = "Match2/Elements/Abilities/LevelAbility";

		this["levelabilitychargefx"] = "Match2/Elements/Abilities/LevelAbilityChargeFX";

		this["rocketmakerability"] = "Match2/Elements/Abilities/RocketMakerAbility";

		this["rocketmakerabilitydestroyfx"] = "Match2/Elements/Abilities/RocketMakerAbilityDestroyFX";

		this["targetcomplateeffect"] = "Match2/Elements/Abilities/TargetComplateEffect";

		this["additionalmoves"] = "Match2/Elements/AdditionalMoves/AdditionalMoves";

		this["additionalmovesflyfx"] = "Match2/Elements/AdditionalMoves/AdditionalMovesFlyFX";

		// Short keys such as "ball" are separate from longer ones that contain them, such as
		// "coloredball". Lookup matches whole strings only, so "ball" never returns a colored-ball
		// path.
		this["ball"] = "Match2/Elements/Blockers/Ball/Ball";

		// The barrel keys are zero-padded to two digits. A caller that builds the key as "barrel_"
		// plus a number must produce "barrel_01", because "barrel_1" is not present and the
		// indexer would throw KeyNotFoundException.
		this["barrel_01"] = "Match2/Elements/Blockers/Barrel/Barrel_01";

		this["barrel_02"] = "Match2/Elements/Blockers/Barrel/Barrel_02";

		this["barrel_03"] = "Match2/Elements/Blockers/Barrel/Barrel_03";

		this["biggoal"] = "Match2/Elements/Blockers/BigGoal/BigGoal";

		this["biggoalсroissantdestroy"] = "Match2/Elements/Blockers/BigGoal/BigGoalСroissantDestroy";

		this["boxofsweets"] = "Match2/Elements/Blockers/BoxOfSweets/BoxOfSweets";

		this["bubble"] = "Match2/Elements/Blockers/Bubble/Bubble";

		this["cage"] = "Match2/Elements/Blockers/Cage/Cage";

		this["chocolate"] = "Match2/Elements/Blockers/Chocolate/Chocolate";

		this["clay"] = "Match2/Elements/Blockers/Clay/Clay";

		this["clayaim"] = "Match2/Elements/Blockers/Clay/ClayAim";

		this["clayempty"] = "Match2/Elements/Blockers/Clay/ClayEmpty";

		this["clock"] = "Match2/Elements/Blockers/Clock/Clock";

		this["coloredball"] = "Match2/Elements/Blockers/ColoredBall/ColoredBall";

		// The key comes from the file name, not the folder. This entry lives in a
		// "ColoredBalloons" folder but is stored as "coloredball2", next to "coloredball" from a
		// different folder.
		this["coloredball2"] = "Match2/Elements/Blockers/ColoredBalloons/ColoredBall2";

		this["coloredcrate"] = "Match2/Elements/Blockers/ColoredCrate/ColoredCrate";

		this["detonator"] = "Match2/Elements/Blockers/Detonator/Detonator";

		this["diamond"] = "Match2/Elements/Blockers/Diamond/Diamond";

		this["fireworks"] = "Match2/Elements/Blockers/Fireworks/Fireworks";

		this["fireworksrocket"] = "Match2/Elements/Blockers/Fireworks/FireworksRocket";

		this["generator"] = "Match2/Elements/Blockers/Generator/Generator";

		this["generatoraim"] = "Match2/Elements/Blockers/Generator/GeneratorAim";

		this["generatorbubble"] = "Match2/Elements/Blockers/GeneratorBubble/GeneratorBubble";

		this["pinata"] = "Match2/Elements/Blockers/Pinata/Pinata";

		this["sameboxofsweets"] = "Match2/Elements/Blockers/SameBoxOfSweets/SameBoxOfSweets";

		this["soapduck"] = "Match2/Elements/Blockers/SoapDuck/SoapDuck";

		// The six space-rocket keys are "spacerocket_" plus a color: blue, green, orange, red,
		// violet or yellow. A key built from a color name must use "violet" here. For example,
		// "spacerocket_" + "violet" gives
		// "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Violet".
		this["spacerocket_blue"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Blue";

		this["spacerocket_green"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Green";

		this["spacerocket_orange"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Orange";

		this["spacerocket_red"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Red";

		this["spacerocket_violet"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Violet";

		this["spacerocket_yellow"] = "Match2/Elements/Blockers/SpaceRocket/SpaceRocket_Yellow";

		this["staticblocker"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlocker";

		// The five destroy variants are numbered 0 to 4 with no padding. For an index i,
		// "staticblockerdestroy_" + i resolves for 0 through 4, while 5 is absent, so the indexer
		// throws and TryGetValue returns false.
		this["staticblockerdestroy_0"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_0";

		this["staticblockerdestroy_1"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_1";

		this["staticblockerdestroy_2"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_2";

		this["staticblockerdestroy_3"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_3";

		this["staticblockerdestroy_4"] = "Match2/Elements/Blockers/StaticBlocker/StaticBlockerDestroy_4";

		this["suitcase"] = "Match2/Elements/Blockers/Suitcase/Suitcase";

		this["teleport"] = "Match2/Elements/Blockers/Teleport/Teleport";

		this["ufo"] = "Match2/Elements/Blockers/UFO/UFO";

		this["wall"] = "Match2/Elements/Blockers/Wall/Wall";

		this["walldestroy"] = "Match2/Elements/Blockers/Wall/WallDestroy";

		// These cell-level entries share the Cell folder. "cubedestroy" and "powerupborneffect"
		// are still looked up by file name alone, not by folder.
		this["cell"] = "Match2/Elements/Cell/Cell";

		this["cubedestroy"] = "Match2/Elements/Cell/CubeDestroy";

		this["powerupborneffect"] = "Match2/Elements/Cell/PowerUpBornEffect";

		// Big drop elements follow the pattern "bigdropelement" plus a lowercase suffix, and a
		// plain "bigdropelement" key has no suffix. The path keeps the original casing. For
		// example, "bigdropelement" + "ba" maps to "Match2/Elements/DropDown/BigDropElementBA",
		// and "bigdropelementBA" would miss.
		this["bigdropelement"] = "Match2/Elements/DropDown/BigDropElement";

		this["bigdropelementamsterdam"] = "Match2/Elements/DropDown/BigDropElementAmsterdam";

		this["bigdropelementathens"] = "Match2/Elements/DropDown/BigDropElementAthens";

		this["bigdropelementba"] = "Match2/Elements/DropDown/BigDropElementBA";

		this["bigdropelementcairo"] = "Match2/Elements/DropDown/BigDropElementCairo";

		this["bigdropelementchennai"] = "Match2/Elements/DropDown/BigDropElementChennai";

		this["bigdropelementdalat"] = "Match2/Elements/DropDown/BigDropElementDalat";

		this["bigdropelementdubai"] = "Match2/Elements/DropDown/BigDropElementDubai";

		this["bigdropelementguadalajara"] = "Match2/Elements/DropDown/BigDropElementGuadalajara";

		this["bigdropelementkyoto"] = "Match2/Elements/DropDown/BigDropElementKyoto";

		this["bigdropelementla"] = "Match2/Elements/DropDown/BigDropElementLA";

		this["bigdropelementmiami"] = "Match2/Elements/DropDown/BigDropElementMiami";

		this["bigdropelementny"] = "Match2/Elements/DropDown/BigDropElementNY";

		this["bigdropelementparis"] = "Match2/Elements/DropDown/BigDropElementParis";

		this["bigdropelementprague"] = "Match2/Elements/DropDown/BigDropElementPrague";

		this["bigdropelementrome"] = "Match2/Elements/DropDown/BigDropElementRome";

		this["bigdropelementsydney"] = "Match2/Elements/DropDown/BigDropElementSydney";

		this["bigdropelementvenice"] = "Match2/Elements/DropDown/BigDropElementVenice";

		// Small drop elements use the same seventeen suffixes as the big ones, plus the bare
		// "dropelement". A caller can build either key from one suffix by changing only the
		// prefix.
		this["dropelement"] = "Match2/Elements/DropDown/DropElement";

		this["dropelementamsterdam"] = "Match2/Elements/DropDown/DropElementAmsterdam";

		this["dropelementathens"] = "Match2/Elements/DropDown/DropElementAthens";

		this["dropelementba"] = "Match2/Elements/DropDown/DropElementBA";

		this["dropelementcairo"] = "Match2/Elements/DropDown/DropElementCairo";

		this["dropelementchennai"] = "Match2/Elements/DropDown/DropElementChennai";

		this["dropelementdalat"] = "Match2/Elements/DropDown/DropElementDalat";

		this["dropelementdubai"] = "Match2/Elements/DropDown/DropElementDubai";

		this["dropelementguadalajara"] = "Match2/Elements/DropDown/DropElementGuadalajara";

		this["dropelementkyoto"] = "Match2/Elements/DropDown/DropElementKyoto";

		this["dropelementla"] = "Match2/Elements/DropDown/DropElementLA";

		this["dropelementmiami"] = "Match2/Elements/DropDown/DropElementMiami";

		this["dropelementny"] = "Match2/Elements/DropDown/DropElementNY";

		this["dropelementparis"] = "Match2/Elements/DropDown/DropElementParis";

		this["dropelementprague"] = "Match2/Elements/DropDown/DropElementPrague";

		this["dropelementrome"] = "Match2/Elements/DropDown/DropElementRome";

		this["dropelementsydney"] = "Match2/Elements/DropDown/DropElementSydney";

		this["dropelementvenice"] = "Match2/Elements/DropDown/DropElementVenice";

		// The value depth varies between entries. This one has four segments, while the power-ups
		// that follow sit directly in "Match2/PowerUps" with no folder per item. Callers receive
		// the full path and should not assume a fixed depth.
		this["supercell"] = "Match2/Elements/SuperCell/SuperCell";

		this["colorcompass"] = "Match2/PowerUps/ColorCompass";

		this["colorpowerupbeam"] = "Match2/PowerUps/ColorPowerUpBeam";

		this["linepowerup"] = "Match2/PowerUps/LinePowerUp";

		this["linetobombdestroy"] = "Match2/PowerUps/LineToBombDestroy";

		this["radialbomb"] = "Match2/PowerUps/RadialBomb";

		// The cell projectile keys are "cell" + color + "projectile" for blue, green, orange,
		// purple, red and yellow. This set uses "purple" where the space rockets use "violet", so
		// one color name cannot build keys for both sets.
		this["cellblueprojectile"] = "Projectiles/ElementToGoal/CellBlueProjectile";

		this["cellgreenprojectile"] = "Projectiles/ElementToGoal/CellGreenProjectile";

		this["cellorangeprojectile"] = "Projectiles/ElementToGoal/CellOrangeProjectile";

		this["cellpurpleprojectile"] = "Projectiles/ElementToGoal/CellPurpleProjectile";

		this["cellredprojectile"] = "Projectiles/ElementToGoal/CellRedProjectile";

		this["cellyellowprojectile"] = "Projectiles/ElementToGoal/CellYellowProjectile";

		// This is the only entry in its RemainingMoves folder. Its key follows the same file-name
		// rule as the color projectiles above it.
		this["remainingmovesprojectile"] = "Projectiles/RemainingMoves/RemainingMovesProjectile";

		// "booster", "boosterindicator", "booster_bomb" and "item - booster" are four distinct
		// keys that point to different folders. Only a whole-key match selects one of them.
		this["booster"] = "UIElements/AchieveReward/Boosters/Booster";

		this["boosterindicator"] = "UIElements/AchieveReward/Boosters/BoosterIndicator";

		this["coin"] = "UIElements/AchieveReward/Coins/Coin";

		this["coinindicator"] = "UIElements/AchieveReward/Coins/CoinIndicator";

		this["postcard"] = "UIElements/AchieveReward/Postcard/Postcard";

		this["star"] = "UIElements/AchieveReward/Stars/Star";

		// The top-score boxes are numbered 1 to 4 with no separator and no padding, so
		// "topscorebox" + n resolves only for n from 1 to 4.
		this["topscorebox1"] = "UIElements/BoxesPrefabs/TopScoreBox1";

		this["topscorebox2"] = "UIElements/BoxesPrefabs/TopScoreBox2";

		this["topscorebox3"] = "UIElements/BoxesPrefabs/TopScoreBox3";

		this["topscorebox4"] = "UIElements/BoxesPrefabs/TopScoreBox4";

		// Lower-casing covers the whole file name. The file "GLOBE" is stored as "globe", and the
		// value keeps the uppercase spelling the path needs.
		this["earth"] = "UIElements/ChangeEpisode/Globe/Earth";

		this["globe"] = "UIElements/ChangeEpisode/Globe/GLOBE";

		// The six treasure-chest variants share the prefix "treasurechest_". They are separate
		// from "item - treasurechest" and "iconinner - treasurechest", which have spaces and
		// hyphens in their keys.
		this["treasurechest_gold"] = "UIElements/ChestsPrefabs/TreasureChest_Gold";

		this["treasurechest_hillclimb"] = "UIElements/ChestsPrefabs/TreasureChest_HillClimb";

		this["treasurechest_postcard"] = "UIElements/ChestsPrefabs/TreasureChest_Postcard";

		this["treasurechest_silver"] = "UIElements/ChestsPrefabs/TreasureChest_Silver";

		this["treasurechest_star"] = "UIElements/ChestsPrefabs/TreasureChest_Star";

		this["treasurechest_wood"] = "UIElements/ChestsPrefabs/TreasureChest_Wood";

		// This effects group sits under UIElements, not Match2. Keys such as "booster_rocket" and
		// "booster_compas" are distinct from the shorter "rocket" and "compas" entries further
		// down.
		this["boostbackfx"] = "UIElements/Effects/BoostBackFX";

		this["booster_bomb"] = "UIElements/Effects/Booster_Bomb";

		this["booster_compas"] = "UIElements/Effects/Booster_Compas";

		this["booster_rocket"] = "UIElements/Effects/Booster_Rocket";

		this["changeitemfx"] = "UIElements/Effects/ChangeItemFX";

		this["complete_base"] = "UIElements/Effects/Complete_Base";

		this["confettifx"] = "UIElements/Effects/ConfettiFX";

		this["heartdestroy"] = "UIElements/Effects/HeartDestroy";

		this["hillclimbhud"] = "UIElements/Effects/HillClimbHud";

		this["pointstar"] = "UIElements/Effects/PointStar";

		this["rewardprojectile"] = "UIElements/Effects/RewardProjectile";

		this["starbase"] = "UIElements/Effects/StarBase";

		this["starfx"] = "UIElements/Effects/StarFX";

		this["starpbfield"] = "UIElements/Effects/StarPBField";

		// The key ends in a space, copied from the file name. A caller that trims its lookup
		// string gets "iconinner - hillclimb" and misses this entry. The exact string, including
		// the trailing space, is required.
		this["iconinner - hillclimb "] = "UIElements/HillClimbIntroduce/IconInner - HillClimb ";

		this["hillclimb"] = "UIElements/HillClimbMainBundle/HillClimb";

		// Keys keep the " - " separator from file names, so "image - hillclimbdecor" must be
		// passed with both spaces around the hyphen.
		this["image - hillclimbdecor"] = "UIElements/HillClimbMainBundle/Image - HillClimbDecor";

		this["image - hillclimblives"] = "UIElements/HillClimbMainBundle/Image - HillClimbLives";

		this["image - hillclimblivesbigicon"] = "UIElements/HillClimbMainBundle/Image - HillClimbLivesBigIcon";

		// "map" points to the map root asset. The entries after it cover per-view assets in Common
		// and per-episode assets in Episodes.
		this["map"] = "UIElements/Map/Map";

		this["mapcaptionview"] = "UIElements/Map/Common/MapCaptionView";

		this["mapchestview"] = "UIElements/Map/Common/MapChestView";

		this["mapinfopointview"] = "UIElements/Map/Common/MapInfoPointView";

		this["mapplayerview"] = "UIElements/Map/Common/MapPlayerView";

		this["mappointview"] = "UIElements/Map/Common/MapPointView";

		// The episode keys appear in string-sort order, so episode_10 to episode_14 come before
		// episode_2. The ninth characters "1" and "2" decide the order. Building "episode_" + n
		// resolves for n from 1 to 14, and "episode_prototype" is a separate non-numeric key. The
		// assignment order has no effect on lookups.
		this["episode_1"] = "UIElements/Map/Episodes/Episode_1";

		this["episode_10"] = "UIElements/Map/Episodes/Episode_10";

		this["episode_11"] = "UIElements/Map/Episodes/Episode_11";

		this["episode_12"] = "UIElements/Map/Episodes/Episode_12";

		this["episode_13"] = "UIElements/Map/Episodes/Episode_13";

		this["episode_14"] = "UIElements/Map/Episodes/Episode_14";

		this["episode_2"] = "UIElements/Map/Episodes/Episode_2";

		this["episode_3"] = "UIElements/Map/Episodes/Episode_3";

		this["episode_4"] = "UIElements/Map/Episodes/Episode_4";

		this["episode_5"] = "UIElements/Map/Episodes/Episode_5";

		this["episode_6"] = "UIElements/Map/Episodes/Episode_6";

		this["episode_7"] = "UIElements/Map/Episodes/Episode_7";

		this["episode_8"] = "UIElements/Map/Episodes/Episode_8";

		this["episode_9"] = "UIElements/Map/Episodes/Episode_9";

		this["episode_prototype"] = "UIElements/Map/Episodes/Episode_Prototype";

		this["mapplayericon"] = "UIElements/Map/HillClimb/MapPlayerIcon";

		// Windows that sit directly in "Windows" have two-segment paths. Lookups work the same way
		// whatever the depth.
		this["achieverewardswindow"] = "Windows/AchieveRewardsWindow";

		this["buyboosterpopup"] = "Windows/BuyBoosterPopup";

		this["changeepisodewindow"] = "Windows/ChangeEpisodeWindow";

		this["downloadingupdatepopup"] = "Windows/DownloadingUpdatePopup";

		this["episodecompletedwindow"] = "Windows/EpisodeCompletedWindow";

		this["infopointwindowleftside"] = "Windows/InfoPointWindowLeftSide";

		this["infopointwindowrightside"] = "Windows/InfoPointWindowRightSide";

		this["informationpopup"] = "Windows/InformationPopup";

		this["nomoremoveswindow"] = "Windows/NoMoreMovesWindow";

		this["quitwindow"] = "Windows/QuitWindow";

		this["systemrewardwindow"] = "Windows/SystemRewardWindow";

		this["welcomemessagewindow"] = "Windows/WelcomeMessageWindow";

		// Folder names can contain spaces too, such as "BaseHud - Elements" in later entries. The
		// value is stored as written, and only the last segment is used to form the key.
		this["bankitem - boost"] = "Windows/BankWindow/BankItem - Boost";

		this["bankwindow"] = "Windows/BankWindow/BankWindow";

		this["placeholder - bankbig"] = "Windows/BankWindow/Placeholder - BankBig";

		this["placeholder - banksmall"] = "Windows/BankWindow/Placeholder - BankSmall";

		this["placeholder - wheeloffortune"] = "Windows/BankWindow/Placeholder - WheelOfFortune";

		// "basehud - field" and "basehud - map" are separate keys. "basehud - hillclimb", further
		// down under HillClimbWindows, is the third key with this prefix and comes from a
		// different folder.
		this["basehud - field"] = "Windows/BaseHud/BaseHud - Field";

		this["basehud - map"] = "Windows/BaseHud/BaseHud - Map";

		this["bubble - count"] = "Windows/BaseHud/Bubble - Count";

		this["hud - boosteritem"] = "Windows/BaseHud/Hud - BoosterItem";

		this["huditem - target"] = "Windows/BaseHud/HudItem - Target";

		this["maphud - bottomcenter"] = "Windows/BaseHud/MapHud - BottomCenter";

		this["maphud - topcenter"] = "Windows/BaseHud/MapHud - TopCenter";

		this["maphud - topleft"] = "Windows/BaseHud/MapHud - TopLeft";

		this["maphud - topright"] = "Windows/BaseHud/MapHud - TopRight";

		// In this key the separator " - " appears twice, matching the file name "Button -
		// BaseUIIcon - Small". A lookup must include both.
		this["button - baseuiicon - small"] = "Windows/BaseHud/BaseHud - Elements/Button - BaseUIIcon - Small";

		this["button - cheststar"] = "Windows/BaseHud/BaseHud - Elements/Button - ChestStar";

		this["button - play"] = "Windows/BaseHud/BaseHud - Elements/Button - Play";

		this["button - postcards"] = "Windows/BaseHud/BaseHud - Elements/Button - Postcards";

		this["button - settings"] = "Windows/BaseHud/BaseHud - Elements/Button - Settings";

		this["button - team"] = "Windows/BaseHud/BaseHud - Elements/Button - Team";

		this["button - ticketgold"] = "Windows/BaseHud/BaseHud - Elements/Button - TicketGold";

		this["centername - panel"] = "Windows/BaseHud/BaseHud - Elements/CenterName - Panel";

		this["coins - panel"] = "Windows/BaseHud/BaseHud - Elements/Coins - Panel";

		this["debugpanel - panel"] = "Windows/BaseHud/BaseHud - Elements/DebugPanel - Panel";

		this["gamecheats - panel"] = "Windows/BaseHud/BaseHud - Elements/GameCheats - Panel";

		this["iconinner - crownrush"] = "Windows/BaseHud/BaseHud - Elements/IconInner - CrownRush";

		this["iconinner - goldenticket"] = "Windows/BaseHud/BaseHud - Elements/IconInner - GoldenTicket";

		this["iconinner - promopack"] = "Windows/BaseHud/BaseHud - Elements/IconInner - PromoPack";

		this["iconinner - snowevent"] = "Windows/BaseHud/BaseHud - Elements/IconInner - SnowEvent";

		this["iconinner - tournament"] = "Windows/BaseHud/BaseHud - Elements/IconInner - Tournament";

		this["iconinner - treasurechest"] = "Windows/BaseHud/BaseHud - Elements/IconInner - TreasureChest";

		this["live - panel"] = "Windows/BaseHud/BaseHud - Elements/Live - Panel";

		this["maincheats - panel"] = "Windows/BaseHud/BaseHud - Elements/MainCheats - Panel";

		this["version - panel"] = "Windows/BaseHud/BaseHud - Elements/Version - Panel";

		// Cheat panels and screens appear under their own keys, such as "fieldcheats - window"
		// here, "gamecheats - panel" and "maincheats - panel" above, and "mapcheats - screen"
		// below. No key groups them, so each one is looked up by its own name.
		this["fieldcheats - window"] = "Windows/Cheats/FieldCheats - Window";

		this["choosenamewindow"] = "Windows/ChooseNameWindow/ChooseNameWindow";

		// "bubble - action" is separate from the plain "bubble", "bubble - count", "bubble -
		// dialogue" and "bubble - hint". All five are distinct keys under different folders.
		this["bubble - action"] = "Windows/ClansTournamentsWindows/Bubble - Action";

		this["createteamwindow"] = "Windows/ClansTournamentsWindows/CreateTeamWindow";

		this["editteamwindow"] = "Windows/ClansTournamentsWindows/EditTeamWindow";

		this["badgeselectpopup"] = "Windows/ClansTournamentsWindows/BadgeSelect/BadgeSelectPopup";

		this["item - badge"] = "Windows/ClansTournamentsWindows/BadgeSelect/Item - Badge";

		this["chatconfirmationpopup"] = "Windows/ClansTournamentsWindows/ChatWindows/ChatConfirmationPopup";

		this["chatwindow"] = "Windows/ClansTournamentsWindows/ChatWindows/ChatWindow";

		this["reportpopup"] = "Windows/ClansTournamentsWindows/ChatWindows/ReportPopup";

		this["item - chatmessage"] = "Windows/ClansTournamentsWindows/ChatWindows/TeamChat/Item - ChatMessage";

		this["item - liferequest"] = "Windows/ClansTournamentsWindows/ChatWindows/TeamChat/Item - LifeRequest";

		this["item - youchatmessage"] = "Windows/ClansTournamentsWindows/ChatWindows/TeamChat/Item - YouChatMessage";

		this["team - chattab"] = "Windows/ClansTournamentsWindows/ChatWindows/TeamChat/Team - ChatTab";

		this["item - morelives"] = "Windows/ClansTournamentsWindows/MoreLives/Item - MoreLives";

		this["moreliveswindow"] = "Windows/ClansTournamentsWindows/MoreLives/MoreLivesWindow";

		this["moreliveswindowshort"] = "Windows/ClansTournamentsWindows/MoreLives/MoreLivesWindowShort";

		this["item - infoteam"] = "Windows/ClansTournamentsWindows/TeamInfo/Item - InfoTeam";

		this["teaminfopopup"] = "Windows/ClansTournamentsWindows/TeamInfo/TeamInfoPopup";

		this["teaminfowindow"] = "Windows/ClansTournamentsWindows/TeamInfo/TeamInfoWindow";

		this["teamleaderswindow"] = "Windows/ClansTournamentsWindows/TeamLeaders/TeamLeadersWindow";

		// "item - friend", "item - player" and "item - team" share the "item - " prefix with many
		// other list-item entries. Being in the same folder plays no part in the lookup.
		this["item - friend"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Item - Friend";

		this["item - player"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Item - Player";

		this["item - team"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Item - Team";

		this["scroll view - friends"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Scroll View - Friends";

		this["scroll view - players"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Scroll View - Players";

		this["scroll view - teams"] = "Windows/ClansTournamentsWindows/TeamLeaders/Leaders - Tab/Scroll View - Teams";

		this["item - jointeam"] = "Windows/ClansTournamentsWindows/TeamLeaders/Team - Tab/Item - JoinTeam";

		this["noconnection - panel"] = "Windows/ClansTournamentsWindows/TeamLeaders/Team - Tab/NoConnection - Panel";

		// Digits inside a name are kept as written, so this key must be passed as "teamafter_25lvl
		// - panel". The same holds for "teambefore_25lvl - panel".
		this["teamafter_25lvl - panel"] = "Windows/ClansTournamentsWindows/TeamLeaders/Team - Tab/TeamAfter_25lvl - Panel";

		this["teambefore_25lvl - panel"] = "Windows/ClansTournamentsWindows/TeamLeaders/Team - Tab/TeamBefore_25lvl - Panel";

		this["item - yourteam"] = "Windows/ClansTournamentsWindows/YourTeam/Item - YourTeam";

		this["yourteamwindow"] = "Windows/ClansTournamentsWindows/YourTeam/YourTeamWindow";

		this["clansystemwindow"] = "Windows/ClansWindow/ClanSystemWindow";

		// The value keeps the file's lowerCamel spelling "clansButtonPopUp", and the key is all
		// lower case. Callers must use the returned path as it is rather than rebuilding it from
		// the key.
		this["clansbuttonpopup"] = "Windows/ClansWindow/Common/clansButtonPopUp";

		this["clansbuttonpopupsmall"] = "Windows/ClansWindow/Common/clansButtonPopUpSmall";

		this["clanscurrentdayfield"] = "Windows/ClansWindow/Common/clansCurrentDayField";

		this["clanscurrentdayfieldoutline"] = "Windows/ClansWindow/Common/clansCurrentDayFieldOutline";

		this["clansitemindex"] = "Windows/ClansWindow/Common/clansItemIndex";

		this["clansplayericon"] = "Windows/ClansWindow/Common/clansPlayerIcon";

		this["clanstwobuttonpopup"] = "Windows/ClansWindow/Common/clansTwoButtonPopUp";

		// These page keys all start with "page". Most of them come from a "BigPages" folder, and
		// the rest from "LeadersPages" and "TeamPages".
		this["pagechooseplayername"] = "Windows/ClansWindow/Pages/BigPages/pageChoosePlayerName";

		this["pageclandetail"] = "Windows/ClansWindow/Pages/BigPages/pageClanDetail";

		this["pagecreateoredit"] = "Windows/ClansWindow/Pages/BigPages/pageCreateOrEdit";

		this["pageinvite"] = "Windows/ClansWindow/Pages/BigPages/pageInvite";

		this["pagejumptoclan"] = "Windows/ClansWindow/Pages/BigPages/pageJumpToClan";

		this["pagekickplayerconfirm"] = "Windows/ClansWindow/Pages/BigPages/pageKickPlayerConfirm";

		this["pageleaveclanconfirm"] = "Windows/ClansWindow/Pages/BigPages/pageLeaveClanConfirm";

		this["pagemorelives"] = "Windows/ClansWindow/Pages/BigPages/pageMoreLives";

		this["pagenoconnection"] = "Windows/ClansWindow/Pages/BigPages/pageNoConnection";

		this["pageselectdebugplayer"] = "Windows/ClansWindow/Pages/BigPages/pageSelectDebugPlayer";

		this["pagetimealert"] = "Windows/ClansWindow/Pages/BigPages/pageTimeAlert";

		this["pagetimealertshort"] = "Windows/ClansWindow/Pages/BigPages/pageTimeAlertShort";

		this["pagetutorial"] = "Windows/ClansWindow/Pages/BigPages/pageTutorial";

		this["pagefacebookconnection"] = "Windows/ClansWindow/Pages/LeadersPages/pageFacebookConnection";

		this["pagefriends"] = "Windows/ClansWindow/Pages/LeadersPages/pageFriends";

		this["pagetop100clans"] = "Windows/ClansWindow/Pages/LeadersPages/pageTop100Clans";

		this["pagetop100players"] = "Windows/ClansWindow/Pages/LeadersPages/pageTop100Players";

		this["pagechat"] = "Windows/ClansWindow/Pages/TeamPages/pageChat";

		this["pageinfo"] = "Windows/ClansWindow/Pages/TeamPages/pageInfo";

		this["pagejoinorcreateclan"] = "Windows/ClansWindow/Pages/TeamPages/pageJoinOrCreateClan";

		this["confirmationpopup"] = "Windows/ConfirmationPopup/ConfirmationPopup";

		this["item - confirmation"] = "Windows/ConfirmationPopup/Item - Confirmation";

		this["itemwithtext - confirmation"] = "Windows/ConfirmationPopup/ItemWithText - Confirmation";

		this["crownrushwindow"] = "Windows/CrownRushWindow/CrownRushWindow";

		this["gamelogowindow"] = "Windows/GameLogo/GameLogoWindow";

		this["gtleaderboardwindow"] = "Windows/GoldenTicketWindows/GTLeaderboardWindow/GTLeaderboardWindow";

		// The file is spelled "GtLeaderboard - Item" while its window is "GTLeaderboardWindow".
		// After lower-casing, both become "gtleaderboard…", so casing differences in file names
		// disappear from keys. Two files that differ only in case would collide.
		this["gtleaderboard - item"] = "Windows/GoldenTicketWindows/GTLeaderboardWindow/GtLeaderboard - Item";

		this["gtmatchlevelpopup"] = "Windows/GoldenTicketWindows/GTMatchLevelPopup/GTMatchLevelPopup";

		this["gtprefailpopup"] = "Windows/GoldenTicketWindows/GTPreFailPopup/GTPreFailPopup";

		this["gtrewardcollectwindow"] = "Windows/GoldenTicketWindows/GTRewardCollectWindow/GTRewardCollectWindow";

		this["gtruleswindow"] = "Windows/GoldenTicketWindows/GTRulesWindow/GTRulesWindow";

		this["welcomegtwindow"] = "Windows/GoldenTicketWindows/WelcomeGTWindow/WelcomeGTWindow";

		// Hill-climb windows live in their own folders. Their keys carry a "hillclimb" prefix or
		// suffix, such as "hillclimbquitwindow", which is distinct from the plain "quitwindow".
		this["basehud - hillclimb"] = "Windows/HillClimbWindows/BaseHud/BaseHud - HillClimb";

		this["hillclimblives - panel"] = "Windows/HillClimbWindows/BaseHud/LivesPanel/HillClimbLives - Panel";

		this["hillclimblevelcompletewindow"] = "Windows/HillClimbWindows/LevelCompleteWindow/HillClimbLevelCompleteWindow";

		this["morehillclimbliveswindow"] = "Windows/HillClimbWindows/MoreHillClimbLives/MoreHillClimbLivesWindow";

		this["hillclimbquitwindow"] = "Windows/HillClimbWindows/QuitWindow/HillClimbQuitWindow";

		this["hillclimbruleswindow"] = "Windows/HillClimbWindows/RulesWindow/HillClimbRulesWindow";

		this["hillclimblevelstartwindow"] = "Windows/HillClimbWindows/StartWindow/HillClimbLevelStartWindow";

		this["toppanel - hillclimb windowname"] = "Windows/HillClimbWindows/TopPanel/TopPanel - HillClimb WindowName";

		this["bubble - dialogue"] = "Windows/Hint/Bubble - Dialogue";

		this["bubble - hint"] = "Windows/Hint/Bubble - Hint";

		this["fieldhint"] = "Windows/HintMessageBubble/FieldHint";

		this["hintmessagebubble"] = "Windows/HintMessageBubble/HintMessageBubble";

		this["processinghint"] = "Windows/HintMessageBubble/ProcessingHint";

		this["item - goal"] = "Windows/LevelGoalsPopup/Item - Goal";

		this["levelgoalspopup"] = "Windows/LevelGoalsPopup/LevelGoalsPopup";

		// Level windows and their " - popup" or " - body" parts are separate keys. For example,
		// "levelstartwindow" and "levelstart - popup" point to different files in the same folder.
		this["levelcompletewindow"] = "Windows/LevelWindows/LevelCompleteWindow";

		this["levelcompleted - popup"] = "Windows/LevelWindows/LevelCompleted - Popup";

		this["levelquit - popup"] = "Windows/LevelWindows/LevelQuit - Popup";

		this["levelquitwindow"] = "Windows/LevelWindows/LevelQuitWindow";

		this["levelretry - body"] = "Windows/LevelWindows/LevelRetry - Body";

		this["levelretrywindow"] = "Windows/LevelWindows/LevelRetryWindow";

		this["levelstart - popup"] = "Windows/LevelWindows/LevelStart - Popup";

		this["levelstartwindow"] = "Windows/LevelWindows/LevelStartWindow";

		this["levelwindows"] = "Windows/LevelWindows/LevelWindows";

		this["nomoremoves - body"] = "Windows/LevelWindows/NoMoreMoves - Body";

		// The short keys "bomb", "compas" and "rocket" belong to level items in this folder only.
		// Other keys that contain these words, such as "radialbomb" or "tip_rocket", are unrelated
		// entries.
		this["bomb"] = "Windows/LevelWindows/LevelItems - General/Bomb";

		this["bottompanel - invite"] = "Windows/LevelWindows/LevelItems - General/BottomPanel - Invite";

		this["compas"] = "Windows/LevelWindows/LevelItems - General/Compas";

		this["image - butterfly"] = "Windows/LevelWindows/LevelItems - General/Image - Butterfly";

		this["item - booster"] = "Windows/LevelWindows/LevelItems - General/Item - Booster";

		this["item - inviteavatar"] = "Windows/LevelWindows/LevelItems - General/Item - InviteAvatar";

		this["item - progressstar"] = "Windows/LevelWindows/LevelItems - General/Item - ProgressStar";

		this["item - target"] = "Windows/LevelWindows/LevelItems - General/Item - Target";

		this["rocket"] = "Windows/LevelWindows/LevelItems - General/Rocket";

		this["toppanel - windowname"] = "Windows/LevelWindows/LevelItems - General/TopPanel - WindowName";

		this["gamelogo"] = "Windows/Loading/GameLogo";

		this["loadingwindow"] = "Windows/Loading/LoadingWindow";

		// The fun tips mix the numbered keys "funtip_1" and "funtip_2" with named ones that start
		// with "tip_". A caller that builds keys from a number reaches only the first two.
		this["funtip_1"] = "Windows/Loading/FunTips/FunTip_1";

		this["funtip_2"] = "Windows/Loading/FunTips/FunTip_2";

		this["tip_bomb"] = "Windows/Loading/FunTips/Tip_Bomb";

		this["tip_compas"] = "Windows/Loading/FunTips/Tip_Compas";

		this["tip_level_ability"] = "Windows/Loading/FunTips/Tip_Level_Ability";

		this["tip_mix_bombs"] = "Windows/Loading/FunTips/Tip_Mix_Bombs";

		this["tip_rocket"] = "Windows/Loading/FunTips/Tip_Rocket";

		this["tip_rocket_rotates"] = "Windows/Loading/FunTips/Tip_Rocket_Rotates";

		this["mapcheats - screen"] = "Windows/MapCheats/MapCheats - Screen";

		this["item - postcard"] = "Windows/PostcardsWindows/Item - Postcard";

		this["newpostcardwindow"] = "Windows/PostcardsWindows/NewPostcardWindow";

		this["placeholder - postcard"] = "Windows/PostcardsWindows/Placeholder - Postcard";

		this["postcardwindow"] = "Windows/PostcardsWindows/PostcardWindow";

		this["viewpostcardwindow"] = "Windows/PostcardsWindows/ViewPostcardWindow";

		this["promopackwindow"] = "Windows/PromoPacksWindow/PromoPackWindow";

		this["starterpackwindow"] = "Windows/PromoPacksWindow/StarterPackWindow";

		// Settings popups and the language button appear under their own keys.
		// "levelsettingspopup" is separate from "settingswindow".
		this["chooselanguagepopup"] = "Windows/Settings/ChooseLanguagePopup";

		this["language - button"] = "Windows/Settings/Language - Button";

		this["levelsettingspopup"] = "Windows/Settings/LevelSettingsPopup";

		this["settingswindow"] = "Windows/Settings/SettingsWindow";

		this["itemchest - rewardbig"] = "Windows/StarChestRewardWindow/ItemChest - RewardBig";

		this["itemchest - rewardmiddle"] = "Windows/StarChestRewardWindow/ItemChest - RewardMiddle";

		this["itemchest - rewardsmall"] = "Windows/StarChestRewardWindow/ItemChest - RewardSmall";

		this["starchestrewardwindow"] = "Windows/StarChestRewardWindow/StarChestRewardWindow";

		this["starchestwindow"] = "Windows/StarChestWindow/StarChestWindow";

		this["tooltip - point"] = "Windows/Tooltips/ToolTip - Point";

		this["tooltip - timer"] = "Windows/Tooltips/ToolTip - Timer";

		this["item - treasurechest"] = "Windows/TreasureChestWindow/Item - TreasureChest";

		this["treasurechestwindow"] = "Windows/TreasureChestWindow/TreasureChestWindow";

		// These tutorial window parts stay apart from the "tutorial…view" and "tutorialblocker"
		// entries under the top-level Tutorial folder. The hyphenated keys here and the unspaced
		// ones there never overlap.
		this["tutorial - arrow"] = "Windows/Tutorial/Tutorial - Arrow";

		this["tutorial - hand"] = "Windows/Tutorial/Tutorial - Hand";

		this["tutorial - popup - big"] = "Windows/Tutorial/Tutorial - Popup - Big";

		this["tutorial - popup - small"] = "Windows/Tutorial/Tutorial - Popup - Small";

		this["tutorial - popup - teams"] = "Windows/Tutorial/Tutorial - Popup - Teams";

		this["tutorial - popup"] = "Windows/Tutorial/Tutorial - Popup";

		this["item - wheel"] = "Windows/WheelOfFortune/Item - Wheel";

		this["wheeloffortunewindow"] = "Windows/WheelOfFortune/WheelOfFortuneWindow";

		// Sound assets start here, in the top-level Audio folder. Their keys mostly end in "sound"
		// or "music", which keeps them apart from same-themed visual entries such as "starfx".
		this["chestopensound"] = "Audio/ChestOpenSound";

		this["coindropsound"] = "Audio/CoinDropSound";

		this["enteronmapsound"] = "Audio/EnterOnMapSound";

		this["journeyrushdownsound"] = "Audio/JourneyRushDownSound";

		this["journeyrushupsound"] = "Audio/JourneyRushUpSound";

		this["levelcompletesound"] = "Audio/LevelCompleteSound";

		this["levellosesound"] = "Audio/LevelLoseSound";

		this["levelmusic"] = "Audio/LevelMusic";

		this["lobbymusic"] = "Audio/LobbyMusic";

		this["nomoremovessound"] = "Audio/NoMoreMovesSound";

		this["opennewepisodesound"] = "Audio/OpenNewEpisodeSound";

		this["pointrevealsound"] = "Audio/PointRevealSound";

		this["popupclosesound"] = "Audio/PopUpCloseSound";

		this["popupopensound"] = "Audio/PopUpOpenSound";

		this["rewardcollectedsound"] = "Audio/RewardCollectedSound";

		this["rewardreceivedallstarssparklesound"] = "Audio/RewardReceivedAllStarsSparkleSound";

		this["rewardreceivedstar1sound"] = "Audio/RewardReceivedStar1Sound";

		this["rewardreceivedstar2sound"] = "Audio/RewardReceivedStar2Sound";

		this["rewardreceivedstar3sound"] = "Audio/RewardReceivedStar3Sound";

		this["starcollectedsound"] = "Audio/StarCollectedSound";

		this["tapbuttonsound"] = "Audio/TapButtonSound";

		// The match sound effects come from "Match2/Audio/Effects". Their keys have no "sound"
		// suffix. For example, "bubbledestroy" is a sound path, while "bubble" is a blocker asset
		// path.
		this["abilityget"] = "Match2/Audio/Effects/AbilityGet";

		this["ballplus2destroy"] = "Match2/Audio/Effects/BallPlus2Destroy";

		this["ballplus2open"] = "Match2/Audio/Effects/BallPlus2Open";

		this["bigcactusdestroy"] = "Match2/Audio/Effects/BigCactusDestroy";

		this["boxchange"] = "Match2/Audio/Effects/BoxChange";

		this["boxdestroy"] = "Match2/Audio/Effects/BoxDestroy";

		this["boxdestroylanterns"] = "Match2/Audio/Effects/BoxDestroyLanterns";

		this["boxdestroysweets"] = "Match2/Audio/Effects/BoxDestroySweets";

		this["boxofsweetschange"] = "Match2/Audio/Effects/BoxOfSweetsChange";

		this["bubblecreate"] = "Match2/Audio/Effects/BubbleCreate";

		this["bubbledestroy"] = "Match2/Audio/Effects/BubbleDestroy";

		this["butterflieschange"] = "Match2/Audio/Effects/ButterfliesChange";

		this["butterfliesdestroy"] = "Match2/Audio/Effects/ButterfliesDestroy";

		this["cactusdestroy"] = "Match2/Audio/Effects/CactusDestroy";

		this["chaindamage"] = "Match2/Audio/Effects/ChainDamage";

		this["chaindestroy"] = "Match2/Audio/Effects/ChainDestroy";

		this["chocolatedestroy"] = "Match2/Audio/Effects/ChocolateDestroy";

		this["chocolatespread"] = "Match2/Audio/Effects/ChocolateSpread";

		this["colormagnetuse"] = "Match2/Audio/Effects/ColorMagnetUse";

		this["colormagnetuseiteration"] = "Match2/Audio/Effects/ColorMagnetUseIteration";

		this["colormagnetusestart"] = "Match2/Audio/Effects/ColorMagnetUseStart";

		this["colorpumerge"] = "Match2/Audio/Effects/ColorPUMerge";

		this["colorpumergecolorpu"] = "Match2/Audio/Effects/ColorPUMergeColorPU";

		this["colorpuuse"] = "Match2/Audio/Effects/ColorPUUse";

		this["coloredballchange"] = "Match2/Audio/Effects/ColoredBallChange";

		this["coloredcratechange"] = "Match2/Audio/Effects/ColoredCrateChange";

		this["coloredlanternschange"] = "Match2/Audio/Effects/ColoredLanternsChange";

		this["crossfireworksuse"] = "Match2/Audio/Effects/CrossFireworksUse";

		this["cubefall"] = "Match2/Audio/Effects/CubeFall";

		// The match sounds are numbered 1 to 3, so "cubematch" + n resolves only for n from 1 to
		// 3.
		this["cubematch1"] = "Match2/Audio/Effects/CubeMatch1";

		this["cubematch2"] = "Match2/Audio/Effects/CubeMatch2";

		this["cubematch3"] = "Match2/Audio/Effects/CubeMatch3";

		this["cubemerge"] = "Match2/Audio/Effects/CubeMerge";

		this["cubeshuffle"] = "Match2/Audio/Effects/CubeShuffle";

		this["energyflight"] = "Match2/Audio/Effects/EnergyFlight";

		this["fingertap"] = "Match2/Audio/Effects/FingerTap";

		this["generatoraimuse"] = "Match2/Audio/Effects/GeneratorAimUse";

		this["generatorbubbleuse"] = "Match2/Audio/Effects/GeneratorBubbleUse";

		this["goalcomplete"] = "Match2/Audio/Effects/GoalComplete";

		this["hammeruse"] = "Match2/Audio/Effects/HammerUse";

		this["levelabilitycharge"] = "Match2/Audio/Effects/LevelAbilityCharge";

		this["levelabilityuse"] = "Match2/Audio/Effects/LevelAbilityUse";

		this["linepumakeruse"] = "Match2/Audio/Effects/LinePUMakerUse";

		this["linepumergelinepu"] = "Match2/Audio/Effects/LinePUMergeLinePU";

		this["linepuuse"] = "Match2/Audio/Effects/LinePUUse";

		this["messagenew"] = "Match2/Audio/Effects/MessageNew";

		this["messagesend"] = "Match2/Audio/Effects/MessageSend";

		this["pumerge"] = "Match2/Audio/Effects/PUMerge";

		this["pearlchange"] = "Match2/Audio/Effects/PearlChange";

		this["pearldestroy"] = "Match2/Audio/Effects/PearlDestroy";

		this["radialpufuze"] = "Match2/Audio/Effects/RadialPUFuze";

		this["radialpumergelinepu"] = "Match2/Audio/Effects/RadialPUMergeLinePU";

		this["radialpumergeradialpu"] = "Match2/Audio/Effects/RadialPUMergeRadialPU";

		this["radialpuuse"] = "Match2/Audio/Effects/RadialPUUse";

		this["requestsend"] = "Match2/Audio/Effects/RequestSend";

		this["rewardshow"] = "Match2/Audio/Effects/RewardShow";

		this["sandchange"] = "Match2/Audio/Effects/SandChange";

		this["sanddestroy"] = "Match2/Audio/Effects/SandDestroy";

		this["sandlanding"] = "Match2/Audio/Effects/SandLanding";

		this["skylanterndestroy"] = "Match2/Audio/Effects/SkyLanternDestroy";

		this["souvenirballdestroy"] = "Match2/Audio/Effects/SouvenirBallDestroy";

		this["teleportout"] = "Match2/Audio/Effects/TeleportOut";

		this["ufodestroy"] = "Match2/Audio/Effects/UFODestroy";

		this["ufoflight"] = "Match2/Audio/Effects/UFOFlight";

		this["wrongmove"] = "Match2/Audio/Effects/WrongMove";

		// These sounds come from a separate "EffectsOverrideByTime" folder. Their keys do not show
		// that folder, so the folder difference is visible only in the returned path.
		this["powerupcreate"] = "Match2/Audio/EffectsOverrideByTime/PowerUpCreate";

		this["powerupflight"] = "Match2/Audio/EffectsOverrideByTime/PowerUpFlight";

		this["targethit"] = "Match2/Audio/EffectsOverrideByTime/TargetHit";

		this["targethitcactus"] = "Match2/Audio/EffectsOverrideByTime/TargetHitCactus";

		this["targethitcrab"] = "Match2/Audio/EffectsOverrideByTime/TargetHitCrab";

		// This is the only entry under "Gui". The value has three segments, and the key keeps the
		// underscore from "Progress_Loading".
		this["progress_loading"] = "Gui/ImagePreloader/Progress_Loading";

		this["tutorialarrowview"] = "Tutorial/TutorialArrowView";

		this["tutorialblocker"] = "Tutorial/TutorialBlocker";

		this["tutorialcircleview"] = "Tutorial/TutorialCircleView";

		this["tutorialelementsview"] = "Tutorial/TutorialElementsView";

		this["tutorialslidearrowview"] = "Tutorial/TutorialSlideArrowView";

		// This effect sits directly under Match2, not under Match2/Elements. Because keys ignore
		// folders, callers still reach it as "spawnbonuseffect".
		this["spawnbonuseffect"] = "Match2/SpawnBonusEffect";

		// Like the first three entries, these have a single-segment path, so key and value differ
		// only in letter case.
		this["uifakestorecanvas"] = "UIFakeStoreCanvas";

		this["privacypolicynative"] = "PrivacyPolicyNative";

		// The last two entries come from a separate top-level folder. After this line the
		// constructor has made all 466 assignments, which fills the capacity set in the base call
		// exactly.
		this["alertcallbackhandler"] = "PaperPlaneTools/Alert/AlertCallbackHandler";

		this["rateboxprefab"] = "PaperPlaneTools/RateBox/RateBoxPrefab";

	}

}
