/*
 * Specializes the window prefab provider so that SyncLoad always returns true, and passes the
 * prefab path unchanged to the base constructor.
 */
using MVC.UI;

namespace Base.Managers
{
	public class WindowSyncPrefabProvider<Z> : WindowPrefabProvider<Z> where Z : class
	{
		protected override bool SyncLoad
		{
			get
			{
				return true;
			}
		}

		public WindowSyncPrefabProvider(string prefabPath) : base(prefabPath)
		{
		}
	}
}
