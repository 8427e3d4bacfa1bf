/*
 * Supplies a mediator's target by loading a prefab through the injected prefab manager and
 * instantiating it once the load completes. Provide stores the mediator and starts the load, and
 * SetTarget instantiates, applies the stored active flag and calls Mediate. UnProvide unmediates,
 * clears the target and unloads the prefab result. The _unprovided flag covers an UnProvide that
 * arrives while the prefab is still loading, and the protected virtual hooks let subclasses act at
 * each step.
 */
using Injection;
using MVC.Mediator;
using UnityEngine;
using System;

namespace MVC.Unity
{
    public class StatePrefabTargetProvider<T> : IMediatorProvider<T>, IDisposable, IMonoBehaviourTargetPrefabProvider where T : MonoBehaviour
    {
        [Inject]
        private IPrefabManager _prefabManager;

        private readonly string _prefabPath;

        private IMediator<T> _mediator;
        private PrefabResult _prefab;
        private T _target;
        private bool _unprovided;
        /// <summary>
        /// Kept even without a target, so a SetActive call made before the instance exists still
        /// applies to it later.
        /// </summary>
        private bool _active;
        private bool _provided;

        public StatePrefabTargetProvider(string prefabPath)
        {
            _prefabPath = prefabPath;
            _active = true;
        }

        #region ITargetProvider implementation

        public MonoBehaviour Target
        {
            get
            {
                return _target;
            }
        }

        public IMediator<T> Mediator
        {
            get
            {
                return _mediator;
            }
        }

        public bool Provided
        {
            get
            {
                return _provided;
            }
        }

        public virtual void SetActive(bool value)
        {
            _active = value;
            if (_target && _target.gameObject.activeSelf != _active)
            {
                _target.gameObject.SetActive(_active);
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            // Neither unloads the prefab nor unmediates; LoadPrefab reads _prefabManager, so
            // Provide must not follow Dispose.
            _prefabManager = null;
            _unprovided = false;
            _provided = false;
        }

        #endregion

        #region IMediatorProvider implementation

        public void Provide(object mediator, Type expected)
        {
            _mediator = (IMediator<T>)mediator;
            ProvideStates();
            _unprovided = false;
            _provided = true;
            LoadPrefab();
        }

        public void UnProvide()
        {
            _unprovided = true;
            _provided = false;
            // The mediator is unmediated only if a target was set; an UnProvide during loading
            // only unloads the prefab result.
            if (_mediator != null && _target != null)
            {
                OnPreUnmediate();
                _mediator.UnMediate();
                _mediator.Target = null;
                _mediator = null;
                _target = null;
            }
            if (_prefab != null)
            {
                _prefab.Unload(true);
                _prefab = null;
            }
        }

        #endregion

        private void LoadPrefab()
        {
            _prefab = _prefabManager.Get(_prefabPath, true, PrefabPriority.Normal);
            // A prefab that has already completed is used at once; otherwise SetTarget runs when
            // the result's COMPLETE fires.
            if (_prefab.IsCompleted)
            {
                SetTarget(_prefab);
            }
            else
            {
                _prefab.COMPLETE += SetTarget;
            }
        }

        private void SetTarget(PrefabResult result)
        {
            // If UnProvide ran while the prefab was loading, the completion does not instantiate
            // and runs UnProvide again instead.
            if (_unprovided)
            {
                UnProvide();
                return;
            }

            // The _prefab field is read, not the result argument. On error, the prefab's message
            // goes to OnError and no target is created.
            if (!_prefab.IsError)
            {
                _target = _prefab.Instantiate().GetComponent<T>();
                // Applies the stored _active flag to the new instance.
                SetActive(_active);
                if (_target != null)
                {
                    OnSetTarget(_target);
                }

                // The prefab result gets Unload(false) once the instance exists, and UnProvide
                // later calls Unload(true) on the same result.
                _prefab.Unload(false);
                _mediator.Target = _target;
                _mediator.Mediate(_target);
                OnPostMediate(_target);
            }
            else
            {
                OnError(_prefab.Error);
            }
        }

        protected virtual void OnSetTarget(T target)
        {
        }

        protected virtual void OnPostMediate(T target)
        {
        }

        protected virtual void OnPreUnmediate()
        {
        }

        protected virtual void OnError(string error)
        {
        }

        protected virtual void ProvideStates()
        {
        }
    }
}
