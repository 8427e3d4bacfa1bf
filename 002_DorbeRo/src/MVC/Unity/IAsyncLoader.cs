using System;
using System.Collections.Generic;

namespace MVC.Unity
{
	/// <summary>
	/// Loads a prefab's asset from where its path provider says it is.
	/// </summary>
	public interface IAsyncLoader
	{
		void Load(PrefabResult result, bool sync, string bundlePath, int version,
			LoadingPrefabsContainer loadingFromResources, List<PrefabResult> waitingLoadingFromBundles);
	}

	public interface IAsyncResourceLoader : IAsyncLoader
	{
	}

	public interface IAsyncResourceFromBundleLoader : IAsyncLoader
	{
	}

	public interface IAsyncAvatarLoader : IAsyncLoader
	{
	}

	/// <summary>
	/// Loads asset bundles; COMPLETE fires when one is loaded or has failed.
	/// </summary>
	public interface IAsyncWWWBundleLoader
	{
		event Action<AssetBundleResult> COMPLETE;
		AssetBundleResult Get(string bundlePath, int version);
		void Collect();
		void ClearCache();
	}

	/// <summary>
	/// Says where a prefab is: the bundle and its version, the path and the loader for it.
	/// </summary>
	public interface IPrefabPathProvider
	{
		string GetBundlePathAndVersion(string prefabName, out int version);
		string GetPath(string pathName, string bundlePath, out IAsyncLoader loader);
	}
}
