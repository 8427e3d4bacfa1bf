/*
 * Top log window: exposes both column views, creates path nodes, takes LogWindowData through Set,
 * and raises OnRefresh without arguments.
 */
using System;

namespace Base.UI.Debug
{
    public interface ILogWindowView
    {
        ILogWindowLeftView LeftView { get;}
        ILogWindowRightView RightView { get;}
        ILogWindowPartPathView CreatePartPath();
        event Action OnRefresh;
        void Destroy();
        void Hide();
        void Show();
        void Set(LogWindowData data);
    }
}
