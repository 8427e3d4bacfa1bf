/*
 * Gives a notification mediator its view: Provide loads the prefab without asking for a
 * synchronous load. Once the prefab is ready, an instance goes on the notification layer and is
 * mediated. UnProvide unmediates and unloads, and sets a flag so that a load finishing later
 * cleans up instead of creating a view.
 */
using System;
using MVC.Mediator;
using MVC.Notification;
using MVC.Unity;
using UnityEngine;

namespace MVC.UI.Notification
{
	public class NotificationPrefabProvider<T> : IMediatorProvider<T> where T : MonoBehaviour
	{
		[Injection.Inject]
		private IPrefabManager _prefabManager;

		[Injection.Inject]
		private IUILayers _layers;

		private readonly string _prefabPath;

		private INotificationMediator<T> _mediator;
		private PrefabResult _prefab;
		private T _target;
		bool _unprovided = false;

		public NotificationPrefabProvider(string prefabPath)
		{
			_prefabPath = prefabPath;
		}

		public void Dispose()
		{
			_prefabManager = null;
		}

		public virtual void Provide(object mediator, Type expected)
		{
			_mediator = (INotificationMediator<T>) mediator;
			_unprovided = false;

			LoadPrefab();
		}

		private void LoadPrefab()
		{
			_prefab = _prefabManager.Get(_prefabPath, false);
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
			if (_unprovided)
			{
				UnProvide();
				return;
			}

			// On a load error nothing is created and the mediator is never mediated. If the
			// instance has no T component, the mediator is still given a null target and mediated.
			if (!_prefab.IsError)
			{
				_target = _prefab.Instantiate().GetComponent<T>();
				if (_target != null)
				{
					_layers.GetLayer(UILayer.NOTIFICATION).Add(_target);
					_target.transform.localScale = Vector3.one;
				}
				_prefab.Unload(false);

				_mediator.Target = _target;
				_mediator.Mediate(_target);
			}
		}

		public void UnProvide()
		{
			_unprovided = true;
			if (_mediator != null && _target != null)
			{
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
	}
}
