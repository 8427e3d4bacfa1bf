/*
 * Base for async tasks that animate reward objects across the map. Subclasses build their steps
 * into the shared _tasks list and then call RunTask, which runs them as one queue on the inherited
 * scheduler. Execute raises the map animation manager's IsAnimating flag. When the queue
 * completes, TaskCompletedCallback lowers the flag, and only after that is IsCompleted set, so
 * overrides can release their objects first. Helpers create hidden prefab instances, release them
 * to the prefab manager, and build pairs of start and end states for animations.
 */
using System.Collections.Generic;

using Injection;

using Managers;

using MVC.Unity;

using Tasks;

using Traveling.Common;
using Traveling.Enumerators;
using Traveling.Managers.Map;

using UnityEngine;

namespace Traveling.Tasks.Map.Animations
{
    public class AnimateAchieveRewardTaskBase : AsyncTaskBase
    {
        /// <summary>
        /// Timer passed to every AnimateObjectTask that the helpers create.
        /// </summary>
        protected readonly ITimer dox;
        /// <summary>
        /// Filled by subclasses before RunTask, then wrapped whole into a single TaskQueue.
        /// </summary>
        protected readonly List<ITask> _tasks;
        protected readonly IPrefabManager _prefabManager;
        protected readonly IMapAnimationManager _mapAnimationManager;

        protected AnimateAchieveRewardTaskBase(IInjector injector)
        {
            _tasks = new List<ITask>();
            
            _mapAnimationManager = injector.Get<IMapAnimationManager>();
            dox = injector.Get<ITimer>();

            _prefabManager = injector.Get<IPrefabManager>();
        }

        //Main execution
        protected void RunTask()
        {
            var queue = new TaskQueue(_tasks);
            queue.Complete += OnQueueCompletedCallback;
            _scheduler.RunTask(queue);
        }

        private void OnQueueCompletedCallback(ITask task)
        {
            // The task passed in is the queue that raised Complete, so this detaches the handler
            // from that queue.
            task.Complete -= OnQueueCompletedCallback;
            TaskCompletedCallback();
            
            // Set last, after TaskCompletedCallback and any subclass cleanup in its overrides.
            IsCompleted = true;
        }

        protected override void Execute()
        {
            base.Execute();
            _mapAnimationManager.IsAnimating = true;
        }
        
        //Clear
        protected virtual void TaskCompletedCallback()
        {
            _mapAnimationManager.IsAnimating = false;
        }
        
        //Utils methods
        protected virtual void AnimateRewardItems(List<GameObject> rewardItems,
            Dictionary<AnimatedObjectState, AnimatedObjectState> states,
            float duration, System.Action<GameObject> finishCallback = null,
            AnimationCurve positionCurve = null, AnimationCurve scaleCurve = null)
        {
            int rewardItemIndex = 0;
            // Pairs the n-th entry of states with rewardItems[n], so rewardItems needs at least
            // states.Count items. Each item gets a move task followed by a callback task.
            foreach (KeyValuePair<AnimatedObjectState, AnimatedObjectState> state in states)
            {
                _tasks.Add(new AnimateObjectTask(dox, rewardItems[rewardItemIndex], state.Key, state.Value, duration, positionCurve, scaleCurve));
                // Copied on each pass because the lambda runs after the loop has finished.
                // Capturing rewardItemIndex would leave it equal to states.Count, which indexes
                // past the items.
                int index = rewardItemIndex;
                _tasks.Add(new ActionTask(() =>
                {
                    finishCallback?.Invoke(rewardItems[index]);
                }, TaskThreadExecute.Main));
                rewardItemIndex++;
            }
        }

        /// <summary>
        /// Creates count instances of the prefab id, each deactivated straight away. A count of 0
        /// returns an empty list.
        /// </summary>
        protected List<GameObject> GenerateRewardItems(string id, int count)
        {
            List<GameObject> items = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                GameObject item = _prefabManager.Get(id, true).Instantiate();
                item.SetActive(false);
                items.Add(item);
            }
            return items;
        }
        
        protected List<T> GenerateItems<T>(string prefabId, int count) where T : MonoBehaviour
        {
            List<T> items = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T item = _prefabManager.Get(prefabId, true).Instantiate().GetComponent<T>();
                item.gameObject.SetActive(false);
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Returns every instance to the prefab manager and empties the list, so a second call
        /// releases nothing.
        /// </summary>
        protected void ClearRewardItems(List<GameObject> items)
        {
            foreach (GameObject itemObject in items)
            {
                _prefabManager.Release(itemObject);
            }
            items.Clear();
        }
        
        protected void ClearItems<T>(List<T> items) where T : MonoBehaviour
        {
            foreach (T item in items)
            {
                _prefabManager.Release(item.gameObject);
            }
            items.Clear();
        }

        /// <summary>
        /// Keys the result by each initial entry's value, which is its middle state, so callers
        /// look up the final state with targetStates[middle]. All targets share targetPosition and
        /// targetScale. Dictionary.Add throws if two middle states compare equal.
        /// </summary>
        protected Dictionary<AnimatedObjectState, AnimatedObjectState> GenerateTargetTransitionStates(
            Dictionary<AnimatedObjectState, AnimatedObjectState> initialStates, Vector3 targetPosition, Vector3 targetScale)
        {
            Dictionary<AnimatedObjectState, AnimatedObjectState> result = new Dictionary<AnimatedObjectState, AnimatedObjectState>();
            foreach (KeyValuePair<AnimatedObjectState, AnimatedObjectState>  state in initialStates)
            {
                AnimatedObjectState targetState = new AnimatedObjectState
                {
                    Position = targetPosition,
                    Scale = targetScale
                };
                result.Add(state.Value, targetState);
            }

            return result;
        }
    }
}
