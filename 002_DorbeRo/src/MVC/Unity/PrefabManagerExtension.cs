/*
 * Registers the prefab loading services with the context, linking each concrete loader, the path
 * provider and PrefabManager to the interface beside it under a string name.
 */
using Context;

namespace MVC.Unity
{
	public class PrefabManagerExtension : IExtension
	{
		public void Extend(IContext context)
		{
			context.Install(new Link<AsyncWWWBundleLoader, IAsyncWWWBundleLoader>("bundleLoader"));
			context.Install(new Link<AsyncResourceFromBundleLoader, IAsyncResourceFromBundleLoader>("resourceFromBundleLoader"));
			context.Install(new Link<AsyncResourceLoader, IAsyncResourceLoader>("resourceLoader"));
			context.Install(new Link<AsyncAvatarLoader, IAsyncAvatarLoader>("avatarLoader"));
			context.Install(new Link<PrefabPathProvider, IPrefabPathProvider>("prefabPathProvider"));
			context.Install(new Link<PrefabManager, IPrefabManager>("prefabManager"));
		}
	}
}
