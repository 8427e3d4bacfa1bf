/*
 * Installs a Link that registers a PrefabPathProviderConfiguration under IPrefabPathProvider with
 * the name "prefabPathProvider".
 */
using Context;
using MVC.Unity;
using DorbeRo.Managers;

namespace DorbeRo.Extensions
{
	public class PrefabPathExtenstion : IExtension
	{
		public PrefabPathExtenstion()
		{
		}

		public void Extend(IContext context)
		{
			context.Install(new Link(new PrefabPathProviderConfiguration(), typeof(IPrefabPathProvider), "prefabPathProvider"));
		}
	}
}
