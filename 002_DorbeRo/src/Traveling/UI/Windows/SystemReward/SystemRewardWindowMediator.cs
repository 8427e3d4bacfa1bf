/*
 * Presents a reward sent by support: a localized message, one icon and count per booster in the
 * current reward, and a character. Every close request first asks the system reward manager to
 * collect the reward. When collection finishes it opens the achieve-reward window and only then
 * runs the base close. A _processing flag, reset in Mediate, makes repeated close requests do
 * nothing while collection is pending.
 */
using System;
using Base.Managers;
using Injection;
using MVC.Unity;
using Traveling.Managers;
using Traveling.UI.Windows.Confirmation;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

// ReSharper disable once CheckNamespace
namespace Traveling.UI.Windows.SystemReward
{
    public class SystemRewardWindowMediator : BaseWindowMediator<SystemRewardWindowView, SequenceWindowData>
    {
        [Inject] private BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon.IIconService _iconService;
        [Inject] private ISystemRewardManager _systemRewardManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject] private IGameManager _gameManager;
        
        private bool _processing;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _processing = false;
            UpdateLocales();
            // The item prefab loads asynchronously; the reward rows are built in the completion
            // callback.
            _loadPrefabHelpManager.LoadPrefab("ITEMWITHTEXT - CONFIRMATION", OnConfirmationWithTextLoadComplete, PrefabPriority.Normal);
        }
        
        public override void ShowStart()
        {
            base.ShowStart();
            _characterManager.Spawn(new Vector2(0, -380), Target.CharacterContainer, 1);
            _characterManager.PlayAnimation(CharacterAnimationType.Idle);
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _characterManager.Despawn();
        }

        private void OnConfirmationWithTextLoadComplete(PrefabResult result)
        {
            // One row per booster entry, so two entries give two rows; the key is cast to
            // GeneralItemId for the icon and the value is shown as the count.
            foreach (var reward in _systemRewardManager.CurrentReward.Boosters)
            {
                var item = result.Instantiate().GetComponent<ConfirmationItemWithText>();
                item.Icon.AsyncSprite = _iconService.GetGeneralItemIconOutline((GeneralItemId)reward.Key);
                item.CountText.text =  reward.Value.ToString();
                // Passing false keeps the item's local transform under the new parent, and the 1.4
                // scale is applied afterwards.
                item.transform.SetParent(Target.RewardContainer,false);
                item.transform.localScale = Vector3.one * 1.4f;
            }
        }

        protected override void UpdateLocales()
        {
            base.UpdateLocales();

            // The reward message is used as a localization key; a null or empty message falls back
            // to the default support message key.
            var message = String.IsNullOrEmpty(_systemRewardManager.CurrentReward.Message)
                ? "DefaultMessageFromSupport"
                : _systemRewardManager.CurrentReward.Message;
            
            Target.TitleLabel = LocalizationManager.Localize("MessageFromSupport", LocalesCategory.Default);
            Target.MessageText.text = LocalizationManager.Localize(message,LocalesCategory.Default);
            Target.ClaimText.text = LocalizationManager.Localize("Claim", LocalesCategory.Default);
        }
        
        public override void UnMediate()
        {
            base.UnMediate();
        }
        
        protected override void Close(bool byIconClick = false)
        {
            if (_processing)
            {
                return;
            }

            _processing = true;
            // The sequence is read before collection starts, so the callback uses the sequence
            // present at close time.
            var sequence = Data?.Sequence;
            _systemRewardManager.CollectReward(() =>
            {
                OnRewardCollected(byIconClick, sequence);
            });
            
        }

        private void OnRewardCollected(bool byIconClick, SequenceData sequence)
        {
            // The sequence abort is handed to the achieve-reward window as its callback rather
            // than raised here.
            WindowManager.Open(WindowId.ACHIEVE_REWARD,
                new AnimateAchieveRewardWindowData(() => { sequence?.ABORTED(); }));
            
            base.Close(byIconClick);
        }

    }
}
