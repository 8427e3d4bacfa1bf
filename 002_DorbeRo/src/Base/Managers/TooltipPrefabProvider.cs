/*
 * Loads a tooltip view prefab by path, instantiates it, gives its T component to a tooltip
 * mediator, and then signals that mediation is done. The load runs as a main-thread task from the
 * injected scheduler, so UnProvide aborts that task as well as releasing the instance. The
 * _unprovided flag makes a load that completes after UnProvide undo itself.
 */
using System;
using System.Collections;
using Base.UI;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using Tasks;
using UnityEngine;

namespace Base.Managers {
	public class TooltipPrefabProvider<T> : IMediatorProvider<T> where T : class {
		[Inject] private IPrefabManager  _prefabManager;
		[Inject] private ITaskScheduler  _taskScheduler;

		private readonly string _prefabPath;

		private ITooltipMediator<T> _mediator;
		private PrefabResult     _prefab;
		private T                _target;
		private GameObject       _targetGameObject;
		private bool             _unprovided;
		private ITask            _task;

		public TooltipPrefabProvider(string prefabPath) {
			_prefabPath = prefabPath;
		}
		
		/// <summary>
		/// Passed to the prefab manager as the sync flag; it is true unless a subclass overrides
		/// it.
		/// </summary>
		protected virtual bool SyncLoad => true;

		public void Dispose() {
			_prefabManager = null;
		}

		public void Provide(object mediator, Type expected) {
			_mediator   = (ITooltipMediator<T>) mediator;
			_unprovided = false;
			_task       = _taskScheduler.Execute(LoadPrefab(), TaskThreadExecute.Main);
		}

		public void UnProvide() {
			_unprovided = true;
			if (_mediator != null && _target != null) {
				_mediator.UnMediate();
				_mediator.Target = null;
				_mediator        = null;
				_target          = null;
			}
			
			if (_task != null) {
				_task.Abort();
				_task = null;
			}
			
			if (_prefab != null) {
				if (null != _targetGameObject) _prefabManager.Release(_targetGameObject);
				if (!_prefab.HasLink) _prefab.Unload();
			}

			_prefab = null;
		}

		private IEnumerator LoadPrefab() {
			// Yields once before loading, so the load happens on a later scheduler step rather
			// than inside Provide.
			yield return null;
			_prefab = _prefabManager.Get(_prefabPath, SyncLoad);
			if (_prefab.IsCompleted) SetTarget(_prefab);
			else {
				_prefab.COMPLETE += SetTarget;
			}
		}

		private void SetTarget(PrefabResult result) {
			if (_unprovided) {
				UnProvide();
				return;
			}

			if (_prefab != null && !_prefab.IsError) {
				_targetGameObject = _prefab.Instantiate();
				if (_targetGameObject != null) _target = _targetGameObject.GetComponent<T>();
				// Unload(false) runs right after instantiation, before the mediator is given the
				// target.
				_prefab.Unload(false);
				if (_mediator != null) {
					_mediator.Target = _target;
					_mediator.Mediate(_target);
					// Raises the mediator's MEDIATED event instead of showing the view.
					_mediator.InvokeMediated();
				}
			}
		}
	}
}
