/*
 * Fills the context passed to Extend with the game's managers, one Install call per object. Each
 * object is either a manager created directly with new or a Link whose two type arguments pair an
 * implementation class with an interface. The calls run in a fixed sequence. A first block, marked
 * UPPER, covers analytics, storage, networking, audio, level data, processors, bundles, purchasing
 * and notifications. A second block, marked LOWER, covers map, lives, tutorials, shop, state
 * flows, social, ads and clans. The extension has no fields, so everything it creates ends up in
 * the context.
 */
using System;
using Base.Managers;
using Context;
using DefaultNamespace;
using Match2.Managers;
using B.CloudKit;
using ClanSystem;
using Traveling.HillClimb;
using Traveling.Managers;
using Traveling.Managers.Map;
using Traveling.Managers.Tutorials;
using UnityEngine;
using UnityEngine.Purchasing;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.CloudKit;
using DorbeRo.Managers.Consent;
using DorbeRo.Managers.GuruTraff;
using DorbeRo.Managers.LocalNotifications;
using DorbeRo.Managers.Purchasing;
using DorbeRo.Managers.SocialServiceConnection;
using DorbeRo.Managers.SocialServiceConnection.Facebook;
using DorbeRo.Processors;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.Traveling.TreasureChest;
using Dorbero.Managers.Fade;

namespace DorbeRo.Extensions
{
    /// <summary>
    /// Dorbero manager extension.
    /// </summary>
    public sealed class TravelingBlastManagerExtension : IExtension
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DorbeRo.Extensions.TravelingBlastManagerExtension"/> class.
        /// </summary>
        public TravelingBlastManagerExtension()
        {
        }

        /// <summary>
        /// Install the specified context.
        /// </summary>
        /// <param name="context">context.</param>
        public void Extend(IContext context)
        {
            /********** UPPER ***********/

            context.Install(new ExitManager());

            // This is the first Link in the sequence, placed right after ExitManager. Every Link
            // below uses the same argument order: implementation class first, then the interface
            // it is paired with.
            context.Install(new Link<ManageableTaskScheduler, IManageableTaskScheduler>());

            // The analytics group is eight Link pairs whose names differ only by prefix. A
            // tutorial analytics manager follows them without an interface pair.
            context.Install(new Link<AnalyticManager, IAnalyticManager>());
            context.Install(new Link<FBAnalyticManager, IFBAnalyticsManager>());
			context.Install(new Link<AFAnalyticManager, IAFAnalyticManager>());
            context.Install(new Link<Match2AnalyticsManager, IMatch2AnalyticsManager>());
            context.Install(new Link<DTDAnalyticManager, IDTDAnalyticManager>());
            context.Install(new Link<GuruTraffAnalyticManager, IGuruTraffAnalyticManager>());
            context.Install(new Link<BOAnalyticManager, IBOAnalyticManager>());
            context.Install(new Link<FireBaseAnalyticManager, IFireBaseAnalyticManager>());
            // This one is installed as a bare instance, unlike its neighbours, so no interface is
            // named for it here.
            context.Install(new TutorialAnalyticsManager());

            // Crypto, local data, save, network, localization, player prefs, requests, audio and
            // sound are installed together, with the crypto manager ahead of the local-data and
            // save managers in the sequence.
            context.Install(new Link<CryptoManager, ICryptoManager>());
            context.Install(new Link<LocalDataManager, ILocalDataManager>());
            context.Install(new Link<SaveManager, ISaveManager>());
            context.Install(new Link<NetworkManager, INetworkManager>());
            context.Install(new Link<TBLocalizationManager, ITBLocalizationManager>());
            context.Install(new Link<PlayerPrefsManager, IPlayerPrefsManager>());
            context.Install(new Link<RequestManager, IRequestManager>());
            // The namespace is written out because MVC.Managers is not among this file's using
            // directives.
            context.Install(new Link<MVC.Managers.AudioManager, MVC.Managers.IAudioManager>());
            context.Install(new Link<SoundManager, ISoundManager>());

            // Both types are spelled out in full. This takes the implementation from
            // DorbeRo.Managers and the interface from Base.Managers, even though both namespaces
            // are imported above.
            context.Install(new Link<DorbeRo.Managers.GameStateManager, Base.Managers.IGameStateManager>());
            context.Install(new Link<LoadPrefabHelpManager, ILoadPrefabHelpManager>());
            context.Install(new Link<LevelConfigManager, ILevelConfigManager>());
            context.Install(new Link<Match2Bridge, IMatch2Bridge>());
            context.Install(new Link<LevelConfigurationManager, ILevelConfigurationManager>());

            // PreloaderManager goes in as a plain instance rather than a Link, like the processor
            // objects that follow.
            context.Install(new PreloaderManager());

            // Five processor objects are installed in a row, and the context receives them in
            // exactly this order.
            context.Install(new SerializableProcessorManager());
            context.Install(new LoseWarningManagersProcessor());
            context.Install(new EarlyInitializeManagersProcessor());
            context.Install(new InitializeManagersProcessor());
            context.Install(new EventManagersProcessor());


            // Bundle loading, purchasing, local notifications and the request parameter helper
            // close the first block, each as a plain instance.
            context.Install(new LoadBundlesController());
            context.Install(new PurchasingManager());
            context.Install(new LocalNotificationsManager());
            context.Install(new RequestParameterHelper());
            /*********LOWER********/

            context.Install(new CSClanManager());
            // The map group runs from meta and progress through nodes, node rendering, animation,
            // pooling and episode views to MapManager itself, followed by DDAManager.
            context.Install(new Link<MapMetaManager, IMapMetaManager>());
            
            context.Install(new Link<MapProgressManager, IMapProgressManager>());
            // The traveling-specific node and node-render classes are paired with the general
            // IMapNodeManager and IMapNodeRenderManager interfaces.
            context.Install(new Link<TravelingMapNodeManager, IMapNodeManager>());
            context.Install(new Link<TravelingMapNodeRenderManager, IMapNodeRenderManager>());
            context.Install(new Link<MapAnimationManager, IMapAnimationManager>());
            context.Install(new Link<MapPoolManager, IMapPoolManager>());
            context.Install(new Link<MapEpisodeViewsManager, IMapEpisodeViewsManager>());
            context.Install(new Link<MapManager, IMapManager>());
            context.Install(new Link<DDAManager, IDDAManager>());

            // These are feature managers. LivesManager and HillClimbLivesManager are separate
            // pairs, each with its own interface.
            context.Install(new Link<QuickTipManager, IQuickTipManager>());
            context.Install(new Link<CDNManager, ICDNManager>());
            context.Install(new Link<TravelingTreasureChestManager, ITreasureChestManager>());
            context.Install(new Link<TravelingCrownRushManager, ICrownRushManager>());
            context.Install(new Link<LivesManager, ILivesManager>());
            context.Install(new Link<HillClimbLivesManager, IHillClimbLivesManager>());
            context.Install(new Link<HillClimbManager, IHillClimbManager>());
            // SettingsManager is paired with ISettings, the one interface in this group without a
            // Manager suffix.
            context.Install(new Link<SettingsManager, ISettings>());
            context.Install(new Link<WheelOfFortuneManager, IWheelOfFortuneManager>());
            context.Install(new Link<MapTutorialManager, IMapTutorialManager>());
            context.Install(new Link<GameTutorialManager, IGameTutorialManager>());
            context.Install(new Link<LastLevelResultManager, ILastLevelResultManager>());
            context.Install(new Link<ABTestManager, IABTestManager>());
            context.Install(new Link<StarChestManager, IStarChestManager>());
            context.Install(new Link<TopScoresManager, ITopScoresManager>());
            context.Install(new Link<SocialManager, ISocialManager>());
            context.Install(new Link<GameManager, IGameManager>());
            context.Install(new Link<BankManager, IBankManager>());
            context.Install(new Link<InventoryManager, IInventoryManager>());
            context.Install(new Link<IdentityManager, IIdentityManager>());
            // There are four state-flow managers (initialization, main, game and hill-climb), each
            // installed with its own interface.
            context.Install(new Link<InitializationStateFlowManager, IInitializationStateFlowManager>());
            context.Install(new Link<MainStateFlowManager, IMainStateFlowManager>());
            context.Install(new Link<GameStateFlowManager, IGameStateFlowManager>());
            context.Install(new Link<HillClimbStateFlowManager, IHillClimbStateFlowManager>());

            // Shop, runtime save, cameras, player, initial flow, animation settings, info points,
            // selected point and postcards are installed as Link pairs.
            context.Install(new Link<CoinsShopManager, ICoinsShopManager>());
            context.Install(new Link<RuntimeSaveManager, IRuntimeSaveManager>());
            context.Install(new Link<CamerasManager, ICamerasManager>());
            context.Install(new Link<PlayerManager, IPlayerManager>());
            context.Install(new Link<InitialFlowManager, IInitialFlowManager>());
            context.Install(new Link<AnimationSettingsManager, IAnimationSettingsManager>());
            context.Install(new Link<InfoPointsManager, IInfoPointsManager>());
            context.Install(new Link<SelectedPointManager, ISelectedPointManager>());
            context.Install(new Link<PostcardManager, IPostcardManager>());

            // The full namespace is given because it is not imported in this file. InputService is
            // installed as a plain instance, not a Link.
            context.Install(new BaseProject.Assets.Scripts.Base.UI.Components.Services.InputService());
            context.Install(new LoadingManager());

            // Face Book Manager
            context.Install(new Link<FacebookManager, ISocialServiceConnection>());

            context.Install(new Link<ConflictManager, IConflictManager>());

            // The global:: prefix makes the name resolve from the root namespace instead of
            // relative to DorbeRo.Extensions.
            context.Install(new Link<global::DorbeRo.Hint.HintManager, global::DorbeRo.Hint.IHintManager>());

            // Fade Manager
            context.Install(new Link<FadeManager, IFadeManager>());

            // The global:: prefix makes the name resolve from the root namespace instead of
            // relative to DorbeRo.Extensions.
            context.Install(new Link<global::Traveling.Managers.Tutorials.TutorialCleanupManager, ITutorialCleanupManager>());

            context.Install(new Link<SpriteDataBaseManager, ISpriteDataBaseManager>());

            context.Install(new Link<PromoPackManager, IPromoPackManager>());

            // Ads Manager
            context.Install(new Link<AdsManager, IAdsManager>());

            context.Install(new Link<SystemRewardManager, ISystemRewardManager>());

            // CSClanManager was already installed as a plain instance at the start of the second
            // block. This Link pairs the class with IClanManager, and because each line uses new,
            // the context receives two separate CSClanManager objects.
            context.Install(new Link<CSClanManager, IClanManager>());

            // This is the last install in Extend.
            context.Install(new Link<ServerDictionaryManager, IServerDictionaryManager>());
        }
    }
}
