/*
 * Unity MonoBehaviour that boots and tears down the Match2 Entitas world. Awake stores the static
 * Instance and runs InitializedMatch2, which builds services from the shared contexts, wires the
 * timer and application behaviours, initializes the event hubs, then creates and initializes the
 * input and game-board system features. Update executes those systems each frame while they exist.
 * Dispose and CleanupSystem deactivate reactive systems, run cleanup, drop the systems and clear
 * both contexts' pools and entities; RestartSystem rebuilds services and systems and reuses the
 * behaviours already added to the GameObject.
 */
using Entitas;
using MVC;
using UnityEngine;

namespace Match2 {
public class Match2StartBehaviour : MonoBehaviour
{
    protected Services.ServicesContext Services { get; private set; }

    private Feature _feature;
    protected Systems _systems;
    protected Contexts _contexts;

    public static Match2StartBehaviour Instance;

    /// <summary>
    /// Input systems are added before game-board systems, so each Execute runs input handling
    /// first.
    /// </summary>
    private Systems CreateSystems(Contexts contexts, Services.ServicesContext services) {
        _feature = new Feature("System");

        return _feature
            .Add(new System.InputSystemsContexts(contexts, services))
            .Add(new System.GameBoardSystemsContext(contexts, services))
            ;
    }

    private void InitializeServices() {
        Services = CreateServicesContextInstance();
        Services.Initialize(_contexts);
    }

    protected virtual void Start()
    {
        Log.Info(Channel.Info, "Start Match2");
    }

    protected virtual void Awake()
    {
        Instance = this;
        InitializedMatch2();
    }

    protected virtual void Update()
    {
        // Update does nothing before initialization, or after Dispose or CleanupSystem has set
        // _systems to null.
        if (_systems != null)
            _systems.Execute();
    }

    /// <summary>
    /// Services are created before the behaviours and event hubs receive them, and systems are
    /// created last so they are built from initialized services.
    /// </summary>
    public virtual void InitializedMatch2() {
        Match2LoggerExtension.Match2Init();

        _contexts = Contexts.sharedInstance;
        InitializeServices();
        InitMatch2BehaviourServices();
        Match2Events.Init(Services);
        Match2AnalyticsEvents.Init(Services);
        _systems = CreateSystems(_contexts, Services);
        _systems.Initialize();
        Services.LevelController.IsActiveMatch2(true);
    }

    protected virtual Services.ServicesContext CreateServicesContextInstance()
    {
        return new Services.ServicesContext();
    }

    protected void InitMatch2BehaviourServices()
    {
        gameObject.AddComponent<global::Unity.Behaviours.UnityTickBehaviour>().Initialize(Services.Timer);
        gameObject.AddComponent<global::Unity.Behaviours.UnityApplicationBehaviour>()
            .Initialize(Services.ApplicationBehaviour);
    }

    /// <summary>
    /// When Dispose returns early because systems are already null, CleanupSystem still clears
    /// pools and destroys entities in both contexts.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Dispose();
        CleanupSystem();
    }

    /// <summary>
    /// Any exception during shutdown is caught and logged as a warning instead of propagating.
    /// </summary>
    protected virtual void OnApplicationQuit()
    {
        try
        {
            if (Services != null)
            {
                Dispose();
                Services.ApplicationBehaviour.OnQuit();
            }
        }
        catch
        {
            Log.Warning(Channel.Warning,
                "[GameController] OnApplicationQuit: method worked when the services is not created");
        }
    }

    /// <summary>
    /// Unlike InitializedMatch2 this uses GetComponent, so it expects the tick and application
    /// behaviours to be on the GameObject already.
    /// </summary>
    public void RestartSystem() {
        _contexts = Contexts.sharedInstance;
        InitializeServices();
        Match2Events.Init(Services);
        _systems = CreateSystems(_contexts, Services);
        _systems.Initialize();
        gameObject.GetComponent<global::Unity.Behaviours.UnityTickBehaviour>().Initialize(Services.Timer);
        gameObject.GetComponent<global::Unity.Behaviours.UnityApplicationBehaviour>().Initialize(Services.ApplicationBehaviour);
        Services.LevelController.IsActiveMatch2(true);
    }

    public void CleanupSystem() {
        if (_systems != null)
        {
            _systems.DeactivateReactiveSystems();
            _systems.Cleanup();
        }

        _systems = null;
        _contexts.game.ClearComponentPools();
        _contexts.input.ClearComponentPools();
        _contexts.game.DestroyAllEntities();
        _contexts.input.DestroyAllEntities();
    }

    /// <summary>
    /// Returns early when systems are null, so the event-hub and Services disposal run at most once
    /// per initialization.
    /// </summary>
    public void Dispose() {
        if (_systems == null)
            return;

        Match2Events.Dispose();
        Match2AnalyticsEvents.Dispose();
        
        if (_systems != null) {
            _systems.DeactivateReactiveSystems();
            _systems.Cleanup();
        }

        Services.Dispose();
        _systems = null;
        _contexts.game.ClearComponentPools();
        _contexts.input.ClearComponentPools();
        _contexts.game.DestroyAllEntities();
        _contexts.input.DestroyAllEntities();
    }
}
}
