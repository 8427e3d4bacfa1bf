/*
 * Owns the prefab item pool, which Initialize builds from the prefab service; Dispose destroys the
 * pool's parent object, then destroys the queued views and empties the pool.
 */
using Object = UnityEngine.Object;

namespace Match2.Services
{
	public class PrefabViewsService : BaseService
	{
		private ViewsPoolPrefab pool;

		public ViewsPoolPrefab Pool
		{
			get { return pool; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			pool = new ViewsPoolPrefab(_services.Prefab, _contexts);
		}

		public override void Dispose()
		{
			Object.Destroy(pool.parent);
			Pool.Clear();
		}
	}
}
