/*
 * Forms the base of the popup menu mediators. The controller calls Initialization with the id,
 * data and canvas layer. Mediate then receives the view, adds it to that layer, and subscribes
 * Close to the view's close button. Show and Hide run start and end hooks that subclasses can
 * override, and they keep IsDisplayed in step. The generic subclass exposes the same view typed as
 * T.
 */
using Base.Managers;
using MVC.Mediator;
using MVC.Unity;

namespace Base.UI
{
    public abstract class BaseMenuMediator : IBaseMenuMediator
    {
        /// <summary>
        /// Set only by Initialization. If Mediate runs before Initialization, SetView finds it null
        /// and skips adding the view to a layer.
        /// </summary>
        private UICanvasLayer _layer;

        public bool IsDisplayed { get; private set; }

        private bool IsAlreadyClosed { get; set; }
        public BaseMenuView View { get; protected set; }
        public MenuId Id { get; private set; }

        public MenuData Data { get; set; }

        public void Initialization(MenuId id, MenuData data, UICanvasLayer layer)
        {
            Id = id;
            _layer = layer;
            Data = data;
        }

        public virtual void Dispose()
        {
            View = null;
            Data = null;
        }

        public virtual void Mediate(object value)
        {
            View = value as BaseMenuView;

            SetView();

            // IsDisplayed becomes true as soon as Mediate runs, even when the cast produced no
            // view and before Show is called.
            if (!IsDisplayed)
            {
                IsDisplayed = true;
            }

            if (View != null)
            {
                View.CLOSE_BUTTON_CLICK += Close;
            }
        }

        public virtual void UnMediate()
        {
            if (View != null)
            {
                View.CLOSE_BUTTON_CLICK -= Close;
            }
        }

        public void Show()
        {
            // Without a view, Show changes nothing, including IsDisplayed.
            if (View != null)
            {
                IsAlreadyClosed = false;
                ShowStart();
                ShowEnd();

                if (!IsDisplayed)
                {
                    IsDisplayed = true;
                }
            }
        }

        public void Hide()
        {
            // The hooks run even without a view, because the default HideView checks for null
            // itself.
            HideStart();
            HideEnd();

            IsDisplayed = false;
        }

        public virtual void ShowStart()
        {
            ShowView();
        }

        public virtual void ShowEnd()
        {
        }

        public virtual void HideStart()
        {
            HideView();
        }

        public virtual void HideEnd()
        {
        }

        /// <summary>
        /// The close button hides the view directly, without running the hide hooks or clearing
        /// IsDisplayed.
        /// </summary>
        protected virtual void Close()
        {
            View.Hide();
        }

        public virtual void HideView()
        {
            if (View != null)
            {
                View.Hide();
            }
        }

        public virtual void ShowView()
        {
            if (View != null)
            {
                View.Show();
            }
        }

        protected virtual void SetView()
        {
            if (View != null && _layer != null)
                _layer.Add(View);
        }

        /// <summary>
        /// Rounds to the nearest hundred, with an exact half rounding down, and returns 100 for
        /// zero or negative input. Examples: 1250 gives 1200, 1251 gives 1300, and 40 gives 0.
        /// </summary>
        protected long RoundTo100(long value)
        {
            long fixRoundValue = value;
            if (fixRoundValue <= 0)
            {
                return 100;
            }

            long roundPart;
            if ((roundPart = fixRoundValue % 100) != 0)
            {
                fixRoundValue += roundPart > 50
                    ? 100 - roundPart
                    : -roundPart;
            }

            return fixRoundValue;
        }
    }

    public abstract class BaseMenuMediator<T> : BaseMenuMediator, IMenuMediator<T> where T : BaseMenuView
    {
        public T Target
        {
            // The view is stored as BaseMenuView, so Target is null when the mediated view is not
            // a T.
            get { return View as T; }
            set { View = value; }
        }
    }
}
