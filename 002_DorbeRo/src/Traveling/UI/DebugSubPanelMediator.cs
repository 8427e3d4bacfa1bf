using MVC.Mediator;

namespace Traveling.UI
{
    /// <summary>
    /// Typed mediator. It keeps the mediated view as Target and forwards Show and Hide to that view
    /// after updating IsVisible.
    /// </summary>
    public abstract class DebugSubPanelMediator<T> : DebugSubPanelMediator, IMediator<T> where T : DebugSubPanelView
    {
        public T Target { get; set; }

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // The `as` cast gives null for a value of another type, and Show or Hide would then
            // throw on Target.
            Target = value as T;
        }

        public override void Show()
        {
            base.Show();
            Target.Show();
        }

        public override void Hide()
        {
            base.Hide();
            Target.Hide();
        }
    }

    /// <summary>
    /// Untyped base that only tracks visibility. Mediate and UnMediate are hooks for subclasses.
    /// </summary>
    public abstract class DebugSubPanelMediator : IMediator
    {
        public bool IsVisible { get; private set; }

        public virtual void Mediate(object value)
        {
        }

        public virtual void UnMediate()
        {
        }

        public virtual void Show()
        {
            IsVisible = true;
        }

        public virtual void Hide()
        {
            IsVisible = false;
        }
    }
}
