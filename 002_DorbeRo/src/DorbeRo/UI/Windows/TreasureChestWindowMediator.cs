/*
 * Drives a treasure chest window that pages through chests 1 to 3, showing texts, a countdown,
 * prizes and two chest prefabs for each page. On show it starts at Data.LevelToShow and subscribes
 * to manager changes and the one-second timer; any change redraws the page. Each redraw releases
 * the previous chests and requests two prefab instances, one for the current slot and one for the
 * next. Each request is placed either at once or later through its COMPLETE callback. Two
 * dictionaries keyed by each PrefabResult record its slot and chest type. Continue closes the
 * window and then aborts the sequence, forces the more-lives window or opens level start.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Base.UI.Windows;
using Enums;
using ExtensionMethods;
using Injection;
using Managers;
using MVC.Unity;
using Traveling.UI.Windows;
using UnityEngine;
using VO.Managers;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.Utils.Time;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class TreasureChestWindowMediator : BaseWindowMediator<TreasureChestWindowView, TreasureChestWindowData>
    {
        [Inject]
        private ITimer _timer;
        [Inject]
        private IInject _inject;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private ITreasureChestManager _treasureChestManager;
        [Inject]
        private ITBLocalizationManager _localizationManager;

        /// <summary>
        /// Chest ids run from 1 to 3. Paging is clamped to this range, and the last id is also the
        /// total shown in the subtitle.
        /// </summary>
        private const int FirstChestId = 1;
        private const int LastChestId = 3;

        /// <summary>
        /// Last paging direction. ShowStart resets it to None and Move sets it. It picks which pair
        /// of chests and prizes is shown and which slide clip plays.
        /// </summary>
        private enum ScrollDirection
        {
            None,
            Left,
            Right
        }

        private ScrollDirection _direction;
        private int _pageIndex;
        /// <summary>
        /// After a Right move the pair is the previous page and the new page, so the slide runs
        /// from old to new; otherwise it is this page and the next. Moving right from 1 to 2 gives
        /// current 1 and next 2. Moving left from 3 to 2 gives current 2 and next 3.
        /// </summary>
        private int CurrentChestIndex => _direction.Equals(ScrollDirection.Right) ? _pageIndex - 1 : _pageIndex;
        private int NextChestIndex => _direction.Equals(ScrollDirection.Right) ? _pageIndex : _pageIndex + 1;
        private ChestsConfigurator _chestsConfigurator;
        private RewardsConfigurator _rewardsConfigurator;
        /// <summary>
        /// _types and _containers share the same PrefabResult keys and are cleared together in
        /// ClearChests. _currentGameObjects holds the placed instances so they can be released.
        /// </summary>
        private readonly Dictionary<PrefabResult, ChestType> _types = new Dictionary<PrefabResult, ChestType>();
        private readonly Dictionary<PrefabResult, int> _containers = new Dictionary<PrefabResult, int>();
        private readonly List<GameObject> _currentGameObjects = new List<GameObject>();

        public TreasureChestWindowMediator() { }

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // Data may be null here, and only when it is present is it tagged with this window's
            // id.
            if (Data != null)
            {
                Data.SetWindow(WindowId.TREASURE_CHEST);
            }
            
            Target.CONTINUE += OnContinueClick;
            Target.PREVIOUS += OnPreviousClick;
            Target.NEXT += OnNextClick;
            // New configurators are made on each mediation and filled by the injector before
            // ShowStart uses them.
            _chestsConfigurator = new ChestsConfigurator();
            _rewardsConfigurator = new RewardsConfigurator();
            _inject.Inject(_chestsConfigurator);
            _inject.Inject(_rewardsConfigurator);
        }

        public override void ShowStart()
        {
            base.ShowStart();
            if (!_treasureChestManager.IsPresented)
            {
                _treasureChestManager.ReportIntroduce();
            }

            // Chest prefabs are preloaded before UpdateWindowData requests instances.
            _chestsConfigurator.PreloadChests();
            // The start page is taken from Data without clamping. Direction None makes the pair
            // this page and the next.
            _pageIndex = Data.LevelToShow;
            _direction = ScrollDirection.None;
            // Manager changes trigger a full redraw, while the tick only refreshes the countdown.
            // HideEnd removes both subscriptions.
            _treasureChestManager.OnChange += UpdateWindowData;
            _timer.ONE_SECOND_TICK += UpdateTimerText;
            UpdateWindowData();
        }

        private void OnPreviousClick()
        {
            Move(ScrollDirection.Left);
        }

        private void OnNextClick()
        {
            Move(ScrollDirection.Right);
        }

        private void Move(ScrollDirection direction)
        {
            if (direction.Equals(ScrollDirection.None))
            {
                return;
            }
            
            // The tap sound plays even when the clamp below leaves the page unchanged.
            _soundManager.Play(AudioNames.TapButtonSound);
            
            // Pressing Right on page 3 clamps to 3, so the check below returns without a redraw
            // and without changing the direction.
            int newIndex = 
                Mathf.Clamp(direction.Equals(ScrollDirection.Right) 
                    ? _pageIndex + 1 
                    : _pageIndex - 1, FirstChestId, LastChestId);
            
            if (newIndex == _pageIndex)
            {
                return;
            }
             
            _pageIndex = newIndex;
            _direction = direction;
            UpdateWindowData();
        }

        private void UpdateWindowData()
        {
            UpdatePageData();
            UpdateChests();
        }
        
        private void UpdatePageData()
        {
            UpdateTimerText();
            int levelToShow = _pageIndex;
            // The countdown is hidden once this page's chest is open or the event has expired.
            Target.TimerEnabled = !IsChestOpen(levelToShow) && !_treasureChestManager.IsExpired;
            // The format receives the page and the total, such as 2 and 3.
            Target.SubTitleText = string.Format(
                _localizationManager.Localize("TreasureChestIndex", LocalesCategory.GameEvents), 
                levelToShow, 
                LastChestId);
            Target.CheckmarkEnabled = IsChestOpen(levelToShow);
            Target.NextArrowEnabled = levelToShow != LastChestId;
            Target.PreviousArrowEnabled = levelToShow != FirstChestId;
            UpdatePrizesInfo();
            UpdateDescription();
        }

        private void UpdateChests()
        {
            // Clears the old pair and its pending callbacks first. Slot 0 is ChestContainer and
            // slot 1 is NextChestContainer.
            ClearChests();
            // Out-of-range ids fall back in GetChestType: page 3 with no direction asks for id 4
            // as the next chest and gets TreasureWood.
            SetChest(GetChestType(CurrentChestIndex), 0);
            SetChest(GetChestType(NextChestIndex), 1);
        }

        private void SetChest(ChestType type, int containerIndex)
        {
            PrefabResult result = _chestsConfigurator.GetInstance(type, PrefabPriority.High);
            // Both maps are filled before the completion check, so SetTarget can find this
            // request's slot and type whether it runs now or later.
            _containers.Add(result, containerIndex);
            _types.Add(result, type);
            // A completed result is placed at once; otherwise SetTarget runs when loading
            // finishes.
            if (result.IsCompleted)
            {
                SetTarget(result);
            }
            else
            {
                result.COMPLETE += SetTarget;
            }
        }

        private void SetTarget(PrefabResult result)
        {
            // Unsubscribing first means each result is handled once, even when SetTarget is called
            // directly.
            result.COMPLETE -= SetTarget;
            // A load that finishes after unmediation is dropped without being instantiated.
            if (!IsMediated)
            {
                return;
            }

            GameObject instance = result.Instantiate();
            // When there is no instance or no chest component, nothing is placed or tracked for
            // release.
            if (instance == null)
            {
                return;
            }
            
            RewardsWindowChestView chestView = instance.GetComponent<RewardsWindowChestView>();
            if (chestView == null)
            {
                return;
            }

            Transform transformOfInstance = chestView.transform;
            // The chest is parented without keeping its world position, then reset to the slot's
            // origin at unit scale.
            transformOfInstance.SetParent(ContainerByResult(result), false);
            transformOfInstance.localPosition = Vector3.zero;
            transformOfInstance.localScale = Vector3.one;
            chestView.SetActive(true);
            chestView.Mode = ChestMode.Closed;
            chestView.AnimateIn(true);
            // The chest type casts back to its id. Only an open chest whose id equals the current
            // page plays the open animation. For example, after moving right from 1 to 2, chest 1
            // in slot 0 stays closed and chest 2 in slot 1 opens if it has been opened.
            int chestId = (int)GetChestType(result);
            if (IsChestOpen(chestId) && _pageIndex == chestId)
            {
                chestView.ResetTrigger();
                chestView.AnimateOpen();
            }

            // The slide clip is started by the slot-1 chest, only after a paging move, from time 0
            // on layer 0. The direction picks the clip.
            if (ContainerIndex(result) == 1 && _direction != ScrollDirection.None)
            {
                Target.ViewAnimator.Play(_direction == ScrollDirection.Left 
                    ? "ChangeChestSpriteLeft" 
                    : "ChangeChestSpriteRight", 0, 0f);
            }
            // ClearChests releases only the instances tracked here.
            _currentGameObjects.Add(instance);
        }

        /// <summary>
        /// An unknown result yields 0, so it would land in ChestContainer.
        /// </summary>
        private int ContainerIndex(PrefabResult result)
        {
            _containers.TryGetValue(result, out int ci);
            return ci;
        }

        private Transform ContainerByResult(PrefabResult result)
        {
            return ContainerIndex(result) == 0 ? Target.ChestContainer : Target.NextChestContainer;
        }

        private void UpdateDescription()
        {
            ChestType type = _treasureChestManager.ConvertChestIdToChestType(_pageIndex);
            Dictionary<ChestType, int> chestsLevels = _treasureChestManager.GetChestsLevels();
            // The manager's map must contain this type or the indexer throws. The shown level is
            // the stored value plus one, so a stored 4 shows as 5.
            int level = chestsLevels[type] + 1;

            // Pages up to the received chest count show congratulations. Later pages show the
            // beat-level text with {levelNumber} filled in.
            if (_treasureChestManager.ReceivedChests >= _pageIndex)
            {
                Target.DescriptionText = 
                    _localizationManager.Localize("TreasureChestPopUpCongratulations", LocalesCategory.Default);
            }
            else
            {
                Target.DescriptionText = 
                    _localizationManager.Localize("TreasureChestPopUpBeatLevel", LocalesCategory.Default)
                        .Replace("{levelNumber}", level.ToString());
            }
        }

        private void UpdateTimerText()
        {
            // Seconds left are the expiry stamp minus the current UTC timestamp. After expiry this
            // goes negative and is passed to Format as is.
            long seconds = _treasureChestManager.ExpireTimeStamp - DorbeRo.Utils.Time.DateOptions.ConvertToTimestamp(DorbeRo.Utils.TimeHelper.UtcNow());
            Target.TimerText = DorbeRo.Utils.TimeHelper.Format(seconds, false, true, true, true);
        }

        protected override void UpdateLocales()
        {
            // The subtitle is rebuilt here with the current page so a locale change updates it.
            Target.TitleLabel = _localizationManager.Localize("TreasureChestPopUpTitle", LocalesCategory.Default);
            Target.SubTitleText = string.Format(
                _localizationManager.Localize("TreasureChestIndex", LocalesCategory.GameEvents), 
                _pageIndex,
                LastChestId);
            Target.ContinueButtonText = _localizationManager.Localize("Continue", LocalesCategory.Default);
        }

        private void ClearChests()
        {
            // Pending requests lose their SetTarget callback first, so a late load cannot add a
            // chest to the new pair.
            foreach (PrefabResult pending in _containers.Keys)
            {
                pending.COMPLETE -= SetTarget;
            }
            // Placed instances are released, then chests are unloaded, then all three collections
            // are emptied together.
            _chestsConfigurator.Release(_currentGameObjects);
            _chestsConfigurator.UnloadChests();
            _currentGameObjects.Clear();
            _containers.Clear();
            _types.Clear();
        }

        /// <summary>
        /// An unknown result yields the default ChestType.
        /// </summary>
        private ChestType GetChestType(PrefabResult result)
        {
            _types.TryGetValue(result, out ChestType type);
            return type;
        }

        /// <summary>
        /// Ids above 3 map to TreasureWood and ids below 1 map to TreasureGold. Ids from 1 to 3
        /// cast directly to ChestType.
        /// </summary>
        private static ChestType GetChestType(int chestId)
        {
            return chestId > LastChestId
                ? ChestType.TreasureWood 
                    : chestId < FirstChestId 
                        ? ChestType.TreasureGold 
                            : (ChestType)chestId;
        }

        /// <summary>
        /// Mirrors the chest pair except past the last page: with no direction or Left on page 3,
        /// the next prizes repeat page 3 instead of id 4.
        /// </summary>
        private void UpdatePrizesInfo()
        {
            int currentIndex = _direction == ScrollDirection.Right ? _pageIndex - 1 : _pageIndex;
            int nextIndex = _direction != ScrollDirection.Right && _pageIndex < LastChestId ? _pageIndex + 1 : _pageIndex;
            Target.SetPrizes(GetPrizes(currentIndex), GetPrizes(nextIndex));
        }

        private IEnumerable<PrizeEntity> GetPrizes(int chestId)
        {
            ChestType type = _treasureChestManager.ConvertChestIdToChestType(chestId);
            var prizes = _treasureChestManager.GetChestsRewards();
            // The indexer throws if the type is missing, and a null list gives no prizes.
            var rewards = prizes[type];
            var entities = new List<PrizeEntity>();
            var prizeItems = rewards ?? new List<RewardItem>();
            foreach (var reward in prizeItems)
            {
                // An InfinityLives quantity is formatted as a duration; any other quantity shows
                // as "x" plus the number, such as x5.
                string text = reward.Id == GeneralItemId.InfinityLives
                    ? DorbeRo.Utils.TimeHelper.Format(reward.Quantity, false, true, false, false)
                    : "x" + reward.Quantity;

                entities.Add(new PrizeEntity
                {
                    Text = text,
                    Icon = _rewardsConfigurator.GetSprite(reward.Id)
                });
            }

            return entities;
        }

        private bool IsChestOpen(int chestId)
        {
            return _treasureChestManager.IsChestOpen(chestId);
        }

        /// <summary>
        /// Undoes ShowStart's subscriptions and releases the chests.
        /// </summary>
        public override void HideEnd()
        {
            base.HideEnd();
            _treasureChestManager.OnChange -= UpdateWindowData;
            _timer.ONE_SECOND_TICK -= UpdateTimerText;
            ClearChests();
        }

        /// <summary>
        /// Removes the button handlers added in Mediate.
        /// </summary>
        public override void UnMediate()
        {
            base.UnMediate();

            Target.CONTINUE -= OnContinueClick;
            Target.PREVIOUS -= OnPreviousClick;
            Target.NEXT -= OnNextClick;
        }

        private void OnContinueClick()
        {
            // Built from Data before Close and used by every branch below.
            TreasureChestWindowData treasureChestWindowData = new TreasureChestWindowData(Data);

            _soundManager.Play(AudioNames.TapButtonSound);
            Close(false);

            // When a sequence is present, it is aborted and no other window opens.
            if (treasureChestWindowData.Sequence != null)
            {
                treasureChestWindowData.RaiseOnSequenceAborted();
                return;
            }

            // With no lives and no unlimited lives, the more-lives window is forced open with this
            // window as the caller; otherwise level start opens.
            if (_livesManager.IsNoLives && !_livesManager.IsUnlimitedLives)
            {
                agg.ForceOpen(WindowId.MORE_LIVES, new MoreLivesWindowData
                {
                    CallerWindowId = WindowId.TREASURE_CHEST,
                    CallerWindowData = treasureChestWindowData,
                    Sequence = treasureChestWindowData.Sequence
                });
            }
            else
            {
                // The bridge index is set to the player's level before level start opens.
                _match2Bridge.Match2SelectedIndex = _playerManager.Level;
                agg.Open(WindowId.LEVEL_START, new LevelStartWindowData
                {
                    Sequence = treasureChestWindowData.Sequence
                });
            }
        }

        /// <summary>
        /// Only closing by the icon aborts the sequence. Continue passes false and handles the
        /// sequence itself.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            if (byIconClick && Data != null)
            {
                Data.RaiseOnSequenceAborted();
            }

            base.Close(byIconClick);
        }
    }
}
