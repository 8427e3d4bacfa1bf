/*
 * Gives a window mediator its view from a prefab. Provide loads it through the prefab manager,
 * synchronously unless a subclass overrides SyncLoad, then instantiates it, sets the mediator's
 * target and calls InvokeMediated. UnProvide unmediates, detaches from a pending load and gives
 * the instance back to the prefab manager.
 */
using System;
using MVC.Mediator;
using MVC.Unity;
using Tasks;
using UnityEngine;

namespace MVC.UI
{
	public class WindowPrefabProvider<T> : IMediatorProvider<T> where T : class
	{
		[Injection.Inject]
		private IPrefabManager _prefabManager;

		[Injection.Inject]
		private ITaskScheduler _taskScheduler;

		private readonly string _prefabPath;

		private IWindowMediator<T> _mediator;
		private PrefabResult _prefab;
		private T _target;
		private GameObject _targetGameObject;

		public WindowPrefabProvider(string prefabPath)
		{
			_prefabPath = prefabPath;
		}

		virtual protected bool SyncLoad
		{
			get { return true; }
		}

		public void Dispose()
		{
			_prefabManager = null;
		}

		public void Provide(object mediator, Type expected)
		{
			_mediator = (IWindowMediator<T>) mediator;

			LoadPrefab();
		}

		public void UnProvide()
		{
			// Unmediation only runs for a mediated mediator with a target; otherwise both
			// references are kept.
			if (_mediator != null && _target != null && _mediator.IsMediated)
			{
				_mediator.UnMediate();
				_mediator.Target = null;
				_mediator = null;
				_target = null;
			}

			if (_prefab != null)
			{
				_prefab.COMPLETE -= SetTarget;

				if (null != _targetGameObject)
				{
					_prefabManager.Release(_targetGameObject);
				}

				// When HasLink is true the prefab is left loaded.
				if (!_prefab.HasLink)
				{
					_prefab.Unload(true);
				}
			}

			_prefab = null;
		}

		private void LoadPrefab()
		{
			_prefab = _prefabManager.Get(_prefabPath, SyncLoad);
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
			// UnProvide sets the prefab to null, so a result arriving after it creates no
			// instance.
			if (_prefab != null && !_prefab.IsError)
			{
				_targetGameObject = _prefab.Instantiate();
				if (_targetGameObject != null)
				{
					_target = _targetGameObject.GetComponent<T>();
				}
				_prefab.Unload(false);
				if (_mediator != null)
				{
					_mediator.Target = _target;
					_mediator.InvokeMediated();
				}
			}
		}
	}
}
