/*
 * Describes an animator that gets a chest view through SetChestView and dispatches the rewards
 * passed to StartDispatch. It reports animation type and state changes through
 * OnAnimationStateChangedEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DorbeRo.Match2;

public interface IRewardsAnimator
{
    event Action<RewardsAnimator.AnimationTypes, RewardsAnimator.AnimationStates> OnAnimationStateChangedEvent;

    void Init();
    void DeInit();

    void SetChestView(IChestView chestView);
    void ResetAnimator();

    void StartDispatch(IEnumerable<RewardItem> rewards);

    void Show();
    void Hide();
}
