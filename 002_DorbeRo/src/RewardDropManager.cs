/*
 * Wires reward-drop handling into the manager lifecycle. Init registers a fresh model and an
 * instance of each reward-drop command subclass in the dependency injector, then subscribes to the
 * two reward events. DeInit unsubscribes. Each callback resolves its command when the event
 * arrives and passes the event on to it.
 */
using System;
using UnityEngine;

public class RewardDropManager : BaseManager
{
    public override void Init()
    {
        base.Init();

        // Registration comes before subscribing, so the callbacks can resolve their commands.
        ResolveDependencies();
        SubscribeToEvents();
    }

    public override void DeInit()
    {
        base.DeInit();

        UnsubscribeFromEvents();
    }

    private void ResolveDependencies()
    {
        // Models
        DependencyInjector.ReplaceComponent<IRewardDropModel>(new RewardDropModel());


        // Commands
        var commandImplementations = ReflectionExtensions.CreateAbstractClassImplementations<AbstractRewardDropCommand>();
        foreach (var type in commandImplementations.Keys)
        {
            DependencyInjector.ReplaceComponent(commandImplementations[type]);
        }
    }

    private void SubscribeToEvents()
    {
        EventBus.Subscribe<Events.RewardDropEvent>(OnRewardDropCallback);
        EventBus.Subscribe<Events.RewardsDroppedEvent> (OnRewardsDroppedCallback);
    }

    private void UnsubscribeFromEvents()
    {
        EventBus.Unsubscribe<Events.RewardDropEvent>(OnRewardDropCallback);
        EventBus.Unsubscribe<Events.RewardsDroppedEvent>(OnRewardsDroppedCallback);
    }

    #region Event Callbacks

    private void OnRewardDropCallback(EventBus.Event eventObject)
    {
        // The command is resolved on each call, so it uses whatever instance is registered at that
        // moment.
        DependencyInjector.Resolve<RewardDropCommand>().Execute(eventObject);
    }
    private void OnRewardsDroppedCallback(EventBus.Event evnt)
    {
        DependencyInjector.Resolve<Events.RewardsDroppedCommand>().Execute(evnt);
    }

    #endregion
}
