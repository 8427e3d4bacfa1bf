/*
 * Keeps one logic object per ability id and routes the player's taps. Taps on ability buttons go
 * to selection, and taps on board entities go to playing the selected ability. Initialize builds
 * the four abilities and passes each the shared contexts and services, and Dispose releases them.
 * SelectAbility holds at most one selected ability in _selectAbility. PlayAbility either launches
 * that ability and raises StartAbility with its id, or plays a wrong-tap animation on the tapped
 * item. Both refuse to act while any ability is still active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match2.Data;
using Match2.Utilities;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    public class AbilityService : BaseService
    {
        /// <summary>
        /// Subscriptions are held by a OneListener: the event accessors forward add and remove to
        /// it, and PlayAbility raises it with SafeInvoke once an ability starts playing.
        /// </summary>
        private readonly OneListener<AbilityId> _startAbility = new OneListener<AbilityId>();
        public event Action<AbilityId> StartAbility
        {
            add => _startAbility.Add(value);
            remove => _startAbility.Remove(value);
        }

        /// <summary>
        /// Computed on every read by scanning the dictionary, so it reflects each ability's own
        /// flag and not _selectAbility.
        /// </summary>
        public bool IsSelected => _collection.Values.Any(x => x.IsSelected);

        /// <summary>
        /// An ability is active from its Play until it calls Complete.
        /// </summary>
        public bool IsActive => _collection.Values.Any(x => x.IsActive);

        /// <summary>
        /// The ability the player has chosen, or null; cleared here when it is played or toggled
        /// off.
        /// </summary>
        private BaseAbilityLogic _selectAbility;
        /// <summary>
        /// Null before Initialize and after Dispose; SelectAbility and PlayAbility read it
        /// unguarded, so Initialize must have run first.
        /// </summary>
        private Dictionary<AbilityId, BaseAbilityLogic> _collection;

        #region Implementation BaseService

        protected override void Initialize()
        {
            // Re-initializing disposes the previous abilities so they drop their service
            // references before being replaced.
            if (_collection != null)
                Dispose();

            _collection = new Dictionary<AbilityId, BaseAbilityLogic>
            {
                {AbilityId.Hammer, new HammerAbility() },
                {AbilityId.ColorMagnet, new ColorMagnetAbility() },
                {AbilityId.CrossFireworks, new CrossFireworksAbility() },
                {AbilityId.LinePowerUpMaker, new RocketMakerAbility() }
            };

            foreach (var item in _collection)
            {
                // Each ability gets its dictionary key as Id, so SelectAbility can compare Id with
                // view.Id and also index the dictionary by view.Id.
                item.Value.Initialize(item.Key, _contexts, _services);
            }
        }

        public override void Dispose()
        {
            if (_collection != null)
            {
                foreach (var item in _collection.Values)
                {
                    item?.Dispose();
                }
                _collection = null;
            }
        }
        #endregion

        #region Public method

        /// <summary>
        /// Toggles the ability whose button was tapped and places the button view at the given
        /// start transform.
        /// </summary>
        public void SelectAbility(AbilityItemView view, Vector3 startPosition, Vector3 startScale)
        {
            // While items move or a power-up plays, no new selection is made, but tapping the
            // already selected button still cancels it.
            if (_services.GameBoardEvents.IsMovingItems || _services.GameBoardEvents.IsPlayPowerUp)
            {
                if (_selectAbility != null && _selectAbility.Id == view.Id)
                {
                    _selectAbility.Unselect();
                    _selectAbility = null;
                }
                return;
            }

            if (_collection.Values.Any(x => x.IsActive))
                return;

            // Tapping the selected button a second time deselects it.
            if (_selectAbility != null && _selectAbility.Id == view.Id)
            {
                _selectAbility.Unselect();
                _selectAbility = null;
            }
            else
            {
                view.transform.position = startPosition;
                view.transform.localScale = startScale;

                // The new ability is selected before the old one is unselected; switching from
                // Hammer to ColorMagnet leaves only ColorMagnet selected.
                var abilityController = _collection[view.Id];
                abilityController.Select(view);
                _selectAbility?.Unselect();
                _selectAbility = abilityController;
            }
        }

        public void PlayAbility(GameEntity targetEntity)
        {
            if (_collection.Values.Any(x => x.IsActive))
                return;

            if (_selectAbility != null)
            {
                // The selection is cleared after Play, so further board taps do nothing until the
                // player selects again.
                if (_selectAbility.IsTapValid(targetEntity) && !_services.GameBoardEvents.IsMovingItems)
                {
                    _selectAbility.Play(targetEntity);
                    _startAbility.SafeInvoke(_selectAbility.Id);
                    _selectAbility = null;
                }
                else if (targetEntity.hasElementType || targetEntity.hasPowerUp)
                {
                    // An invalid tap on an element or power-up shakes that item; taps on other
                    // entities are ignored and the selection is kept.
                    var view = _services.ItemViews.Pool.Get(targetEntity);
                    var animationWrongTap = string.Empty;
                    if (targetEntity.hasCage)
                    {
                        // A caged item picks its animation by remaining gradation, e.g. a cage
                        // with 2 left plays "WrongTap2".
                        animationWrongTap = $"WrongTap{targetEntity.gradation.RemainingCount}";
                    }
                    else
                    {
                        animationWrongTap = "WrongTap";
                    }

                    // An animation already running is not interrupted.
                    if (!view.IsAnimationPlay)
                        view.Animation = animationWrongTap;
                }
            }
        }

        /// <summary>
        /// Mirrors the first guard in SelectAbility.
        /// </summary>
        public bool IsSelectAbilityValid()
        {
            return !_services.GameBoardEvents.IsMovingItems && !_services.GameBoardEvents.IsPlayPowerUp;
        }
        #endregion
    }
}
