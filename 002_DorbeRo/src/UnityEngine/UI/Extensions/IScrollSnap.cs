/*
 * Internal scroll snap contract: page changes, current page and a lerp toggle.
 */
namespace UnityEngine.UI.Extensions {
    internal interface IScrollSnap {
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }
}
