/*
 * Keeps a registry from UILinkKey to a scene component, so UI parts can find each other by key.
 * Link stores or replaces an entry and then notifies LINK_ADDED subscribers. Lookups return null
 * for keys that were never linked or were unlinked.
 */
using System;
using System.Collections.Generic;
using Managers;
using Object = UnityEngine.Object;

namespace Base.Managers
{
	public sealed class UILinkStorageManager : Manager
	{
		public event Action<UILinkKey, UnityEngine.Component> LINK_ADDED
		{
			add { _linkAddedListener.Add(value); }
			remove { _linkAddedListener.Remove(value); }
		}

		private readonly OneListener<UILinkKey, UnityEngine.Component> _linkAddedListener =
			new OneListener<UILinkKey, UnityEngine.Component>();

		private readonly Dictionary<UILinkKey, UnityEngine.Component> _linksMap;

		public UILinkStorageManager()
		{
			_linksMap = new Dictionary<UILinkKey, UnityEngine.Component>();
		}

		public void Link(UILinkKey key, UnityEngine.Component component)
		{
			if (_linksMap.ContainsKey(key))
			{
				_linksMap.Remove(key);
			}
			_linksMap.Add(key, component);
			_linkAddedListener.SafeInvoke(key, component);
		}

		public void Unlink(UILinkKey key)
		{
			_linksMap.Remove(key);
		}
		
		public bool HasKey(UILinkKey key)
		{
			// Uses Unity's overloaded != on the stored component, so a key whose component was
			// destroyed reports false here even though the key is still in the map.
			return _linksMap.ContainsKey(key) && null != _linksMap[key];
		}

		public UnityEngine.Component GetComponent(UILinkKey key)
		{
			return _linksMap.ContainsKey(key) ? _linksMap[key] : null;
		}

		public T GetComponent<T>(UILinkKey key) where T : UnityEngine.Component
		{
			UnityEngine.Component component = GetComponent(key);
			return (T)(object)component;
		}
	}
}
