/*
 * Unity view for the system reward window that exposes its reward and character containers and its
 * message and claim text components directly, so the mediator sets their text and parents reward
 * items itself.
 */
using Base.UI;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Windows;
using BaseWindowView = DorbeRo.UI.Windows.BaseWindowView;

// ReSharper disable once CheckNamespace
namespace Traveling.UI.Windows.SystemReward
{
    public class SystemRewardWindowView : BaseWindowView
    {
        [SerializeField] private TextOverride _messageText;
        [SerializeField] private TextOverride _claimText;
        [SerializeField] private Transform _characterContainer;
        [SerializeField] private Transform _rewardContainer;

        public Transform RewardContainer => _rewardContainer;
        public Transform CharacterContainer => _characterContainer;
        public TextOverride MessageText => _messageText;
        public TextOverride ClaimText => _claimText;
    }
}
