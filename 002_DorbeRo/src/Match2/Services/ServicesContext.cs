/*
 * Builds and owns one instance of each game service, keyed by type in a dictionary. Initialize
 * runs in three phases: install the default services, let a subclass swap some of them through
 * ReplaceNestedServices, then hand the context and this container to each stored service's
 * InitializeObject. The container is passed in so services can look each other up, and every one
 * is already stored before any is initialized. Callers reach services through GetService or the
 * typed properties, and each access is a fresh dictionary lookup. Dispose disposes every stored
 * service and empties the dictionary, after which every lookup returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Services
{
    public class ServicesContext
    {
        /// <summary>
        /// The key is the type a service was installed under, which need not be the runtime type of
        /// the stored instance, because ReplaceService stores a TNEW object under TOLD's key.
        /// </summary>
        private readonly Dictionary<Type, BaseService> _servicesDict = new Dictionary<Type, BaseService>();

        public ServicesContext() { }

        /// <summary>
        /// Starts false and is set true only at the end of Dispose.
        /// </summary>
        public bool IsDisposed { get; private set; }

        // Установка всех сервисов
        public void Initialize(Contexts contexts)
        {
            // Each call stores one instance under its type parameter. Installing a type a second
            // time would overwrite the earlier entry, so only the last instance would be kept.
            InstallService<OverlayService>();
            InstallService<PrefabServices>();
            // Stores the existing singleton instead of creating a new object. The same applies to
            // LevelControllerService, LevelConfigService and StartPowerUpsService, so Dispose also
            // disposes these shared instances.
            InstallService<SpriteServices>(SpriteServices.Instance);
            InstallService<ItemViewsService>();
            InstallService<ParticleViewsService>();
            InstallService<ItemEntityService>();
            InstallService<MatchService>();
            InstallService<FillBoardService>();
            InstallService<GameBoardConfigService>();
            InstallService<TimerService>();
            InstallService<TaskService>();
            InstallService<FindMergeCombination>();
            InstallService<ApplicationBehaviourService>();
            InstallService<LevelControllerService>(LevelControllerService.Instance);
            InstallService<LevelConfigService>(LevelConfigService.Instance);
            InstallService<RoteteRocketService>();
            InstallService<ChocolateService>();
            InstallService<ClayValidationService>();
            InstallService<AbilityService>();
            InstallService<CubePossibleMatchesService>();
            InstallService<FieldBoarderServices>();
            InstallService<RandomServices>();
            InstallService<GameBoardEventsServices>();
            InstallService<LevelAbilityService>();
            InstallService<GameBoardService>();
            InstallService<TutorialServices>();
            InstallService<StartPowerUpsService>(StartPowerUpsService.Instance);
            InstallService<RestartService>();
            InstallService<Match2FinalizationServices>();
            InstallService<GoalService>();
            InstallService<OldGradationService>();
            InstallService<GeneratorService>();
            InstallService<MergePowerUp>();
            InstallService<TeleportService>();
            InstallService<DropDownService>();
            InstallService<EmptyCellService>();
            InstallService<WallService>();
            InstallService<PrefabViewsService>();
            InstallService<ExtendedActionSevices>();

            InstallService<SoundService>();
            InstallService<Assets.Sources.Match2.Services.LevelContinuousActivationElementsService.LevelContinuousActivatedPowerUpsService>();

            // Runs after every default is installed, so a subclass's swaps replace the defaults,
            // and before initialization, so only the final instances receive InitializeObject.
            ReplaceNestedServices();

            // Initialization waits until the dictionary is complete. This lets a service's
            // InitializeObject look up any other installed service through the container it
            // receives.
            foreach (var service in _servicesDict.Values)
            {
                service.InitializeObject(contexts, this);
            }
        }

        /// <summary>
        /// Hook for subclasses. The base version changes nothing, so the defaults stay.
        /// </summary>
        protected virtual void ReplaceNestedServices() { }

        private void InstallService<T>() where T : BaseService
        {
            var type = typeof(T);
            // Activator.CreateInstance<T> needs a public parameterless constructor and throws if T
            // lacks one.
            var serviceInstance = Activator.CreateInstance<T>();

            if (_servicesDict.ContainsKey(type))
            {
                _servicesDict[type] = serviceInstance;
            }
            else
            {
                _servicesDict.Add(type, serviceInstance);
            }
        }

        /// <summary>
        /// Stores an instance built elsewhere, such as a singleton, under T's key, replacing any
        /// entry already there.
        /// </summary>
        private void InstallService<T>(BaseService serviceInstance)
        {
            var type = typeof(T);
            if (_servicesDict.ContainsKey(type))
            {
                _servicesDict[type] = serviceInstance;
            }
            else
            {
                _servicesDict.Add(type, serviceInstance);
            }
        }

        /// <summary>
        /// Stores a new TNEW under TOLD's key, or adds the key if it was absent. Lookups by TOLD
        /// cast the stored object to TOLD, so TNEW must derive from TOLD or GetService&lt;TOLD&gt;
        /// throws InvalidCastException.
        /// </summary>
        protected void ReplaceService<TOLD, TNEW>() where TOLD : BaseService where TNEW : BaseService
        {
            _servicesDict[typeof(TOLD)] = Activator.CreateInstance<TNEW>();
        }

        /// <summary>
        /// Disposes each stored service, then clears the dictionary so the disposed objects can no
        /// longer be fetched.
        /// </summary>
        public void Dispose()
        {
            foreach (var service in _servicesDict.Values)
            {
                service.Dispose();
            }
            _servicesDict.Clear();
            IsDisposed = true;
        }

        /// <summary>
        /// Returns null when nothing is installed under T. Otherwise it casts the stored object to
        /// T, even when the object was stored by ReplaceService.
        /// </summary>
        public T GetService<T>() where T : BaseService
        {
            var type = typeof(T);
            if (_servicesDict.ContainsKey(type))
            {
                return (T)_servicesDict[typeof(T)];
            }

            return null;
        }

        #region Properties for each services

        /// <summary>
        /// Each property below is a shortcut for GetService of its type and returns null when that
        /// type is not installed.
        /// </summary>
        public OverlayService OverlayService { get { return GetService<OverlayService>(); } }

        public Assets.Sources.Match2.Services.LevelContinuousActivationElementsService.LevelContinuousActivatedPowerUpsService LevelContinuousActivatedPowerUpsService { get { return GetService<Assets.Sources.Match2.Services.LevelContinuousActivationElementsService.LevelContinuousActivatedPowerUpsService>(); } }

        public SoundService SoundService { get { return GetService<SoundService>(); } }

        public PrefabViewsService PrefabViews { get { return GetService<PrefabViewsService>(); } }

        public WallService WallService { get { return GetService<WallService>(); } }

        public EmptyCellService EmptyCell { get { return GetService<EmptyCellService>(); } }

        public DropDownService DropDownService { get { return GetService<DropDownService>(); } }

        public TeleportService TeleportService { get { return GetService<TeleportService>(); } }

        public MergePowerUp MergePowerUp { get { return GetService<MergePowerUp>(); } }

        public GeneratorService GeneratorService { get { return GetService<GeneratorService>(); } }

        public OldGradationService OldGradation { get { return GetService<OldGradationService>(); } }

        public GoalService GoalService { get { return GetService<GoalService>(); } }

        public Match2FinalizationServices Match2Finalization { get { return GetService<Match2FinalizationServices>(); } }

        public RestartService RestartService { get { return GetService<RestartService>(); } }

        public TutorialServices Tutorial { get { return GetService<TutorialServices>(); } }

        public StartPowerUpsService StartPowerUps { get { return GetService<StartPowerUpsService>(); } }

        public GameBoardService GameBoard { get { return GetService<GameBoardService>(); } }

        public LevelAbilityService LevelAbility { get { return GetService<LevelAbilityService>(); } }

        public GameBoardEventsServices GameBoardEvents { get { return GetService<GameBoardEventsServices>(); } }

        public RandomServices RandomService { get { return GetService<RandomServices>(); } }

        public FieldBoarderServices FieldFieldBorder { get { return GetService<FieldBoarderServices>(); } }

        public CubePossibleMatchesService CubePossibleMatchesService { get { return GetService<CubePossibleMatchesService>(); } }

        public AbilityService AbilityService { get { return GetService<AbilityService>(); } }

        public ClayValidationService ClayValidationService { get { return GetService<ClayValidationService>(); } }

        public RoteteRocketService RoteteRocket { get { return GetService<RoteteRocketService>(); } }

        public LevelConfigService LevelConfig { get { return GetService<LevelConfigService>(); } }

        public LevelControllerService LevelController { get { return GetService<LevelControllerService>(); } }

        public ActionSevices Action { get { return GetService<ActionSevices>(); } }

        public ApplicationBehaviourService ApplicationBehaviour { get { return GetService<ApplicationBehaviourService>(); } }

        public FindMergeCombination FindMergeCombination { get { return GetService<FindMergeCombination>(); } }

        public PrefabServices Prefab { get { return GetService<PrefabServices>(); } }

        public SpriteServices Sprite { get { return GetService<SpriteServices>(); } }

        public ItemViewsService ItemViews { get { return GetService<ItemViewsService>(); } }

        public ParticleViewsService ParticleViews { get { return GetService<ParticleViewsService>(); } }

        public ItemEntityService ItemEntity { get { return GetService<ItemEntityService>(); } }

        public MatchService Match { get { return GetService<MatchService>(); } }

        public FillBoardService FillBoard { get { return GetService<FillBoardService>(); } }

        public GameBoardConfigService BoardConfig { get { return GetService<GameBoardConfigService>(); } }

        public TimerService Timer { get { return GetService<TimerService>(); } }

        public TaskService Task { get { return GetService<TaskService>(); } }
        public ChocolateService ChocolateService { get { return GetService<ChocolateService>(); } }
        #endregion Properties for each services
    }
}
