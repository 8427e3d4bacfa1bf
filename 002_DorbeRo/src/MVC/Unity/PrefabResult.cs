/*
 * Holds one loaded prefab asset together with the objects made from it: a list of live links and a
 * pool of released, deactivated instances. Instantiate reuses a pooled object before it clones the
 * asset, registers the object with the manager and notes it on the bundle if one is set. Release
 * moves an object back to the pool, and Collect destroys the pool. Unload also destroys live
 * instances and frees the asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MVC.Unity
{
	public sealed class PrefabResult : IDisposable, IPrefabResult
	{
		public event Action<PrefabResult> COMPLETE
		{
			add { _completeListener.Add(value); }
			remove { _completeListener.Remove(value); }
		}

		public readonly string Name;
		public readonly PrefabPriority Priority;

		public IEnumerator Enumerator { get; internal set; }
		public float Progress { get; internal set; }

		public string PrefabPath { get; internal set; }
		public bool IsCompleted { get; private set; }
		public string Error { get; internal set; }
		public bool IsError { get { return Error != null; } }
		/// <summary>
		/// Starts true in the constructor; Complete clears it, and Unload clears it along with
		/// IsCompleted.
		/// </summary>
		public bool IsLoading { get; private set; }
		public Object Asset { get; internal set; }

		/// <summary>
		/// Holds the live links: instances and, after RetainAsset, the asset itself. Destroyed
		/// Unity objects compare equal to null, so HasLink and LinksCount skip them.
		/// </summary>
		private readonly List<Object> _instanceStack;
		private readonly Stack<Object> _releaseStack;
		private readonly OneListener<PrefabResult> _completeListener = new OneListener<PrefabResult>();
		private readonly IPrefabManager _prefabManager;

		private AssetBundleResult _bundle;
		private bool _isWebAvatar = false;

		public PrefabResult(IPrefabManager prefabManager, string prefabName, PrefabPriority priority)
		{
			_instanceStack = new List<Object>();
			_releaseStack = new Stack<Object>();
			_prefabManager = prefabManager;
			Name = prefabName;
			Priority = priority;
			IsCompleted = false;
			IsLoading = true;
		}

		public void Dispose()
		{
			Unload();
		}

		public bool HasLink
		{
			get
			{
				foreach (var t in _instanceStack)
					if (t != null)
						return true;
				return false;
			}
		}

		public int LinksCount
		{
			get
			{
				var count = 0;
				foreach (var instance in _instanceStack)
					if (instance != null)
						count++;
				return count;
			}
		}

		public GameObject Instantiate()
		{
			AssertIsError();
			// Pooled objects destroyed elsewhere read as null and are discarded before the choice
			// between reuse and a new clone.
			while (_releaseStack.Count > 0 && _releaseStack.Peek() == null)
				_releaseStack.Pop();
			var fromRelease = _releaseStack.Count > 0;
			var go = fromRelease? (GameObject)_releaseStack.Pop() : (GameObject)UnityEngine.Object.Instantiate(Asset);
                
			if(fromRelease && !go.activeSelf)
				go.SetActive(true);

			_instanceStack.Add(go);
			_prefabManager.Retain(go.GetInstanceID(), this);
			if (_bundle != null)
				_bundle.AddPrefab(this);
			return go;
		}

		/// <summary>
		/// Adds the asset itself as a link, so HasLink stays true with no instance;
		/// DestroyInstances skips this entry.
		/// </summary>
		internal void RetainAsset()
		{
			AssertIsError();
			_instanceStack.Add(Asset);
			if (_bundle != null)
				_bundle.AddPrefab(this);
		}

		internal void ReleaseAsset()
		{
			if (_bundle != null)
				_bundle.RemovePrefab(this);
			_instanceStack.Remove(Asset);
		}

		public float BundleDownloadProgress
		{
			get { return _bundle != null ? _bundle.Progress : 0f; }
		}

		public void SetBundle(AssetBundleResult bundle)
		{
			_bundle = bundle;
		}

		public bool IsSameBundle(AssetBundleResult bundle)
		{
			return bundle.Equals(_bundle);
		}

		public void SetWebAvatar()
		{
			_isWebAvatar = true;
		}

		public void Complete(bool value)
		{
			IsLoading = false;
			IsCompleted = value;
			_completeListener.SafeInvoke(this);
		}

		/// <summary>
		/// With destroyInstances false only the pool is destroyed, and live instances, the asset
		/// and the bundle link stay.
		/// </summary>
		public void Unload(bool destroyInstances = true)
		{
			Collect();
			if(destroyInstances)
			{
				DestroyInstances();
				IsCompleted = false;
				IsLoading = false;
				Enumerator = null;
				if(_bundle != null)
				{
					_bundle.RemovePrefab(this);
					_bundle = null;
				}
			}
		}

		public void Release(GameObject gameObject)
		{
			gameObject.SetActive(false);
			_instanceStack.Remove(gameObject);
			// Each Release balances one AddPrefab from Instantiate by calling RemovePrefab on the
			// bundle.
			_releaseStack.Push(gameObject);
			if (_bundle != null)
				_bundle.RemovePrefab(this);
		}

		public void Collect()
		{
			foreach (var instance in _releaseStack)
			{
				if (instance != null)
					UnityEngine.Object.Destroy(instance);
			}
			_releaseStack.Clear();
		}

		private void DestroyInstances()
		{
			// The count is read once before the loop, and the asset entry added by RetainAsset is
			// skipped so it isn't destroyed as an instance.
			for (int i = _instanceStack.Count,j=0; j < i; j++)
			{
				var instance = _instanceStack[j];
				if(instance != null && instance != Asset)
					UnityEngine.Object.Destroy(instance);
			}
			_instanceStack.Clear();

			if (Asset == null)
				return;
			// For a web avatar the sprite's texture is destroyed; other non-GameObject assets not
			// taken from a bundle go to Resources.UnloadAsset, and the reference is dropped in
			// every case.
			if(_isWebAvatar)
				UnityEngine.Object.Destroy((Asset as Sprite).texture);
			else if(_bundle == null && !(Asset is GameObject))
				Resources.UnloadAsset(Asset);
			Asset = null;
		}

		private void AssertIsError()
		{
			// Throws with the stored message, so a result with an error can't be instantiated or
			// retained.
			if(IsError)
				throw new Exception(Error);
		}
	}
}
