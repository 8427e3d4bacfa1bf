/*
 * Connects the TopScores feature to the app lifecycle. Init registers a new model, the command
 * instances that ReflectionExtensions builds for AbstractTopScoresCommand, and a repository in
 * DependencyInjector; it then subscribes to five events and loads the model state. Each event
 * handler resolves its command when the event arrives and passes the event on. DeInit
 * unsubscribes, and both pause and quit submit the last-seen date.
 */
using System;
using Events;
using UnityEngine;

namespace TopScores
{
	public class TopScoresManager : BaseManager
	{
		public override void Init()
		{
			base.Init();
			// Registration must come before subscribing and before the initial command, because
			// handlers and LoadModelStateCommand are resolved from DependencyInjector.
			ResolveDependencies();
			SubscribeToEvents();
			ExecutInitialCommands();
			IsInit = true;

			Debug.Log("[TSEvent] Init successful!");
		}

		public override void DeInit()
		{
			IsInit = false;
			base.DeInit();
			UnsubscribeFromEvents();
		}

		public override void RegisterAppQuit()
		{
			base.RegisterAppQuit();
			DependencyInjector.Resolve<SubmitLastSeenDateCommand>().Execute();
		}

		public override void RegisterAppPause(bool pauseStatus)
		{
			base.RegisterAppPause(pauseStatus);
			// pauseStatus is not checked, so both pausing and resuming save the date.
			DependencyInjector.Resolve<SubmitLastSeenDateCommand>().Execute();
		}

		void ResolveDependencies()
		{
			// Each Init installs a new TopScoresModel, so model state from an earlier Init is not
			// carried over.
			DependencyInjector.ReplaceComponent<ITopScoresModel>(new TopScoresModel());
			var commands = ReflectionExtensions.CreateAbstractClassImplementations<AbstractTopScoresCommand>();
			foreach (var type in commands.Keys)
			{
				DependencyInjector.ReplaceComponent(commands[type]);
			}
			DependencyInjector.ReplaceComponent<ITopScoresRepository>(new TopScoresRepository());
		}

		void SubscribeToEvents()
		{
			EventBus.Subscribe<LevelCompletedEvent>(OnLevelCompletedCallback);
			EventBus.Subscribe<SceneLoadedEvent>(OnSceneLoadedCallback);
			EventBus.Subscribe<StartFlowStateDoneEvent>(OnStartFlowDoneCallback);
			EventBus.Subscribe<TopScoresCollectRewardEvent>(OnTopScoresCollectRewardCallback);
			EventBus.Subscribe<NickNameChangedEvent>(OnNickNameChangedCallback);
		}

		void UnsubscribeFromEvents()
		{
			EventBus.Unsubscribe<LevelCompletedEvent>(OnLevelCompletedCallback);
			EventBus.Unsubscribe<SceneLoadedEvent>(OnSceneLoadedCallback);
			EventBus.Unsubscribe<StartFlowStateDoneEvent>(OnStartFlowDoneCallback);
			EventBus.Unsubscribe<TopScoresCollectRewardEvent>(OnTopScoresCollectRewardCallback);
			EventBus.Unsubscribe<NickNameChangedEvent>(OnNickNameChangedCallback);
		}

		void ExecutInitialCommands()
		{
			DependencyInjector.Resolve<LoadModelStateCommand>().Execute();
		}

		void OnLevelCompletedCallback(EventBus.Event evnt)
		{
			DependencyInjector.Resolve<SubmitEventProgressCommand>().Execute(evnt);
		}
		
		void OnSceneLoadedCallback(EventBus.Event evnt)
		{
			DependencyInjector.Resolve<CheckStartFlowStateCommand>().Execute(evnt);
		}

		void OnStartFlowDoneCallback(EventBus.Event evnt)
		{
			DependencyInjector.Resolve<HandleStartFlowStateDoneCommand>().Execute(evnt);
		}

		void OnTopScoresCollectRewardCallback(EventBus.Event evnt)
		{
			// The event is not passed on; ReceiveRewardCommand runs with no args.
			DependencyInjector.Resolve<ReceiveRewardCommand>().Execute();
		}

		void OnNickNameChangedCallback(EventBus.Event evnt)
		{
			DependencyInjector.Resolve<SubmitNickNameCommand>().Execute(evnt);
		}
	}
}
