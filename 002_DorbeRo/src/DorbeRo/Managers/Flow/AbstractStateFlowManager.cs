/*
 * Base for a state machine whose states are values of TState. Subclasses register one Action per
 * state in MapStates, and setting State raises OnStateChangedEvent and then runs the mapped
 * action, if there is one.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Managers.Flow
{
    public abstract class AbstractStateFlowManager<TState>
    {
        private TState _state;

        public event Action<TState> OnStateChangedEvent = state => { };

        private readonly Dictionary<TState, Action> _statesMap = new Dictionary<TState, Action>();

        /// <summary>
        /// MapStates runs from the base constructor, before any subclass constructor body or
        /// injection has run.
        /// </summary>
        protected AbstractStateFlowManager()
        {
            MapStates();
        }

        public TState State
        {
            get { return _state; }
            protected set
            {
                _state = value;
                OnStateChangedEvent(_state);
                ChangeState(_state);
            }
        }

        private void ChangeState(TState state)
        {
            if (_statesMap.ContainsKey(state))
            {
                _statesMap[state]();
            }
        }

        protected virtual void MapStates()
        {
        }

        protected void Map(TState state, Action callback)
        {
            // Dictionary.Add throws on a duplicate state.
            _statesMap.Add(state, callback);
        }

        public virtual void Load()
        {
        }

        public virtual void UnLoad()
        {
        }
    }
}
