/*
 * Shows tutorial hint popups one at a time and caps each run at two hints. Notify queues the data,
 * and UpdateAchievementState dequeues it and starts loading the prefab for its type. Once the
 * prefab is ready, a mediator is built with _currentHintData. When the hint's hide animation ends,
 * or the game state changes, OnMessageAnimationEnd destroys the hint and pulls the next queued
 * item. When nothing is left, the count returns to zero so new hints are accepted again.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Managers;
using DorbeRo.Enums;
using Injection;
using MVC.Unity;
using DorbeRo.Managers;
using UnityEngine;
using DorbeRo.UI.Tutorial;
using DorbeRo.VO;

namespace DorbeRo.Hint
{
    public class HintData : BaseDataVO
    {
        public HintType type;
        public string messageKey;
        public PopupPosition position;
        public float showTime = 1.5f;
        public LocalesCategory localeCategory = LocalesCategory.Hint;
    }

    public sealed class HintManager : Manager, IHintManager
    {
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private IGameStateManager _gameStateManager;
        [Inject]
        private IPrefabManager _prefabManager;
        [Inject] 
        private ISoundManager _soundManager;

        private HintObject _displayedHint;

        private GameObject _notifyPanelGO;
        private HintData _currentHintData;
        private Queue<HintData> _queue;
        private Queue<HintData> _queueToShow;
        /// <summary>
        /// Counts the hints started in the current run. Notify and UpdateAchievementState stop at
        /// 2; the count drops by one when a prefab fails and returns to 0 only when a hint ends
        /// with nothing left to dequeue.
        /// </summary>
        private int _showedCount = 0;

        private PrefabResult prefabResult = null;

        #region unity life cycle

        protected override void Initialize()
        {
            base.Initialize();
            _queue = new Queue<HintData>();
            _queueToShow = new Queue<HintData>();
            _gameStateManager.CHANGE_STATE += OnChangeState;
        }
        
        #endregion
        private void OnChangeState(Base.Managers.GameState state)
        {
            OnMessageAnimationEnd();
        }
        
        #region API

        public void Notify(HintData data)
        {
            // Requests that arrive while a hint is on screen, or after two have started, are
            // dropped rather than queued.
            if (_showedCount >= 2 || _displayedHint != null)
            {
                return;
            }

            _queue.Enqueue(data);
            UpdateAchievementState();
        }
        
        public void HideNotification()
        {
            OnMessageAnimationEnd();

            if (_currentHintData != null)
            {
                _currentHintData = null;
                _queueToShow.Clear();

                if (prefabResult != null)
                {
                    prefabResult.COMPLETE -= ShowPrefabResult;
                }
            }
        }

        #endregion
        
        #region algorithm

        private bool UpdateAchievementState()
        {
            // The recursion keeps dequeuing until the queue is empty or two hints have started.
            // After Notify(A) from a fresh state, A is dequeued, the count becomes 1, and the
            // recursive call returns false on the empty queue.
            if (_queue.Count == 0 || _showedCount >= 2)
            {
                return false;
            }

            _currentHintData = _queue.Dequeue();
            _queueToShow.Enqueue(_currentHintData);

            _showedCount++;
            ShowNotification(_currentHintData.type);

            UpdateAchievementState();
            return true;
        }

        private void ShowNotification(HintType hintType)
        {
            _soundManager.Play(AudioNames.HintOpenSound);
            string prefabName;
            switch (hintType)
            {
                case HintType.Bubble:
                    prefabName = "BUBBLE - HINT";
                    break;
                case HintType.Dialogue:
                    prefabName = "BUBBLE - DIALOGUE";
                    break;
                case HintType.MessageField:
                    prefabName = "FIELDHINT";
                    break;
                case HintType.Processing:
                    prefabName = "PROCESSINGHINT";
                    break;
                default:
                    prefabName = "HINTMESSAGEBUBBLE";
                    break;
            }

            prefabResult = _prefabManager.Get(prefabName);

            // A prefab that is already loaded is shown synchronously; otherwise ShowPrefabResult
            // is subscribed, and it detaches itself when called.
            if (prefabResult.IsCompleted)
            {
                ShowPrefabResult(prefabResult);
            }
            else
            {
                prefabResult.COMPLETE += ShowPrefabResult;
            }
        }

        private void ShowPrefabResult(PrefabResult result)
        {
            prefabResult = null;
            result.COMPLETE -= ShowPrefabResult;

            if (result.IsError)
            {
                // A failed load gives its slot in the run back.
                _showedCount--;
                return;
            }

            ShowMessageNotify(result);
        }

        private void ShowMessageNotify(PrefabResult result)
        {
            // OnMessageAnimationEnd can dequeue and start another hint before this one is built.
            if (_displayedHint != null)
            {
                OnMessageAnimationEnd();
            }

            _displayedHint = new HintObject();
            // The view gets whatever _currentHintData holds when the prefab arrives. The
            // GameObject comes back through the callback and is stored so it can be destroyed
            // later.
            _displayedHint.mediator = _loadPrefabHelpManager.InitView<HintMediator, HintView, HintData>(result,
                hintGO =>
                {
                    _displayedHint.hintGO = hintGO;
                }, null, _currentHintData);
            _displayedHint.mediator.HideAnimationEnd += OnMessageAnimationEnd;
        }

        private void OnMessageAnimationEnd()
        {
            if (_displayedHint == null || _displayedHint.mediator == null)
            {
                return;
            }

            _displayedHint.mediator.UnMediate();
            UnityEngine.Object.Destroy(_displayedHint.hintGO);
            _displayedHint = null;

            // Another queued hint has started, so the run continues and the count is kept.
            if (UpdateAchievementState())
            {
                return;
            }

            _showedCount = 0;
        }

        #endregion
        
        private class HintObject
        {
            public HintMediator mediator;
            public GameObject hintGO;
        }
    }
}
