/*
 * Drives the chest rewards window through a fixed cycle. ShowStart loads and places the chest for
 * Data.Type, then initialises RewardsAnimator and starts its Show animation. The first button
 * press after Show ends dispatches the rewards; unless IgnoreRewardDispatch is set, that press
 * also credits the inventory and sends analytics. A press after Dispatch ends starts Hide. The
 * animator's STATE_CHANGE events gate the buttons: they are disabled while an animation runs, and
 * the finished animation type is recorded for OnActionClicked to switch on. When Hide ends the
 * window closes and opens the achieve-reward window, and HideEnd reports the rewards, releases the
 * chest and disposes the animator.
 */
using System;
using System.Collections.Generic;

using Base.Managers;
using Base.UI;

using MVC.Unity;

using UnityEngine;

using UnityEngine.UI;

using DorbeRo.Managers;

using DorbeRo.Enums;

using DorbeRo.VO;

using Injection;

using AnimationState = DorbeRo.Enums.AnimationState;

namespace DorbeRo.UI.Windows
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class RewardsWindowMediator : BaseWindowMediator<RewardsWindowView, RewardsWindowData>
    {
        [Inject] private ITBLocalizationManager _localizationManager = default;

        [Inject] private IInventoryManager _inventoryManager = default;

        [Inject] private IAnalyticManager _analyticManager = default;

        [Inject] private ISoundManager _soundManager = default;

        [Inject] private IInject _inject = default;

        private RewardsAnimator _animator;

        private ChestsConfigurator _chestsConfigurator;

        private RewardsConfigurator _rewardsConfigurator;

        private RewardsWindowChestView _chestView;

        private MVC.Unity.PrefabResult _chestResult;

        private AnimationType _animationType;

        /// <summary>
        /// Open and Claim share one handler, because the branch taken depends on the last finished
        /// animation and not on which button fired. The configurators receive their dependencies
        /// through _inject right after construction.
        /// </summary>
        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.Open += OnActionClicked;
            Target.Claim += OnActionClicked;

            _animator = Target.RewardsAnimator;
            _animator.STATE_CHANGE += OnStateChanged;

            _chestsConfigurator = new ChestsConfigurator();
            _rewardsConfigurator = new RewardsConfigurator();

            _inject.Inject(_chestsConfigurator);
            _inject.Inject(_rewardsConfigurator);
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.Open -= OnActionClicked;
            Target.Claim -= OnActionClicked;

            _animator.STATE_CHANGE -= OnStateChanged;
        }

        public override void ShowStart()
        {
            base.ShowStart();

            // Preload is paired with the Unload in HideEnd for the same Data.Type.
            _chestsConfigurator.Preload(Data.Type);

            _localizationManager.OnChange += SetLocalizations;

            SetLocalizations();
            SetChest();
            SetAnimator();

            // Initial button state: only Open is visible, and Claim stays hidden until a press
            // swaps them.
            Target.OpenButtonEnabled = true;
            Target.ClimeButtonEnabled = false;
            Target.OpenButtonInteractable = true;
            Target.ClimeButtonInteractable = true;
        }

        public override void HideEnd()
        {
            base.HideEnd();

            // Callbacks receive a fresh copy of the rewards built by the Rewards property, not
            // Data.Rewards itself.
            Data.OnHideEnd?.Invoke(Rewards);

            _localizationManager.OnChange -= SetLocalizations;

            if (_chestView != null)
            {
                // The chest instance is released before its type is unloaded. If loading never
                // produced a view, _chestView is null and only Unload runs.
                _chestsConfigurator.Release(_chestView.gameObject);
            }

            _chestsConfigurator.Unload(Data.Type);
            _animator.Dispose();
        }

        /// <summary>
        /// This override is empty, so a back or escape request leaves the window open.
        /// </summary>
        public override void Back(bool byEscapeClick = false) { }

        private void SetLocalizations()
        {
            Target.OpenButtonText = _localizationManager.Localize("Open");
            Target.ClimeButtonText = _localizationManager.Localize("Claim");
        }

        private void SetChest()
        {
            // The prefab may still be loading. A completed result is placed at once; otherwise
            // SetTarget waits on COMPLETE.
            _chestResult = _chestsConfigurator.GetInstance(Data.Type, PrefabPriority.High);

            if (_chestResult.IsCompleted)
            {
                SetTarget(_chestResult);
            }
            else
            {
                _chestResult.COMPLETE += SetTarget;
            }
        }

        /// <summary>
        /// This does nothing until SetTarget has set _chestView, and SetTarget calls it again once
        /// the chest exists, so animation starts whichever way loading finishes.
        /// </summary>
        private void SetAnimator()
        {
            if (_chestView != null)
            {
                _animator.Initialize(_chestView, _rewardsConfigurator);
                _animator.ResetAnimator();
                _animator.Show();
            }
        }

        private void SetTarget(MVC.Unity.PrefabResult result)
        {
            // Unsubscribing first means a result is handled only once; the call is harmless when
            // SetTarget was invoked directly.
            result.COMPLETE -= SetTarget;

            GameObject instance = result.Instantiate();

            // A failed instantiate, or a prefab without RewardsWindowChestView, leaves the window
            // with no chest and the animator uninitialised.
            if (instance == null)
            {
                return;
            }

            _chestView = instance.GetComponent<RewardsWindowChestView>();

            if (_chestView == null)
            {
                return;
            }

            // Chest types whose numeric value is above Star's go into BoxContainer; the rest go
            // into ChestContainer.
            bool isBox = (int)Data.Type > (int)ChestType.Star;

            Transform chestTransform = _chestView.transform;
            chestTransform.SetParent(isBox ? Target.BoxContainer : Target.ChestContainer, false);
            chestTransform.localPosition = Vector3.zero;
            // The chest is placed at the container's origin and scaled uniformly, so a ChestScale
            // of 0.8 gives (0.8, 0.8, 0.8).
            chestTransform.localScale = Vector3.one * Target.ChestScale;

            _chestView.SetActive(true);
            _chestView.Mode = ChestMode.Closed;

            SetAnimator();
        }

        /// <summary>
        /// Started disables both buttons. Ended re-enables them and stores the type for
        /// OnActionClicked to read next, and a finished Hide closes the window.
        /// </summary>
        private void OnStateChanged(AnimationType animationType, AnimationState state)
        {
            switch (state)
            {
                case AnimationState.Started:
                {
                    Target.OpenButtonInteractable = false;
                    Target.ClimeButtonInteractable = false;
                    break;
                }
                case AnimationState.Ended:
                {
                    _animationType = animationType;

                    Target.OpenButtonInteractable = true;
                    Target.ClimeButtonInteractable = true;

                    if (animationType == AnimationType.Hide)
                    {
                        Close(false);
                    }

                    break;
                }
            }
        }

        private void OnActionClicked()
        {
            _soundManager.Play(AudioNames.TapButtonSound);

            Target.OpenButtonInteractable = false;
            Target.ClimeButtonInteractable = false;

            // _animationType is the last animation that ended, or the default 0 if none has ended
            // yet. After Dispatch ends, isOpen is true, so Open is hidden and Claim is shown.
            bool isOpen = _animationType == 0 || _animationType == AnimationType.Dispatch;

            Target.OpenButtonEnabled = !isOpen;
            Target.ClimeButtonEnabled = isOpen;

            // When the stored type is neither Show nor Dispatch, a press only swaps the buttons
            // and starts no animation, so the buttons stay non-interactable until some animation
            // ends.
            switch (_animationType)
            {

                case AnimationType.Show:
                {
                    // StartDispatch takes Data.Rewards directly and plays the collected sound
                    // through its callback.
                    _animator.StartDispatch(Data.Rewards, () => _soundManager.Play(AudioNames.RewardCollectedSound));

                    // IgnoreRewardDispatch skips both the inventory credit and the analytics
                    // event, but OnRewardReceived still fires.
                    if (!Data.IgnoreRewardDispatch)
                    {
                        AddRewards();
                    }

                    Data.OnRewardReceived?.Invoke(Rewards);

                    break;
                }
                case AnimationType.Dispatch:
                {
                    _animator.Hide();
                    break;
                }
            }
        }

        private void AddRewards()
        {
            foreach (RewardItem reward in Rewards)
            {
                // Each reward is added by Id and Quantity, so duplicate Ids simply produce
                // repeated Add calls.
                _inventoryManager.Add(reward.Id, reward.Quantity);
            }

            SendAnalytics();
        }

        private void SendAnalytics()
        {
            Locations location = Locations.None;

            // Maps the chest type to an analytics location; any type not listed keeps
            // Locations.None.
            switch (Data.Type)
            {
                case ChestType.TreasureWood:
                case ChestType.TreasureSilver:
                case ChestType.TreasureGold:
                    location = Locations.TreasureChest; break;
                case ChestType.Postcard: location = Locations.PostcardChest; break;
                case ChestType.Star: location = Locations.StarChest; break;
                case ChestType.HillClimb: location = Locations.HillClimb; break;
                case ChestType.TopScores_1:
                case ChestType.TopScores_2:
                case ChestType.TopScores_3:
                case ChestType.TopScores_4:
                    location = Locations.TopScores; break;
            }

            _analyticManager.RewardCollect(Rewards, location);
        }

        /// <summary>
        /// Every read builds a new list of new RewardItem copies, so callers cannot change
        /// Data.Rewards through it, and each read allocates.
        /// </summary>
        private List<RewardItem> Rewards
        {
            get
            {
                var list = new List<RewardItem>();

                foreach (RewardItem r in Data.Rewards)
                {
                    list.Add(new RewardItem { Id = r.Id, Quantity = r.Quantity });
                }

                return list;
            }
        }

        protected override void Close(bool byIconClick = false)
        {
            // Data is read null-safely and the sequence is captured in a local, so the callback
            // passed to the achieve-reward window calls ABORTED on the sequence held at close
            // time.
            var sequence = Data?.Sequence;

            window.Open(WindowId.ACHIEVE_REWARD,
                new global::Traveling.UI.Windows.AnimateAchieveRewardWindowData(() => sequence?.ABORTED()));

            base.Close(byIconClick);
        }
    }
}
