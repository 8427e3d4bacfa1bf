/*
 * Loads and releases mediators and their prefab targets as the application state changes. Map
 * registers a MediatorStateDependency, binds the mediator as a singleton to a prefab provider and
 * indexes the dependency under each of its states. On each state change, from the listener or a
 * direct ChangeState call, the manager first collects active dependencies that no longer apply. It
 * then unmaps those whose unload states include the new state and deactivates, unmaps or strips
 * the rest according to their StateAction. Finally, it requests the mediators mapped to the new
 * state and its ancestors, while _currentList tracks the dependencies active now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MVC.Mediator;
using UnityEngine;

namespace MVC.Unity
{
    public class StatePrefabMediatorManager
    {
        private readonly IMediatorContext _context;
        private readonly IStateListener _stateListener;
        private readonly Dictionary<State, List<MediatorStateDependency>> _stateDependencies;
        private readonly List<MediatorStateDependency> _currentList;
        /// <summary>
        /// Reused on every change to hold the dependencies to remove, so _currentList is never
        /// changed while being enumerated.
        /// </summary>
        private readonly List<MediatorStateDependency> _helperList = new List<MediatorStateDependency>();
        /// <summary>
        /// Every mapped dependency, kept for the unload-state check.
        /// </summary>
        private readonly List<MediatorStateDependency> _collection = new List<MediatorStateDependency>();

        public StatePrefabMediatorManager(IMediatorContext context, IStateListener stateListener)
        {
            _stateDependencies = new Dictionary<State, List<MediatorStateDependency>>();
            _currentList = new List<MediatorStateDependency>();
            _context = context;
            _stateListener = stateListener;
            _stateListener.CHANGE += StateListenerChange;
        }

        private void StateListenerChange(State previous, State current)
        {
            ChangeState(current);
        }

        public void Map<TMediator, TTarget>(string prefabPath, StateAction stateAction, State[] states,
            State[] unloadStates) where TMediator : class, IMediator<TTarget> where TTarget : MonoBehaviour
        {
            var provider = ProviderFatory<TTarget>(prefabPath, states);
            var dependency = new MediatorStateDependency()
            {
                States = states,
                UnloadStates = unloadStates,
                Mediator = typeof (TMediator),
                Target = typeof (TTarget),
                StateAction = stateAction,
                PrefabPath = prefabPath,
                Provider = provider
            };

            // The provider is cast to IMediatorProvider here, so an override of ProviderFatory
            // must return an object that implements it.
            _context.Map<TMediator>().AsSingleton().Target<TTarget>((IMediatorProvider)provider);
            _collection.Add(dependency);
            AddDependencies(dependency);
        }

        protected virtual IMonoBehaviourTargetPrefabProvider ProviderFatory<TTarget>(string prefabPath, State[] stateList) where TTarget : MonoBehaviour
        {
            return new StatePrefabTargetProvider<TTarget>(prefabPath);
        }

        private void AddDependencies(MediatorStateDependency dependency)
        {
            foreach (var state in dependency.States)
            {
                List<MediatorStateDependency> list;
                if (!_stateDependencies.TryGetValue(state, out list))
                {
                    _stateDependencies[state] = list = new List<MediatorStateDependency>();
                }
                list.Add(dependency);
            }
        }

        public void ChangeState(State state)
        {
            ChangeState(state, false);
        }

        /// <summary>
        /// The unused list is taken from _currentList before CheckDisposeState changes it.
        /// RemoveUnused skips dependencies that CheckDisposeState has just reset to not requested,
        /// so none is unmapped twice. With force set, every active dependency counts as unused,
        /// including StateAction.None ones.
        /// </summary>
        public void ChangeState(State state, bool force)
        {
            _helperList.Clear();
            GetUnusedByState(state, force, _helperList);
            CheckDisposeState(state);
            RemoveUnused(_helperList, state);
            OnChangeState(state);
        }

        private void OnChangeState(State state)
        {
            // Ancestors are handled first, so a parent state's dependencies are requested before
            // the child's.
            if (state.Parent != null)
            {
                OnChangeState(state.Parent);
            }

            List<MediatorStateDependency> value;
            if (!_stateDependencies.TryGetValue(state, out value))
            {
                return;
            }

            foreach (var dependency in value)
            {
                switch (dependency.StateAction)
                {
                    // None dependencies are requested once and then left alone, since
                    // GetUnusedByState skips them unless forced.
                    case StateAction.None:
                        if (!dependency.Requested)
                        {
                            _context.Get(dependency.Mediator);
                            _currentList.Add(dependency);
                        }
                        break;
                    case StateAction.DeactiveInAnotherState:
                        _currentList.Add(dependency);
                        if (!dependency.Requested)
                        {
                            _context.Get(dependency.Mediator);
                        }
                        else
                        {
                            dependency.Provider.SetActive(true);
                        }
                        break;
                    // RemoveUnused cleared this dependency's target, so the target and provider
                    // are mapped back before the mediator is requested again.
                    case StateAction.UnMediateInAnotherState:
                        if (dependency.Requested)
                        {
                            _context.Map(dependency.Mediator).Target(dependency.Target, (IMediatorProvider)dependency.Provider);
                        }
                        _context.Get(dependency.Mediator);
                        _currentList.Add(dependency);
                        break;
                    case StateAction.UnloadInAnotherState:
                        _context.Get(dependency.Mediator);
                        _currentList.Add(dependency);
                        break;
                }
                dependency.Requested = true;
            }
        }

        private void RemoveUnused(List<MediatorStateDependency> list, State state)
        {
            foreach (var dependency in list)
            {
                if (!dependency.Requested)
                {
                    continue;
                }
                switch (dependency.StateAction)
                {
                    case StateAction.DeactiveInAnotherState:
                        dependency.Provider.SetActive(false);
                        _currentList.Remove(dependency);
                        break;
                    // The mediator is unmapped and mapped again as a singleton with the same
                    // provider, so a later request starts from a fresh mapping. Requested stays
                    // true here, unlike in CheckDisposeState.
                    case StateAction.UnloadInAnotherState:
                        _context.Unmap(dependency.Mediator);
                        _currentList.Remove(dependency);
                        _context.Map(dependency.Mediator).AsSingleton().Target(dependency.Target, (IMediatorProvider)dependency.Provider);
                        break;
                    case StateAction.UnMediateInAnotherState:
                        _context.Map(dependency.Mediator).Target(null, null);
                        _currentList.Remove(dependency);
                        break;
                }
            }
        }

        private void CheckDisposeState(State state)
        {
            foreach (var dependency in _collection)
            {
                if (!dependency.Requested)
                {
                    continue;
                }
                // Unload states match the new state by Value, not by reference.
                if (dependency.UnloadStates.Any(x => x.Value == state.Value))
                {
                    _context.Unmap(dependency.Mediator);
                    _currentList.Remove(dependency);
                    _context.Map(dependency.Mediator).AsSingleton().Target(dependency.Target, (IMediatorProvider)dependency.Provider);
                    dependency.Requested = false;
                }
            }
        }

        private void GetUnusedByState(State state, bool force, List<MediatorStateDependency> result)
        {
            foreach (var dependency in _currentList)
            {
                // Without force, a dependency is unused when its action is not None and the new
                // state's Any check against the dependency's states returns false.
                if (force || dependency.StateAction != StateAction.None && !state.Any(dependency.States))
                {
                    result.Add(dependency);
                }
            }
        }
    }

    /// <summary>
    /// Per-mapping record: the states that request the mediator, the states that unload it, the
    /// types to map, the StateAction and the prefab provider. Requested is set once the mediator is
    /// requested and is reset only when an unload state is entered.
    /// </summary>
    public class MediatorStateDependency
    {
        public State[] States;
        public State[] UnloadStates;
        public Type Mediator;
        public StateAction StateAction;
        public string PrefabPath;
        public IMonoBehaviourTargetPrefabProvider Provider;
        public Type Target;
        public bool Requested;
        public bool UnloadOnDisposeState;
    }
}
