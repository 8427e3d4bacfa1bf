/*
 * Describes a view that switches between Master and Detail states, with an optionally animated
 * switch. It has a title view, a set of contents and one active content. OnStateChangedEvent
 * carries a MasterDetailViewStates value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public interface IMasterDetailView
{
    event Action<MasterDetailViewStates> OnStateChangedEvent;

    IMasterDetailTitleView Title { get; }

    IEnumerable<IMasterDetailContent> Contents { get; }
    IMasterDetailContent ActiveContent { get; }

    MasterDetailViewStates State { get; }

    void Init();
    void DeInit();

    void OnViewEnable();
    void OnViewDisable();

    void SwitchState(MasterDetailViewStates state, bool isAnimated);
}
