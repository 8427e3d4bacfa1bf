/*
 * A right-column log row with the same labels and lifecycle as the left row. Its OnClick also
 * hands listeners a string, where the left row's event carries only an int.
 */
using System;
using UnityEngine;

namespace Base.UI.Debug
{
    public interface ILogWindowRightItemView
    {
        string KeyLabel { get; set; }
        string TypeLabel { get; set; }
        string ValueLabel { get; set; }
        int Id { get; set; }
        event Action<int, string> OnClick;
        void Set(LogWindowRightItemData data);
        void Show();
        void Hide();
        void SetParent(Transform parent);
        void Destroy();
    }
}
