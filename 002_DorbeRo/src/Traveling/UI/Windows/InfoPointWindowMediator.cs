/*
 * Drives an info point window in which a character presents a fact revealed piece by piece.
 * UpdateView splits the fact into a queue of chunks and starts the first one. Each timer tick
 * advances the current chunk by Time.deltaTime and copies its text to the view. The Skip handler
 * is swapped as the reader advances: first it finishes the current chunk, then it moves to the
 * next one, and after the last chunk it closes the window. Button subscriptions start 0.4 seconds
 * after ShowEnd and are all dropped in UnMediate.
 */
using System.Collections.Generic;
using Injection;
using Managers;
using MVC.Unity;
using Tasks;
using Traveling.Managers.Map;
using UnityEngine;
using DorbeRo.Consts.Unity;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Windows
{
    public class InfoPointWindowMediator<TView, TData> : BaseWindowMediator<TView, TData>
        where TView : InfoPointWindowView where TData : InfoPointWindowData
    {
        [Inject]
        private ITBLocalizationManager _localizationManager;

        [Inject]
        private ICharacterManager _characterManager;

        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        [Inject]
        private ITimer _timer;

        /// <summary>
        /// Chunks still to show, refilled by every UpdateView.
        /// </summary>
        private Queue<string> _messageQueue;

        /// <summary>
        /// The chunk being revealed; null until UpdateView first dequeues one.
        /// </summary>
        private DiscreteText _discreteText;

        public override void Mediate(object value)
        {
            base.Mediate(value);
        }

        protected virtual void SubscribeOnEvents()
        {
            Target.Next += OnNextCallback;
            Target.Skip += FinishTextShowing;
            Target.BACKGROUND_CLICK += CloseWindow;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            UnSubscribeOnEvents();
        }
        
        public override void ShowStart()
        {
            base.ShowStart();
            _timer.TICK += OnTick;
            UpdateView();
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            // BackgroundClick and EscapeClick are detached here and re-attached with the view
            // events after the 0.4 second delay. During that time the window ignores background
            // clicks, back presses and its own buttons.
            _blurComponent.BACKGROUND_CLICK -= BackgroundClick;
            _exitManager.BACK_PRESSED -= EscapeClick;
            _manageableTaskScheduler.Execute(() => {
                SubscribeOnEvents();
                _blurComponent.BACKGROUND_CLICK += BackgroundClick;
                _exitManager.BACK_PRESSED += EscapeClick;
            }, 0.4f);
        }

        private void UnSubscribeOnEvents()
        {
            // Skip may hold any one of its three handlers depending on progress, so all of them
            // are removed.
            Target.Skip -= CloseWindow;
            Target.Next -= OnNextCallback;
            Target.Skip -= OnNextCallback;
            Target.Skip -= FinishTextShowing;
            Target.BACKGROUND_CLICK -= CloseWindow;
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _timer.TICK -= OnTick;
            _characterManager.Despawn();
        }

        protected virtual void UpdateView()
        {
            Target.CharacterNameText =
                _localizationManager.Localize("INFO_POINT_POPUP_CHARACTER_NAME", LocalesCategory.Default);
            Target.NextButtonText = _localizationManager.Localize("Next", LocalesCategory.Default);
            Target.CloseButtonText = _localizationManager.Localize("Close", LocalesCategory.Default);
            _messageQueue = DiscreteText.MessageSplit(GetFactText());
            SpawnCharacter();
            UpdateDiscreteText();
        }

        private void SpawnCharacter()
        {
            if (Target.CharacterContainer != null)
            {
                _characterManager.Spawn(new Vector3(17, -378, 0), Target.CharacterContainer, 0.8f);
                DefineCharacterPose();
            }
        }

        /// <summary>
        /// Subclasses override this to choose the pose after spawning.
        /// </summary>
        protected virtual void DefineCharacterPose()
        {
            _characterManager.PlayAnimation(CharacterAnimationType.Idle);
        }

        protected virtual string GetFactText()
        {
            // A closed point shows the locked message with {levelNumber} replaced, for example by
            // 12 when VisibleOpenLevelNumber is 12. An open point shows the fact at NextFactIndex.
            if (Data.InfoPoint.Progress.State == MapInfoPointStates.Closed)
            {
                return _localizationManager
                    .Localize("INFO_POINT_LOCKED", LocalesCategory.InfoPoints)
                    .Replace("{levelNumber}",
                        Data.InfoPoint.Progress.VisibleOpenLevelNumber.ToString());
            }

            return _localizationManager.Localize(Data.InfoPoint.Meta.Facts[Data.InfoPoint.Progress.NextFactIndex],
                LocalesCategory.InfoPoints);
        }

        private void UpdateDiscreteText()
        {
            if (_messageQueue.Count > 0)
            {
                _discreteText = new DiscreteText(_messageQueue.Dequeue());
            }
            else
            {
                FinishTextShowing();
            }
        }

        private void FinishTextShowing()
        {
            _discreteText.Finish();
            Target.MessageText = _discreteText.Text;
            // Trace for two chunks: Skip finishes chunk one and becomes OnNextCallback. Skip again
            // dequeues chunk two and restores FinishTextShowing. A final Skip finishes it and,
            // with the queue empty, hides Next and makes Skip close the window.
            if (_messageQueue.Count == 0)
            {
                Target.NextButtonAvailable = false;
                Target.Skip += CloseWindow;
            }
            else
            {
                Target.Skip += OnNextCallback;
            }

            Target.Skip -= FinishTextShowing;
        }

        private void OnNextCallback()
        {
            Target.Skip -= OnNextCallback;
            Target.Skip += FinishTextShowing;
            UpdateDiscreteText();
        }

        private void OnTick()
        {
            // Ticks begin in ShowStart, so this guards the case where no chunk exists yet.
            if (_discreteText != null)
            {
                _discreteText.Update(Time.deltaTime);
                Target.MessageText = _discreteText.Text;
            }
        }

        private void CloseWindow()
        {
            Close();
        }
    }
}
