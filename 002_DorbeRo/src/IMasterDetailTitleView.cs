/*
 * Title bar of a master-detail view. It holds per-state title text, switches state with or without
 * animation, and takes one action callback.
 */
using UnityEngine;
using System;

public interface IMasterDetailTitleView
{
    MasterDetailViewStates State { get; }

    void Init();
    void DeInit();

    void SetTitleText(MasterDetailViewStates state, string text);
    void SwitchState(MasterDetailViewStates state, bool isAnimated);
    void SetActionCallback(Action callback);
}
