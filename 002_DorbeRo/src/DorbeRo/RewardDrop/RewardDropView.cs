/*
 * Plays a fly-in animation for stored rewards: when rewards are stored or the "Main" scene loads,
 * a repeating DOTween timer waits until the state manager leaves its opening state. Each reward
 * that has a matching drop target on the main UI canvas then gets a pooled item view that jumps to
 * a pivot of a drop area and on to its target. Item views are created in Awake, one per
 * GeneralItemId value, and go back to the pool when their own sequence ends. The static IsDropping
 * flag is set while a drop runs, and the dropped rewards are announced through
 * ClearDroppedRewardsEvent.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorbeRo.RewardDrop
{
    public class RewardDropView : MonoBehaviour 
    {
        #region Editable data        

        [SerializeField]
        private Transform _viewsRoot;
        
        [SerializeField]
        private GameObject _itemPrototype;

        [SerializeField]
        private RewardDropArea[] _rewardDropAreas;

        /// <summary>
        /// Seconds between checks of the opening state; the first check also waits this long.
        /// </summary>
        [SerializeField]
        private float _startAnimateDropDelay = 1f;

        #endregion

        #region Private data

        /// <summary>
        /// Offset between the starts of consecutive item sequences, so items overlap: three items
        /// start at 0, 0.4 and 0.8 seconds.
        /// </summary>
        private const float ANIMATION_BLENDING_FACTOR = 0.4f;
        /// <summary>
        /// Only one root sequence is kept; a new drop completes and replaces the old one.
        /// </summary>
        private Sequence _rootSequence;
        /// <summary>
        /// Repeating delay that polls TryToAnimate; null when no drop is waiting.
        /// </summary>
        private Tween _waitTween;

        /// <summary>
        /// Collected once in Awake from the main UI canvas.
        /// </summary>
        private List<IRewardDropTargetView> _dropTargetViews = new List<IRewardDropTargetView>();
        /// <summary>
        /// Filled only in FillItemsPool, so the number of items on screen at once is limited to the
        /// initial pool size.
        /// </summary>
        private Stack<IRewardItemView> _viewsPool = new Stack<IRewardItemView>();

        #endregion

        #region Proprties

        /// <summary>
        /// Resolved from the injector on every access rather than cached.
        /// </summary>
        private IRewardDropModel Model
        {
            get
            {
                return DependencyInjector.Resolve<IRewardDropModel>();
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance; Awake and OnDestroy reset it to false.
        /// </summary>
        public static bool IsDropping
        {
            get;
            private set;
        }

        #endregion

        #region Unity events
        private void Awake()
        {
            IsDropping = false;
            FillItemsPool();
            FindDropTargets();
            
            // Both events only restart the delay timer; neither animates directly.
            EventBus.Subscribe<Events.StoreRewardsToDropEvent>(OnRewardsStoredCallback);
            EventBus.Subscribe<Events.SceneLoadedEvent>(OnSceneLoadedCallback);
        }

        void OnDestroy()
        {
            IsDropping = false;
            EventBus.Unsubscribe<Events.StoreRewardsToDropEvent>(OnRewardsStoredCallback);
            EventBus.Unsubscribe<Events.SceneLoadedEvent>(OnSceneLoadedCallback);
            
            // Killing the wait tween stops TryToAnimate from firing after this object is
            // destroyed.
            if(_waitTween != null)
            {
                _waitTween.Kill();
                _waitTween = null;
            }

            if(_rootSequence != null)
            {
                // complete: true jumps a running drop to its end, so its completion callback
                // raises the clear event before the reference is dropped.
                _rootSequence.Kill(complete: true);
                _rootSequence = null;
            }
        }

        #endregion

        #region Private / callbacks
        private void OnRewardsStoredCallback(EventBus.Event evnt)
        {
            // Each store restarts the wait, so several quick stores lead to one check a full delay
            // after the last one.
            ChargeAnimationDelayTimer();
        }

        private void OnSceneLoadedCallback(EventBus.Event evnt)
        {
            var data = EventBus.CastEvent<Events.SceneLoadedEvent>(evnt);
            // Only a load of the scene named "Main" starts a check; other scenes are ignored.
            if(data.NewScene == "Main")
            {
                ChargeAnimationDelayTimer();
            }
        }
        #endregion

        #region Private / other logic
        private void FillItemsPool()
        {
            // Pool size equals the number of GeneralItemId values, e.g. an enum with 6 values
            // gives 6 views.
            var numOfGeneralItems = System.Enum.GetValues(typeof(GeneralItemId)).Length;
            for(int i = 0; i < numOfGeneralItems; i++)
            {
                _viewsPool.Push(CreateItemView());
            }
        }

        private void FindDropTargets()
        {
            // Without an object tagged MainUICanvas the target list stays empty and every drop
            // ends with no rewards left.
            var canvObj = GameObject.FindWithTag("MainUICanvas");
            if(canvObj != null)
            {
                // includeInactive also collects targets that are hidden at Awake.
                _dropTargetViews.AddRange(canvObj.GetComponentsInChildren<IRewardDropTargetView>(includeInactive: true));
            }
        }

        private void ChargeAnimationDelayTimer()
        {
            // Killing the earlier timer keeps a single polling loop alive.
            if(_waitTween != null)
            {
                _waitTween.Kill();
                _waitTween = null;
            }

            // SetLoops(-1) repeats forever: with a 1-second delay TryToAnimate runs at 1, 2, 3
            // seconds and so on until it kills the tween.
            _waitTween = DOVirtual.DelayedCall(_startAnimateDropDelay, TryToAnimate).SetLoops(-1);
        }

        private void TryToAnimate()
        {
            // While the opening state is active nothing happens and the loop tries again after the
            // next delay.
            if(!TelreVex.MagicBakery.StateManager.Instance.isOpeningState)
            {
                // The timer is killed before animating, so each charge leads to at most one drop.
                _waitTween.Kill();
                _waitTween = null;
                AnimateRewardsDrop();
            }
        }

        private void AnimateRewardsDrop()
        {
            // Set before filtering and cleared again on each early return below.
            IsDropping = true;
            
            // Copies the model's collection into a new list, so the trimming below leaves the
            // model alone; a missing model or reward set gives an empty list.
            var rewardsData = (Model != null && Model.Rewards != null) ? Model.Rewards.Collection.ToList() : new List<Reward>();

            // The timer is already gone here, so no new check happens until the next event.
            if(rewardsData.Count == 0)
            {
                IsDropping = false;
                return;
            }

            // Keeps targets matching some reward, then removes rewards with no target: rewards 3
            // and 8 with targets 3 and 5 leave target 3 and reward 3.
            var targetViews = _dropTargetViews.Where(t => rewardsData.Any(r => r.Id.Value == t.DropItemType)).ToList();
            rewardsData.RemoveAll(r => targetViews.All(i => r.Id.Value != i.DropItemType));

            if(rewardsData.Count == 0)
            {
                IsDropping = false;
                return;
            }
            
            // The largest pivot count of any area caps how many rewards animate in one drop.
            var maxPivotsNumber = _rewardDropAreas.Max(r => r.Pivots.Count);

            // Removes from the front, keeping the last entries: 5 rewards with at most 3 pivots
            // loses the first 2.
            while(rewardsData.Count > maxPivotsNumber)
            {
                rewardsData.RemoveAt(0);
            }        

            if(_rootSequence != null)
            {
                _rootSequence.Kill(complete: true);
                _rootSequence = null;
            }
            _rootSequence = DOTween.Sequence();
            
            // Picks the first area whose pivot count equals the reward count: 2 rewards with areas
            // of 1, 3 and 2 pivots selects the third. If none matches, the loop adds no item
            // animations.
            var currentArea = _rewardDropAreas.FirstOrDefault(da => da.Pivots != null && da.Pivots.Count == rewardsData.Count);
            var viewPivots = currentArea != null ? currentArea.Pivots : new List<Vector3>();

            for(int i = 0; i < viewPivots.Count; i++)
            {
                // Reward i is paired with pivot i of the chosen area.
                var rewardData = rewardsData[i];
                var viewPivot = viewPivots[i];
                var targetView = targetViews.FirstOrDefault(tv => tv.DropItemType == rewardData.Id.Value);

                if(targetView != null)
                {
                    // Insert places each item at i × 0.4 seconds on the root timeline instead of
                    // one after another.
                    _rootSequence.Insert(i * ANIMATION_BLENDING_FACTOR, 
                        GenerateRewardDropAnimationSequence(rewardData, viewPivot, targetView));
                }
                else
                {
                    rewardsData.RemoveAt(i);
                }
            }

            _rootSequence.OnComplete(() => 
            {
                // The event carries the trimmed list, not the model's full collection.
                EventBus.Raise<Events.ClearDroppedRewardsEvent>(new Events.ClearDroppedRewardsEvent(rewardsData));
                IsDropping = false;            
            });
        }

        /// <summary>
        /// Steps run back to back, and each DelayedCall fires its callback at the end of its wait.
        /// The fixed steps add 0.001 + 0.7 + 0.5 + 0.7 = 1.901 seconds on top of the target's
        /// prepare and drop durations and the item's show and hide durations.
        /// </summary>
        private Sequence GenerateRewardDropAnimationSequence(Reward rewardData, Vector3 viewPivot, IRewardDropTargetView targetView)
        {
            const float jumpPower = 1.5f;
            const int jumpsCount = 1;
            const float eachSpawnDuration = 0.7f;
            const float delayBeforeJumpToTarget = 0.5f;
            
            var animSequence = DOTween.Sequence();

            // The item starts at the world origin before its first jump.
            var itemView = GetItemView(rewardData.Id.Value, rewardData.Count.Value, Vector3.zero);

            animSequence.Append(DOVirtual.DelayedCall(targetView.PrepareAnimationDuration, targetView.AnimatePrepare));
            animSequence.Append(DOVirtual.DelayedCall(0.001f, () => itemView.SetActive(true)));
            animSequence.Append(DOVirtual.DelayedCall(itemView.ShowDuration, itemView.Show));
            animSequence.Append(itemView.Transform.DOJump(viewPivot, jumpPower, jumpsCount, eachSpawnDuration));
            // The empty callback gives a 0.5-second pause at the pivot.
            animSequence.Append(DOVirtual.DelayedCall(delayBeforeJumpToTarget, () => { }));
            animSequence.Append(itemView.Transform.DOJump(targetView.Position, jumpPower, jumpsCount, eachSpawnDuration));
            animSequence.Append(DOVirtual.DelayedCall(itemView.HideDuration, itemView.Hide));
            animSequence.Append(DOVirtual.DelayedCall(targetView.DropAnimationDuration, targetView.AnimateDrop));
            // The view returns to the pool when its own sequence ends, which can be before the
            // whole drop finishes.
            animSequence.OnComplete(() => RetrieveItemView(itemView));
            return animSequence;
        }

        /// <summary>
        /// Takes the top pooled view and resets its position, type, count and half-unit size before
        /// binding.
        /// </summary>
        private IRewardItemView GetItemView(int type, int count, Vector3 initialPosition)
        {     
            var itemView = _viewsPool.Pop();
            itemView.Transform.position = initialPosition;
            itemView.Type = (GeneralItemId)type;
            itemView.Count = count;
            itemView.Size = Vector2.one * 0.5f;
            itemView.Bind(true);
            return itemView;
        }

        private void RetrieveItemView(IRewardItemView view)
        {
            // Deactivated before pushing, so pooled views stay hidden.
            view.SetActive(isActive: false);
            _viewsPool.Push(view);
        }

        private IRewardItemView CreateItemView()
        {
            // worldPositionStays false keeps the prototype's local transform under _viewsRoot.
            var viewItem = Instantiate(_itemPrototype, _viewsRoot, worldPositionStays: false);
            var scriptableView = viewItem.GetComponent<IRewardItemView>();
            // Init, Hide, then deactivate leaves a new view in the same hidden, inactive state as
            // a returned one.
            scriptableView.Init();
            scriptableView.Hide();
            scriptableView.SetActive(isActive: false);
            return scriptableView;
        } 
        #endregion

        #region Inner classes
        [System.Serializable]
        private class RewardDropArea 
        {
            [SerializeField]
            private Transform[] _pivots;

            /// <summary>
            /// Builds a new list of world positions on each access, so moved pivot transforms take
            /// effect at the next drop.
            /// </summary>
            public List<Vector3> Pivots
            {
                get
                {
                    return _pivots.Select(p => p.position).ToList();
                }
            }
        }
        #endregion
    }
}
