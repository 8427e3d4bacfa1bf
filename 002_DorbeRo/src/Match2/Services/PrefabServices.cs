/*
 * Resolves prefab keys to GameObjects loaded from Resources, using paths from a Match2 path
 * configuration and caching each load under its key. GetPrefab returns a cached entry, or else
 * loads, caches and returns the prefab for a key that has a path. Keys with no path log a warning
 * and return null, and Dispose empties the cache.
 */
using System.Collections.Generic;
using Match2.Unity;
using MVC;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Match2.Services
{
	public class PrefabServices : BaseService
	{
		private PrefabPathProviderConfiguration _pathProviderConfiguration;
		/// <summary>
		/// Maps each key to its prefab. A failed load is stored as null, so later lookups of that
		/// key return null from here without loading or logging again.
		/// </summary>
		private readonly Dictionary<string, GameObject> _cache;


		public PrefabServices()
		{
			_cache = new Dictionary<string, GameObject>();
			_pathProviderConfiguration = new PrefabPathProviderConfiguration(TypeConfig.Match2);
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		public override void Dispose()
		{
			ClearCache();
		}

		private void LoadAll()
		{
			foreach (string id in _pathProviderConfiguration.PrefabPaths.Keys)
			{
				GameObject go = Resources.Load(_pathProviderConfiguration.PrefabPaths[id]) as GameObject;
				if (go == null)
				{
					Log.Error(	"prefab " + id + " path " + _pathProviderConfiguration.PrefabPaths[id] + " = null" );
					continue;
				}
				
				if (!_cache.ContainsKey(id))
				{
					_cache.Add(id, go);
					Log.Info(Channel.Prefab, id);
				}
			}
		}

		public GameObject GetPrefab(string name)
		{
			if (_cache.ContainsKey(name))
			{
				return _cache[name];
			}
			
			if (_pathProviderConfiguration.PrefabPaths.ContainsKey(name))
			{
				GameObject go = Resources.Load(_pathProviderConfiguration.PrefabPaths[name]) as GameObject;

				if (go == null)
				{
					Log.Error(	"prefab " + name + " path " + _pathProviderConfiguration.PrefabPaths[name] + " = null" );
				}
				
				if (!_cache.ContainsKey(name))
				{
					_cache.Add(name, go);
					Log.Info(Channel.Prefab, name);
					return go;
				}
			}

			Log.Info(Channel.Warning, "no prefab " + name);


			return null;
		}

		public void ClearCache()
		{
			_cache.Clear();
		}
	}
}
