/*
 * Drives the rewards window's animations by building DOTween sequences that trigger the child
 * views one after another and wait for their clip lengths. Show, Hide and StartDispatch each set
 * ActiveAnimationType, build a fresh sequence and play it, and each of these sequences reports
 * Started and Ended through STATE_CHANGE. Initialize must run first, because the sequences call
 * into ChestView and item sprites come from the configurator. StartDispatch also spawns one item
 * view and one projectile per reward and pairs them by index with the reward and with a slot of
 * the chosen area view. ResetAnimator hides those instances again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Common.VO;
using DorbeRo.COMMON.Enums;
using DorbeRo.Enums;
using DorbeRo.Utils;
using DorbeRo.VO;
using Object = UnityEngine.Object;

namespace DorbeRo.UI.Windows
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class RewardsAnimator : MonoBehaviour
    {
        [Header("Item Properties")]
        [SerializeField] private RectTransform _itemsRoot;
        [SerializeField] private GameObject _rewardSmall;
        [SerializeField] private GameObject _rewardMiddle;
        [SerializeField] private GameObject _rewardBig;
        
        [Header("Projectile Properties")]
        [SerializeField] private RectTransform _projectilesRoot;
        [SerializeField] private GameObject _gameObjectProjectile;

        [Header("Animation Properties")] 
        [Range(0.001f, 5f)] [SerializeField] private float _delayBetweenActions = 0.1f;
        [Range(0.001f, 5f)] [SerializeField] private float _delayBetweenItemsActions = 0.1f;
        [Range(0.01f, 1f)] [SerializeField] private float _projectileFlyDuration;
        [Range(0.01f, 1f)] [SerializeField] private float _rewardItemShowDuration;
        
        [Header("Child Views")]
        [SerializeField] private RewardsWindowBackView _backView;
        [SerializeField] private List<RewardsWindowAreaView> _areaViews;
        [SerializeField] private RewardsWindowControlsViews _controlsView;
        
        private RewardsWindowAreaView _activeAreaView;
        private Sequence _sequence;
        private RewardsConfigurator _configurator;
        
        /// <summary>
        /// Backs STATE_CHANGE. Started is raised from each sequence's OnStart and Ended from its
        /// OnComplete.
        /// </summary>
        private readonly OneListener<AnimationType, AnimationState> _stateListener = new OneListener<AnimationType, AnimationState>();

        /// <summary>
        /// Filled by LoadItems and LoadProjectiles. Index i of each list belongs to reward i and to
        /// slot i of the active area view.
        /// </summary>
        private List<RewardsWindowItemView> _itemViews = new List<RewardsWindowItemView>();
        private List<RectTransform> _projectiles = new List<RectTransform>();

        public event Action<AnimationType, AnimationState> STATE_CHANGE
        {
            add => _stateListener.Add(value);
            remove => _stateListener.Remove(value);
        }
        
        /// <summary>
        /// Read when the Started/Ended callbacks run, not when the sequence is built, so they
        /// report whichever animation type was set last.
        /// </summary>
        private AnimationType ActiveAnimationType { get; set; }
        private RewardsWindowChestView ChestView { get; set; }
        /// <summary>
        /// Enumerated many times through Count and ElementAt, so it must yield the same items in
        /// the same order each time.
        /// </summary>
        private IEnumerable<RewardItem> Rewards { get; set; }
        
        public void Initialize(RewardsWindowChestView chestView, RewardsConfigurator configurator)
        {
            _configurator = configurator;
            ChestView = chestView;
        }

        public void Dispose()
        {
            // Kill(false) stops the sequence without jumping to its end, so its OnComplete and the
            // Ended notification do not fire.
            _sequence.Kill(false);
            Rewards = null;
        }

        public void Show()
        {
            ActiveAnimationType = AnimationType.Show;
            _sequence = GenerateShowSequence();
            _sequence.Play();
        }
        
        public void Hide()
        {
            ActiveAnimationType = AnimationType.Hide;
            _sequence = GenerateHideSequence();
            _sequence.Play();
        }

        public void ResetAnimator()
        {
            // Only deactivates the spawned objects. They stay in the lists until the next
            // StartDispatch replaces them.
            ResetItems();
            ResetProjectiles();
        }

        public void StartDispatch(IEnumerable<RewardItem> rewards, Action onRewardDropped = null)
        {
            ActiveAnimationType = AnimationType.Dispatch;
            Rewards = rewards;
            
            // With rewards present, an area view whose SlotsCount equals the reward count must
            // exist, or First throws. For example, 3 rewards pick the area with exactly 3 slots.
            // With no rewards the first area is used and the dispatch loop adds no steps.
            _activeAreaView = Rewards.Any() ? _areaViews.First(av => av.SlotsCount == Rewards.Count()) : _areaViews.First();
            
            // Items and projectiles must exist before the sequence is built, because the loop
            // looks them up by index.
            LoadItems();
            LoadProjectiles();
            _sequence = GenerateDispatchSequence(onRewardDropped);
            _sequence.Play();
        }

        private void LoadItems()
        {
            var itemViews = new List<RewardsWindowItemView>();
            var count = Rewards.Count();
            for (var i = 0; i < count; i++)
            {
                // RewardPrefab reads the total reward count, so every item in one dispatch uses
                // the same prefab size.
                var item = Instantiate(RewardPrefab);
                item.transform.SetParent(_itemsRoot, false);
                item.SetActive(false);
                itemViews.Add(item.GetComponent<RewardsWindowItemView>());
            }
            _itemViews = itemViews;
        }

        private void LoadProjectiles()
        {
            var projectiles = new List<RectTransform>();
            var count = Rewards.Count();
            for (var i = 0; i < count; i++)
            {
                var projectile = Instantiate(_gameObjectProjectile);
                projectile.transform.SetParent(_projectilesRoot, false);
                projectile.SetActive(false);
                projectiles.Add(projectile.GetComponent<RectTransform>());
            }
            _projectiles = projectiles;
        }

        private void ResetProjectiles()
        {
            foreach (var projectile in _projectiles)
            {
                projectile.gameObject.SetActive(false);
            }
        }
        
        private void ResetItems()
        {
            foreach (var itemView in _itemViews)
            {
                itemView.SetActive(false);
            }
        }

        /// <summary>
        /// Timeline: controls open-click, chest open, then for each reward a dispatch clip, a fixed
        /// 0.1 s step that shows the projectile at the chest, the flight to the slot and the item
        /// reveal. It ends with chest empty and controls highlight. Every step is Appended, so each
        /// waits for the previous one.
        /// </summary>
        private Sequence GenerateDispatchSequence(Action onRewardDropped = null)
        {
            var sequence = DOTween.Sequence();
            sequence.OnStart(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Started); });
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.OpenClickedDuration,
                () => { _controlsView.OpenClicked(); }));
            
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.OpenDuration,
                () => { ChestView.AnimateOpen(); }));
            // Per-reward time with _delayBetweenActions 0.1, DispatchDuration 0.3, fly 0.2 and
            // show 0.25: 0.4 + 0.1 + 0.2 + 0.35 = 1.05 s.
            for (var i = 0; i < Rewards.Count(); i++)
            {
                
                var reward = Rewards.ElementAt(i);
                var projectile = _projectiles.ElementAt(i);
                var itemView = _itemViews.ElementAt(i);
                var slot = _activeAreaView.Slots.ElementAt(i);
                sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.DispatchDuration,
                    () => { ChestView.AnimateDispatch(); }));
                sequence.Append(DOVirtual.DelayedCall(0.1f, () => 
                {
                    // Unity's overloaded null checks skip the step if the projectile or chest was
                    // destroyed before the callback fires.
                    if (!projectile || !projectile.gameObject || ChestView == null) return;
                    projectile.transform.position = ChestView.Position;
                    projectile.gameObject.SetActive(true);
                    // Fires once per reward, at the moment its projectile appears.
                    onRewardDropped?.Invoke();
                }));
                // The target is the slot's world position read now, at build time. Later layout
                // changes to the slot are not followed.
                sequence.Append(_projectiles[i].DOMove(slot.transform.position, _projectileFlyDuration));
                
                sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _rewardItemShowDuration, () =>
                {
                    // The projectile is hidden and the item view shown in the same callback, so
                    // the reward appears to land in the slot.
                    projectile.gameObject.SetActive(false);
                    itemView.SetData(new RewardsWindowItemViewEntity
                    {
                        Sprite = _configurator.GetSprite(reward.Id),
                        Count = reward.Quantity,
				        Position = slot.anchoredPosition,
                        Size = slot.transform.localScale,
                        FormattedCount = FormattedCount(reward.Quantity, reward.Id),
                        IgnorePosition = false,
                    });
                    itemView.SetActive(true);
                }));
            }
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.EmptyDuration,
                () => { ChestView.AnimateEmpty(); }));
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.HighlightDuration,
                () => { _controlsView.Highlight(); }));
            sequence.OnComplete(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Ended); });
            return sequence;
        }

        /// <summary>
        /// Infinity ids treat count as a time amount and format it with TimeHelper. Every other id
        /// becomes, for example, "x5" for 5.
        /// </summary>
        private string FormattedCount(int count, GeneralItemId type)
        {
            var result = string.Empty;

            if (type == GeneralItemId.InfinityLives || type == GeneralItemId.InfinityBombBooster || type == GeneralItemId.InfinityLineBooster || type == GeneralItemId.InfinityColorBombBooster)
            {
                result = TimeHelper.Format(count,false,true, false, false);
            }
            else
            {
                result = $"x{count}";
            }
            return result;
        }

        private Sequence GenerateShowSequence()
        {
            var sequence = DOTween.Sequence();
            sequence.OnStart(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Started); });
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _backView.ShowDuration,
                () => { _backView.Show(); }));
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.InDuration,
                () => { ChestView.AnimateIn(); }));
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.ShowDuration,
                () => { _controlsView.Show(); }));
            sequence.OnComplete(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Ended); });
            return sequence;
        }

        private Sequence GenerateHideSequence()
        {
            var sequence = DOTween.Sequence();
            sequence.OnStart(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Started); });
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _controlsView.HideDuration,
                    () => { _controlsView.Hide(); }));
            
            // Join places each item hide at the same start time as the controls hide. All active
            // items therefore fade out together, in parallel with the controls, not one after
            // another. Inactive items are left out.
            foreach (var itemView in _itemViews)
            {
                if(!itemView.IsActive) continue;
                sequence.Join(GenerateContiniousDelayedCallSequence(_delayBetweenItemsActions, itemView.HideDuration, () => itemView.Hide()));
            }
            
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, ChestView.OutDuration,
                () => { ChestView.AnimateOut(); }));
            sequence.Append(GenerateContiniousDelayedCallSequence(_delayBetweenActions, _backView.HideDuration,
                () => { _backView.Hide(); }));
            sequence.OnComplete(() => { _stateListener.Invoke(ActiveAnimationType, AnimationState.Ended); });
            return sequence;
        }

        /// <summary>
        /// Builds a sub-sequence lasting delay + duration. The callback fires after delay, then an
        /// empty delayed call holds the timeline for duration, so the next Append waits for the
        /// triggered clip. Example: delay 0.1 and duration 0.5 put the callback at 0.1 and the end
        /// at 0.6.
        /// </summary>
        private Sequence GenerateContiniousDelayedCallSequence(float delay, float duration, TweenCallback callback)
        {
            var result = DOTween.Sequence();
            result.Append(DOVirtual.DelayedCall(delay, callback));
            result.Append(DOVirtual.DelayedCall(duration, () => { }));
            return result;
        }

        /// <summary>
        /// Chooses the item prefab by total reward count: 1 gives big, 2 gives middle, and any
        /// other count, including 0 or 3 and more, gives small. Rewards must already be set.
        /// </summary>
        public GameObject RewardPrefab
        {
            get
            {
                var result = (GameObject) null;
                var count = Rewards.Count();
                if (count == 1)
                {
                    result = _rewardBig;
                    
                }
                else if (count == 2)
                {
                    result = _rewardMiddle;
                }
                else
                {
                    result = _rewardSmall;
                }
                return result;
            }
        }
    }
}
