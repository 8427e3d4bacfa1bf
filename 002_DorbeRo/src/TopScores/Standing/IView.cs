/*
 * Standing view contract exposing its transforms and visibility, with show, hide,
 * content-visibility, layout-ignore and popup switches; the content-visibility lock is the only
 * settable property.
 */
using UnityEngine;

namespace TopScores.Standing {
    public interface IView
    {
        Transform Transform { get; }
        RectTransform RectTransform { get; }
        bool IsVisible { get; }
        bool IsContentVisible { get; }
        bool IsContentVisibilityLocked { set; get; }
        void Show();
        void Hide();

        void SetContentVisible( bool state );
        void SetIgnoreLayout( bool state );
        void SetPopUp( bool state );
    }
}
