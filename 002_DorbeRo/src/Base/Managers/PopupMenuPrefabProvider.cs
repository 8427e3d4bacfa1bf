/*
 * Loads a popup menu prefab by path through the injected prefab manager, instantiates it, and
 * hands its T component to a menu mediator, which it then mediates and shows. Provide starts the
 * load and UnProvide tears it down. The _unprovided flag lets a load that completes after
 * UnProvide clean itself up instead of showing.
 */
using System;
using Base.Managers;
using Base.UI;
using Injection;
using MVC.Mediator;
using MVC.Unity;
using Tasks;
using UnityEngine;

namespace Base.Managers {
	public class PopupMenuPrefabProvider<T> : IMediatorProvider<T> where T : class {
		[Inject] private IPrefabManager _prefabManager;
		
		private readonly string           _prefabPath;
		private          IMenuMediator<T> _mediator;
		private          PrefabResult     _prefab;
		private          T                _target;
		private          GameObject       _targetGameObject;
		private          bool             _unprovided;

		public PopupMenuPrefabProvider(string prefabPath) {
			_prefabPath = prefabPath;
		}

		public void Dispose() {
			_prefabManager = null;
		}

		public void Provide(object mediator, Type expected) {
			_mediator   = (IMenuMediator<T>) mediator;
			_unprovided = false;
			LoadPrefab();
		}

		public void UnProvide() {
			_unprovided = true;
			if (_mediator != null && _target != null) {
				_mediator.UnMediate();
				_mediator.Target = null;
				_mediator        = null;
				_target          = null;
			}

			if (_prefab != null) {
				if (null != _targetGameObject) _prefabManager.Release(_targetGameObject);
				// The prefab asset is unloaded only when it does not report HasLink.
				if (!_prefab.HasLink) _prefab.Unload();
			}

			_prefab = null;
		}

		private void LoadPrefab() {
			_prefab = _prefabManager.Get(_prefabPath);
			if (_prefab.IsCompleted) SetTarget(_prefab);
			else {
				// UnloadPrefab is removed before it is added, so repeated loads on the same result
				// keep a single subscription. SetTarget is registered ahead of it.
				_prefab.COMPLETE += SetTarget;
				_prefab.COMPLETE -= UnloadPrefab;
				_prefab.COMPLETE += UnloadPrefab;
			}
		}

		private static void UnloadPrefab(PrefabResult result) {
			result.Unload(false);
		}

		private void SetTarget(PrefabResult result) {
			if (_unprovided) {
				UnProvide();
				return;
			}

			if (_prefab != null && !_prefab.IsError) {
				_targetGameObject = _prefab.Instantiate();
				if (_targetGameObject != null) _target = _targetGameObject.GetComponent<T>();
				if (_mediator != null) {
					_mediator.Target = _target;
					_mediator.Mediate(_target);
					_mediator.Show();
				}
			}
		}
	}
}
