/*
 * One path node of the log window, with a text label, an integer Id, and an OnClick that passes an
 * int and a string.
 */
using System;
using UnityEngine;

namespace Base.UI.Debug
{
    public interface ILogWindowPartPathView
    {
        string NodeLabel { get; set; }
        int Id { get; set; }
        event Action<int, string> OnClick;
        void Set(LogWindowPartPathData data);
        void Show();
        void Hide();
        void Destroy();
        void SetParent(Transform parent);
    }
}
