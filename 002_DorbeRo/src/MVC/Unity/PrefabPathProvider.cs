/*
 * Resolves prefab paths by returning every name unchanged and reporting version 0, and it always
 * picks the injected resource loader, so each prefab goes through that loader.
 */
using Injection;

namespace MVC.Unity
{
    public sealed class PrefabPathProvider : IPrefabPathProvider
	{
		[Inject] private IAsyncResourceLoader _asyncResourceLoader;

		public string GetBundlePath(string pathName)
		{
			return pathName;
		}

		public string GetBundlePathAndVersion(string prefabName, out int version)
		{
			version = 0;
			return prefabName;
		}

		public string GetPath(string pathName, string bundlePath, out IAsyncLoader loader)
		{
			loader = _asyncResourceLoader;
			return pathName;
		}

		public int GetVersion()
		{
			return 0;
		}
	}
}
