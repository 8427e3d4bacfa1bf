/*
 * Window that plays pending reward animations once its show animation ends. It builds one queued
 * task sequence: gold animates toward the HUD coins panel if coins are out of sync, then boosters
 * toward the play panel if boosters are out of sync, then the caller's callback runs on the main
 * thread. The sequence is executed immediately, and its completion closes the window.
 */
using System;
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Tasks.Map.Animations;
using Traveling.Tasks.Map.Animations.Boosters;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;

namespace Traveling.UI.Windows
{
    public class AnimateAchieveRewardWindowData : WindowData
    {
        public AnimateAchieveRewardWindowData(Action callback)
        {
            Callback = callback;
        }

        public Action Callback { get; set; }
    }

    public sealed class AnimateAchieveRewardWindowMediator : BaseWindowMediator<AnimateAchieveRewardWindowView,
        AnimateAchieveRewardWindowData>
    {
        [Inject]
        private IManageableTaskScheduler _scheduler;

        [Inject]
        private IInventoryManager _inventoryManager;

        [Inject]
        private UILinkStorageManager _uiLinkStorageManager;

        [Inject]
        private IInjector _injector;

        public override void ShowEnd()
        {
            base.ShowEnd();
            AnimateAccumulatedReward();
        }

        private void AnimateAccumulatedReward()
        {
            var seqBuilder = new TaskSequenceBuilder();
            // Tasks added between BeginQueued and EndQueued make up the single sequence that Build
            // returns.
            seqBuilder.BeginQueued();
            {
                if (_inventoryManager.IsCoinsOutOfSync)
                    seqBuilder.Add(
                        new AnimateAchieveGoldTask(
                            _uiLinkStorageManager.GetComponent<CoinsPanelView>(UILinkKey.BaseHudTopPanel_Coins), _injector)
                    );
                if (_inventoryManager.IsBoostersOutOfSync)
                    seqBuilder.Add(
                        new AnimateAchieveBoostersTask(
                            _uiLinkStorageManager.GetComponent<PlayPanelView>(UILinkKey.BaseHudBottomPanel_Play), _injector)
                    );
                // If there is no data or no callback, this step is simply left out of the
                // sequence.
                if (Data != null && Data.Callback != null)
                    seqBuilder.Add(new ActionTask(Data.Callback, TaskThreadExecute.Main));
            }
            seqBuilder.EndQueued();
            var mainTask = seqBuilder.Build();
            mainTask.Complete += OnTaskCompletedCallback;
            _scheduler.ExecuteImmediately(mainTask);
        }

        private void OnTaskCompletedCallback(ITask task)
        {
            // Unsubscribes first so the handler runs only once for this sequence, then closes the
            // window with false passed to Close.
            task.Complete -= OnTaskCompletedCallback;
            Close(false);
        }
    }
}
