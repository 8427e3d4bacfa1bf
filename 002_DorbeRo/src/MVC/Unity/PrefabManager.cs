/*
 * Loads prefabs by name, keeps one PrefabResult per name in a cache, and records which result owns
 * each object it hands out. Get creates a result and gives it to the loader the path provider
 * picks. That loader queues it for resource loading or for an asset bundle. When a bundle
 * finishes, the results waiting on it join the resource queue. One scheduled coroutine then steps
 * every queued loader once per frame and raises LOADED as each one completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Injection;
using Managers;
using Tasks;
using UnityEngine;
// ReSharper disable UnusedMemberHierarchy.Local

namespace MVC.Unity
{
	public sealed class PrefabManager : Manager, IPrefabManager
	{
		public event Action<PrefabResult> LOADED
		{
			add { _loadedListener.Add(value); }
			remove { _loadedListener.Remove(value); }
		}

		/// <summary>
		/// Union drops duplicates, so a result found in both collections is listed once.
		/// </summary>
		public IEnumerable<PrefabResult> Loading
		{
			get
			{
				return _loadingFromResources.All.Union(_waitingLoadingFromBundles);
			}
		}

		public IEnumerable<PrefabResult> Used
		{
			get { return _cache.Values.Where(p => p.HasLink); }
		}

		public IEnumerable<PrefabResult> NotUsed
		{
			get { return _cache.Values.Where(p => !p.HasLink && p.IsCompleted); }
		}

		public int LoadingCount
		{
			get { return _loadingFromResources.Count + _waitingLoadingFromBundles.Count; }
		}

		[Inject] private ITaskScheduler _taskScheduler;
		[Inject] private IPrefabPathProvider _pathProvider;
		[Inject] private IAsyncWWWBundleLoader _asyncWwwBundleLoader;

		private readonly OneListener<PrefabResult> _loadedListener = new OneListener<PrefabResult>();
		private readonly LoadingPrefabsContainer _loadingFromResources;
		private readonly List<PrefabResult> _waitingLoadingFromBundles;
		private readonly Dictionary<string, PrefabResult> _cache;
		/// <summary>
		/// Maps the Unity instance IDs of objects made by PrefabResult.Instantiate to the result
		/// that made them.
		/// </summary>
		private readonly Dictionary<int, PrefabResult> _objectResults;

		/// <summary>
		/// Holds the running loading coroutine, or null when none is scheduled; TryToStartThread
		/// checks it so only one runs at a time.
		/// </summary>
		private ITask _task;

		public PrefabManager()
		{
			_loadingFromResources = new LoadingPrefabsContainer();
			_waitingLoadingFromBundles = new List<PrefabResult>();
			_cache = new Dictionary<string, PrefabResult>();
			_objectResults = new Dictionary<int, PrefabResult>();
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Finished or failed bundle downloads reach CheckOnLoadResources, which frees the
			// prefabs waiting on that bundle.
			_asyncWwwBundleLoader.COMPLETE += CheckOnLoadResources;
		}

		public override void Dispose()
		{
			_asyncWwwBundleLoader.COMPLETE -= CheckOnLoadResources;
			ClearCache();
		}

		public PrefabResult Get(string prefabName, bool sync = false, PrefabPriority priority = PrefabPriority.Normal)
		{
			PrefabResult result;
			_cache.TryGetValue(prefabName, out result);
			// A cached result is reused while it is loading or loaded. One with both flags false
			// is replaced by a fresh result and loaded again, for example after Complete(false) or
			// Unload.
			if (result == null || (!result.IsCompleted && !result.IsLoading))
			{
				result = new PrefabResult(this, prefabName, priority);
				_cache[prefabName] = result;
				StartLoading(result, prefabName, sync);
				TryToStartThread();
			}

			return result;
		}

		public void Release(GameObject gameObject)
		{
			var instanceId = gameObject.GetInstanceID();
			PrefabResult prefabResult;
			_objectResults.TryGetValue(instanceId, out prefabResult);
			if (prefabResult != null)
				prefabResult.Release(gameObject);
			// The entry is removed even when no owner was found, and once released an ID can be
			// passed to Retain again without a duplicate-key error from Add.
			_objectResults.Remove(instanceId);
		}

		public void Retain(int instanceId, PrefabResult prefabResult)
		{
			// Dictionary.Add throws if the ID is already mapped, so an object must be released
			// before it is retained again.
			_objectResults.Add(instanceId, prefabResult);
		}

		public void Collect()
		{
			var pathNames = new HashSet<string>();
			// Keys to drop are gathered first, because the dictionary can't change while it is
			// enumerated. Results still loading are skipped, and results with live links only
			// destroy their pooled copies. All other results are fully unloaded and removed.
			foreach (var pathName in _cache.Keys)
			{
				var result = _cache[pathName];
				if (result.IsLoading)
					continue;
				if (result.HasLink)
					result.Collect();
				else
				{
					result.Unload(true);
					pathNames.Add(pathName);
				}
			}
			foreach (var pathName in pathNames)
			{
				_cache.Remove(pathName);
			}

			_asyncWwwBundleLoader.Collect();
		}

		public AsyncOperation UnloadUnusedAssets()
		{
			return Resources.UnloadUnusedAssets();
		}

		public void ClearCache()
		{
			if (_task != null)
			{
				_task.Abort();
				_task = null;
			}
			_loadingFromResources.Clear();
			_waitingLoadingFromBundles.Clear();
			foreach (var prefabResult in _cache.Values)
				prefabResult.Dispose();
			_asyncWwwBundleLoader.ClearCache();
			_cache.Clear();
		}

		private void StartLoading(PrefabResult prefabResult, string prefabName, bool sync)
		{
			IAsyncLoader loader = null;
			int version;
			var bundlePath = _pathProvider.GetBundlePathAndVersion(prefabName, out version);
			prefabResult.PrefabPath = _pathProvider.GetPath(prefabName, bundlePath, out loader);
			loader.Load(prefabResult, sync, bundlePath, version, _loadingFromResources, _waitingLoadingFromBundles);
		}

		private void TryToStartThread()
		{
			if (_task != null)
				return;
			if (_loadingFromResources.IsEmpty)
				return;
			// Starts only when resource loads are queued; results waiting on bundles arrive later
			// through CheckOnLoadResources.
			_task = _taskScheduler.Execute(ProcessLoading(), TaskThreadExecute.Main);
		}

		private IEnumerator ProcessLoading()
		{
			while (!_loadingFromResources.IsEmpty)
			{
				var prefabList = _loadingFromResources.GetPrefabResults();
				// Walking backwards keeps the indices valid while finished or abandoned entries
				// are removed.
				for (var i = prefabList.Count - 1; i >= 0; --i)
				{
					if (prefabList[i].IsCompleted)
					{
						_loadedListener.Invoke(prefabList[i]);
					}
					if (prefabList[i].IsCompleted || !prefabList[i].IsLoading)
					{
						prefabList.RemoveAt(i);
					}
				}
				for (var i = 0; i < prefabList.Count; i++)
				{
					// Each remaining loader enumerator moves one step, then the coroutine yields
					// for a frame.
					prefabList[i].Enumerator.MoveNext();
				}
				yield return null;
			}
			// Cleared on exit so the next Get or bundle completion can schedule a new coroutine.
			_task = null;
		}

		private void CheckOnLoadResources(AssetBundleResult result)
		{
			// Every result waiting on this bundle leaves the waiting list: on success it joins the
			// resource queue, otherwise it is disposed.
			for (var i = _waitingLoadingFromBundles.Count - 1; i >= 0; --i)
			{
				if (!_waitingLoadingFromBundles[i].IsSameBundle(result))
					continue;
				if (result.IsCompleted)
				{
					_loadingFromResources.Add(_waitingLoadingFromBundles[i]);
				}
				else
				{
					_waitingLoadingFromBundles[i].Dispose();
				}
				_waitingLoadingFromBundles.RemoveAt(i);
			}
			TryToStartThread();
		}
	}
}
