/*
 * One left-column log row with three text labels and an integer Id. Set fills the row from
 * LogWindowLeftItemData, and OnClick hands listeners an int.
 */
using System;
using UnityEngine;

namespace Base.UI.Debug
{
    public interface ILogWindowLeftItemView
    {
        string ValueLabel { get; set; }
        string KeyLabel { get; set; }
        string TypeLabel { get; set; }
        int Id { get; set; }
        event Action<int> OnClick;
        void Set(LogWindowLeftItemData data);
        void Show();
        void Hide();
        void SetParent(Transform parent);
        void Destroy();
    }
}
