using Base.Managers;
using MVC;
using Injection;
using Managers;
using System;
using MVC.Managers;
using Location.Managers;
using Base;

namespace Location.Managers
{
    /// <summary>
    /// <para>
    /// Менеджер состояний модуля локаций.
    /// </para>
    /// </summary>
    public sealed class LocationStateManager : Manager
    {
        #region ---------------------------- Injections ------------------------------

        /// <summary>
        /// Менджер действий.
        /// </summary>
        [Inject]
        private ActionManager _actionManager;

        /// <summary>
        /// Инжектор.
        /// </summary>
        [Inject]
        private IInject _inject;
        #endregion

        #region ---------------------------- Private & protected variables -----------

        /// <summary>
        /// Текущее состояние.
        /// </summary>
        private LocationState _state;
        /// <summary>
        /// Текущее состояние.
        /// </summary>
        private ActionBase _actionState;
        /// <summary>
        /// Слушатель смены состояния.
        /// </summary>
        private readonly OneListener<LocationState> _onStateChange
            = new OneListener<LocationState>();

        #endregion

        #region ---------------------------- Events & Delegates ----------------------

        /// <summary>
        /// Состояние сменилось.
        /// </summary>
        public event Action<LocationState> STATE_CHANGE
        {
            // Each subscriber goes into the shared listener, and removing one that was never added
            // goes through the same listener.
            add { _onStateChange.Add(value); }
            remove { _onStateChange.Remove(value); }
        }

        #endregion

        #region ---------------------------- Initializations -------------------------

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // This announces Loading to listeners that are already subscribed during
            // initialization. It does not store it in _state, so the setter can still accept
            // Loading later.
            ChangeState(LocationState.Loading);
        }

        #endregion

        /// <summary>
        /// Текущее состояние.
        /// </summary>
        public LocationState Current
        {
            get
            {
                // This reports the stored state, or Loading while no state has been set yet.
                return null != _state ? _state : LocationState.Loading;
            }

            set
            {
                //если состояние ссылается на текущее
                if (null != _state && _state.Equals(value))
                {
                    return;
                }

                try
                {
                    // The state is stored before listeners run, so a listener that throws still
                    // leaves the new state recorded. The exception is logged and not rethrown.
                    _state = value;
                    ChangeState(value);
                }
                catch (Exception e)
                {
                    Log.Exception(Channel.Exceptions, e);
                }
            }
        }

        /// <summary>
        /// Change state.
        /// </summary>
        /// <param name="state">New state.</param>
        public void ChangeState(LocationState state)
        {
            // The state must not be null here, because its Name is read for the log.
            Log.Info(Base.Channel.State, "Change location state " + state.Name);

            // This always notifies listeners, even when the state is unchanged. Only the Current
            // setter filters out repeats.
            _onStateChange.Invoke(state);
        }

        #region ---------------------------- Private methods -------------------------

        private void OnLocationStateChange(LocationState currentState)
        {
        }

        private void TryToInject()
        {
        }
        #endregion
    }
}
