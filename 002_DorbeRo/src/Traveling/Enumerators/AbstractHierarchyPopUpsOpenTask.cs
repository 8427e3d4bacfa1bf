/*
 * Runs a queue of registered pop-up sequences one at a time. It does so only when the game state
 * manager reports the subclass's WorkingGameState as the previous state; otherwise the task
 * completes at once. Subclasses override MapSequences and call Map to register each sequence id
 * with the action that opens it, and registration order sets the run order. One SequenceData
 * object is shared with every opened sequence. Its ABORTED callback moves on to the next queued
 * id. Its COMPLETED callback ends the whole task, so any sequences still queued never run.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Traveling.UI.Windows;

namespace Traveling.Enumerators
{
    public abstract class AbstractHierarchyPopUpsOpenTask : AsyncTaskBase
    {
        /// <summary>
        /// Ids leave this queue in the order Map registered them, and each is dequeued only once,
        /// so a sequence cannot run twice in one Execute.
        /// </summary>
        private readonly Queue<SequenceIds> _sequencesQueue = new Queue<SequenceIds>();
        /// <summary>
        /// Map uses Dictionary.Add, so registering the same id twice throws an ArgumentException
        /// while MapSequences is running.
        /// </summary>
        private readonly Dictionary<SequenceIds, Action> _sequencesMap = new Dictionary<SequenceIds, Action>();
        protected readonly IInjector _injector;
        /// <summary>
        /// The same instance is handed to every opened sequence; StartNextSequence rewrites its Id
        /// before each action runs.
        /// </summary>
        protected SequenceData ActiveSequenceData { get; private set; }
        private readonly IGameStateManager _gameStateManager;
        protected abstract GameState WorkingGameState { get; }

        protected AbstractHierarchyPopUpsOpenTask(IInjector injector)
        {
            _injector = injector;
            _gameStateManager = _injector.Get<IGameStateManager>();
            ActiveSequenceData = new SequenceData
            {
                COMPLETED = OnSequenceCompletedCallback,
                ABORTED = OnSequenceAbortedCallback
            };
        }

        protected override void Execute()
        {
            base.Execute();
            if (!_gameStateManager.IsPreviousState(WorkingGameState))
            {
                IsCompleted = true;
                return;
            }

            // MapSequences must fill the queue before StartInitialSequence reads it; calling them
            // in the other order would find an empty queue and complete the task immediately.
            MapSequences();
            StartInitialSequence();
        }

        protected virtual void MapSequences()
        {
        }

        protected void Map(SequenceIds id, Action callback)
        {
            _sequencesQueue.Enqueue(id);
            _sequencesMap.Add(id, callback);
        }

        protected virtual void StartInitialSequence()
        {
            // This Id survives only when nothing was mapped: if the queue holds an entry,
            // StartNextSequence overwrites it straight away, and if the queue is empty, the task
            // completes.
            ActiveSequenceData.Id = SequenceIds.TreasureChestInitial;
            StartNextSequence();
        }

        protected void StartNextSequence()
        {
            if (_sequencesQueue.Count > 0)
            {
                ActiveSequenceData.Id = _sequencesQueue.Dequeue();
                // The action is looked up by the id just dequeued; Map always adds both together,
                // so the lookup finds an entry.
                _sequencesMap[ActiveSequenceData.Id]();
            }
            else
            {
                // An empty queue, whether at the start or after the last abort, is the only way
                // this path finishes the task.
                IsCompleted = true;
            }
        }

        private void OnSequenceAbortedCallback()
        {
            // An aborted sequence is not final: control passes to the next queued sequence.
            StartNextSequence();
        }

        private void OnSequenceCompletedCallback()
        {
            IsCompleted = true;
        }
    }
}
