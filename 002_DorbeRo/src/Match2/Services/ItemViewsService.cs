/*
 * Owns the board item ViewsPool, which Initialize builds from the prefab service and the contexts;
 * Dispose destroys every view and then the pool's parent object.
 */
using Object = UnityEngine.Object;

namespace Match2.Services
{
	public class ItemViewsService : BaseService
	{
		private ViewsPool pool;

		public ViewsPool Pool
		{
			get { return pool; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			pool = new ViewsPool(_services.Prefab, _contexts);
		}

		public override void Dispose()
		{
			Pool.ClearUnusedViews();
			Object.Destroy(pool.parent);
		}
	}
}
