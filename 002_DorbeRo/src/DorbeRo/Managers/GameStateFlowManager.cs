/*
 * Runs a match-2 level's lifecycle on the base state machine. Load sets Initialize, and the
 * handlers advance mostly with State + 1, so the chain follows the declaration order of
 * GameFlowStates. The steps set up Match2, validate quick tips, hide loading through an async task
 * sequence, open the goals window, and then stop at Idle. UnLoad starts the Dispose step, which
 * tears Match2 down and moves on to Disposed.
 */
using System;
using Base.Managers;
using Injection;
using Match2;
using Match2.Managers;
using Tasks;
using Traveling.Enumerators;
using Traveling.Match2.Services;
using Traveling.Match2.Utils;
using Traveling.Visual.View;
using DorbeRo.Managers.Flow;

namespace DorbeRo.Managers
{
    public sealed class GameStateFlowManager : AbstractStateFlowManager<GameFlowStates>, IGameStateFlowManager
    {
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private Match2Manager _match2Manager;
        [Inject] private IManageableTaskScheduler _taskScheduler;
        [Inject] private IInjector _injector;
        [Inject] private IQuickTipManager _quickTipManager;

        /// <summary>
        /// Explicit interface members forward to the base event and property, so interface callers
        /// see the same subscriptions and state.
        /// </summary>
        event Action<GameFlowStates> IGameStateFlowManager.OnStateChangedEvent
        {
            add { OnStateChangedEvent += value; }
            remove { OnStateChangedEvent -= value; }
        }

        GameFlowStates IGameStateFlowManager.State
        {
            get { return State; }
        }

        public override void Load()
        {
            State = GameFlowStates.Initialize;
        }

        public override void UnLoad()
        {
            State = GameFlowStates.Dispose;
        }

        protected override void MapStates()
        {
            Map(GameFlowStates.Initialize, FlowInitialize);
            Map(GameFlowStates.Initialized, FlowInitialized);
            Map(GameFlowStates.ValidateQuickTip, ValidateQuickTip);
            Map(GameFlowStates.HideLoading, HideLoading);
            Map(GameFlowStates.ShowGoals, ShowGoals);
            Map(GameFlowStates.Idle, FlowIdle);
            Map(GameFlowStates.Dispose, FlowDispose);
            Map(GameFlowStates.Disposed, FlowDisposed);
        }

        private void FlowInitialize()
        {
            _match2Manager.SetupMatch2();
            State = GameFlowStates.Initialized;
        }

        private void FlowInitialized()
        {
            // Because the setter runs the next handler at once, synchronous steps cascade inside
            // one call; this step only advances.
            State = State + 1;
        }

        private void ValidateQuickTip()
        {
            _quickTipManager.ValidateAvailability();
            State = State + 1;
        }

        private void HideLoading()
        {
            // Waits half a second, then runs the hide-loading task with its 0.5 argument. The flow
            // resumes only when the whole sequence completes.
            var builder = new TaskSequenceBuilder();
            builder.Add(new TimerAsyncTaskBase(0.5f, 0f));
            builder.Add(new HideLoadingAsyncTask(_injector, 0.5f));
            var hideLoadingTask = builder.Build();

            hideLoadingTask.Complete += OnHideLoadingDoneCallback;
            _taskScheduler.ExecuteImmediately(hideLoadingTask);
        }

        private void OnHideLoadingDoneCallback(ITask task)
        {
            // Unsubscribes before advancing so the handler is detached from the finished task.
            task.Complete -= OnHideLoadingDoneCallback;
            State = State + 1;
        }

        private void ShowGoals()
        {
            _match2Manager.OpenGoalsWindow();
            State = State + 1;
        }

        /// <summary>
        /// Idle sets no state, so the chain stops here until UnLoad.
        /// </summary>
        private void FlowIdle()
        {
        }

        private void FlowDispose()
        {
            _match2Manager.DisposeMatch2();
            State = State + 1;
        }

        private void FlowDisposed()
        {
        }
    }
}
