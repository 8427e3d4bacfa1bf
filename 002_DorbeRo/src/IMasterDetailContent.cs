/*
 * One content panel of a master-detail view, linked to its root view.
 */
using UnityEngine;

public interface IMasterDetailContent
{
    MasterDetailViewStates State { get; }
    IMasterDetailView RootView { get; set; }
    bool IsShown { get; }

    void Show();
    void Hide();
}
