/*
 * Window mediator that instantiates a child prefab into the window's Container and drives a child
 * mediator of type T1, which Mediate creates and injects. On show, the child view is loaded once.
 * The child is then shown at once, or, when waiting for a server reply, the spinner is requested
 * and the child is shown only at ShowEnd. Spinner requests from this mediator or from the child
 * start a timer, and the view's spinner appears only if it is still requested half a second later.
 */
using Base.Managers;
using Injection;
using Managers;
using MVC.Unity;
using UnityEngine;

namespace Base.UI
{
    public abstract class AsyncLoadMediator<T, Z, T1> : BaseWindowMediator<T, Z> where T : AsyncLoadView where Z : WindowData where T1 : AsyncLoadChildMediator, new()
    {
        [Inject] private IPrefabManager _prefabManager;
        [Inject] private IInject _injector;
        [Inject] private ITimer _timer;

        private readonly string _prefabName;
        private readonly bool _isWaitingRequestFromServer;

        private AcyncLoadChildView _childView;
        private AsyncLoadChildMediator _childMediator;

        /// <summary>
        /// Delay in seconds between a spinner request and the spinner becoming visible, so a
        /// request cancelled within this time shows nothing.
        /// </summary>
        private const float kSpinnerTimeOffset = 0.5f;
        /// <summary>
        /// Game time after which TimerOnTick shows the spinner; each true request sets it again.
        /// </summary>
        private float _showedSpinnerTime;

        protected AsyncLoadMediator(string childPrefabName, bool isWaitingRequestFromServer)
        {
            _prefabName = childPrefabName;
            _isWaitingRequestFromServer = isWaitingRequestFromServer;
        }

        public override void Mediate(object value) {
            base.Mediate(value);
            MediateChild();
        }

        public override void UnMediate() {
            base.UnMediate();

            // The child is mediated only after a successful load, so its handler removal and
            // UnMediate apply only then.
            if (_childMediator.Mediated)
            {
                _childMediator.ACTIVE_SPINNER -= ShowSpinnerHandler;
                _childMediator.UnMediate();
            }

            // Dropping the child mediator means the next Mediate creates a fresh T1.
            _childMediator = null;

            // Removes the tick handler so a pending delayed spinner cannot appear after the window
            // is unmediated.
            _timer.TICK -= TimerOnTick;
        }

        public override void ShowStart() {
            base.ShowStart();
            // Loads the child view on the first show only; later shows reuse the instance in
            // _childView.
            CheckView();
            if (_isWaitingRequestFromServer) {
                ShowSpinner = true;
            } else {
                ShowChildView();
            }
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            if (_isWaitingRequestFromServer) {
                ShowChildView();
            }
        }

        public override void HideStart() {
            base.HideStart();
            _childMediator.Hide();
        }

        private void MediateChild() {
            _childMediator = new T1();
            _injector.Inject(_childMediator);
            // The prefab name is stored on the view, and LoadChildView reads it back from
            // Target.PrefabName.
            this.Target.PrefabName = _prefabName;
        }

        protected void CheckView() {
            if (null != _childView) {
                return;
            }
            LoadChildView();
        }

        private void LoadChildView() {
            // On an error result nothing is instantiated, _childView stays null and the child
            // mediator stays unmediated, so the next ShowStart tries the load again.
            var result = _prefabManager.Get(Target.PrefabName, true, PrefabPriority.Normal);
            if (!result.IsError) {
                GameObject go = result.Instantiate();
                _childView = go.GetComponent<AcyncLoadChildView>();
                _childMediator.Mediate(_childView);
                _childMediator.ACTIVE_SPINNER += ShowSpinnerHandler;
                // Passing false keeps the child's local transform values instead of preserving its
                // world position.
                _childView.transform.SetParent(Target.Container.transform, false);
            }
        }

        private void ShowChildView() {
            // Data and Target are passed on every show, so the child always sees the current
            // window data.
            _childMediator.WindowData = Data; 
            _childMediator.ParentView = Target;
            _childMediator.Show();
        }

        protected bool ShowSpinner
        {
            set
            {
                SetSpinnerValue(value);
                // The child view may be missing if the load in CheckView returned an error.
                if (null != _childView) {
                    // The child view is hidden while the spinner is requested and shown again on
                    // false.
                    _childView.gameObject.SetActive(!value);
                }
            }
        }

        private void ShowSpinnerHandler(bool value)
        {
            SetSpinnerValue(value);
        }

        private void SetSpinnerValue(bool value)
        {
            if (value)
            {
                // Example: a request at Time.time 10.0 sets the threshold to 10.5, and the first
                // tick after 10.5 shows the spinner.
                _showedSpinnerTime = UnityEngine.Time.time + kSpinnerTimeOffset;
                _timer.TICK += TimerOnTick;
            }
            else
            {
                // A false request hides the spinner and removes the tick handler, so a spinner
                // whose delay has not run out never appears.
                HideSpinnerView();
            }
        }

        private void TimerOnTick()
        {
            if (UnityEngine.Time.time > _showedSpinnerTime)
            {
                ShowSpinnerView();
            }
        }

        private void ShowSpinnerView()
        {
            // Removing the handler first makes the spinner show once per request and stops further
            // checks.
            _timer.TICK -= TimerOnTick;
            T dummy = Target;
            dummy.ShowSpinner = true;
        }

        private void HideSpinnerView()
        {
            _timer.TICK -= TimerOnTick;
            T dummy = Target;
            dummy.ShowSpinner = false;
        }
    }
}
