/*
 * Contracts for a dynamic scroll list: a store reports its child count and supplies and updates an
 * item per row, and a component store also hands out and releases prefabs. Items expose their
 * height, row and RectTransform. IInputField pairs an IText with a placeholder Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public interface IStore
    {
        int ChildCount();
        IDynamicScrollItem GetItem(int row, bool forShow);
        void UpdateItem(int row, IDynamicScrollItem item);
    }

    public interface IComponentStore : IStore
    {
        RectTransform GetPrefab(int row);
        void ReleasePrefab(Transform item);
    }

    public interface IDynamicScrollItem
    {
        float Height { get; }
        int Row { get; set; }
        RectTransform RectTransform { get; }
    }

    public interface IInputField
    {
        IText textComponent { get; set; }
        Graphic placeholder { get; set; }
    }
}
