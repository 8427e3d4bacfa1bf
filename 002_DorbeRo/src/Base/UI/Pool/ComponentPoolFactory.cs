using System.Collections.Generic;
using UnityEngine;

namespace Base.UI.Pool
{
	/// <summary>
	/// Pool of instances of one prefab under Content. Get reuses a released instance before it
	/// makes a new one; released instances are kept inactive.
	/// </summary>
	public class ComponentPoolFactory : MonoBehaviour, IComponentPoolFactory
	{
		[SerializeField]
		private GameObject _prefab;

		[SerializeField]
		private Transform _content;

		private readonly List<GameObject> _instances = new List<GameObject>();
		private readonly Stack<GameObject> _free = new Stack<GameObject>();

		public Transform Content
		{
			// Falls back to the pool's own transform when no content is assigned.
			get { return _content != null ? _content : transform; }
		}

		public int CountInstances
		{
			// Instances handed out, not instances made. For example, 5 made and 2 released gives
			// 3.
			get { return _instances.Count - _free.Count; }
		}

		public T Get<T>() where T : Component
		{
			return Get<T>(-1);
		}

		public T Get<T>(int sublingIndex) where T : Component
		{
			GameObject go = _free.Count > 0 ? _free.Pop() : null;
			// A pooled instance destroyed outside the pool compares equal to null here, and a new
			// one is made in its place.
			if (go == null)
			{
				go = Instantiate(_prefab, Content, false);
				_instances.Add(go);
			}

			go.SetActive(true);
			// A negative index places the instance last.
			if (sublingIndex >= 0)
			{
				go.transform.SetSiblingIndex(sublingIndex);
			}
			else
			{
				go.transform.SetAsLastSibling();
			}

			return go.GetComponent<T>();
		}

		public void Release<T>(T component) where T : Component
		{
			// Null, foreign and already released components are ignored, so a double release
			// cannot push the same object twice.
			if (component == null || !_instances.Contains(component.gameObject) || _free.Contains(component.gameObject))
			{
				return;
			}

			component.gameObject.SetActive(false);
			_free.Push(component.gameObject);
		}

		public void ReleaseAllInstances()
		{
			// Cleared first, so an instance that was already free is not pushed a second time.
			_free.Clear();
			foreach (GameObject instance in _instances)
			{
				if (instance != null)
				{
					instance.SetActive(false);
					_free.Push(instance);
				}
			}
		}

		public void Dispose()
		{
			foreach (GameObject instance in _instances)
			{
				if (instance != null)
				{
					Destroy(instance);
				}
			}

			_instances.Clear();
			_free.Clear();
		}
	}
}
