/*
 * Owns the particle pool, which Initialize builds from the prefab service; Dispose destroys the
 * pool's parent object, then destroys the queued particle views and empties the pool.
 */
using Object = UnityEngine.Object;

namespace Match2.Services
{
	public class ParticleViewsService : BaseService
	{
		private ViewsPoolParticle pool;

		public ViewsPoolParticle Pool
		{
			get { return pool; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			pool = new ViewsPoolParticle(_services.Prefab, _contexts);
		}

		public override void Dispose()
		{
			Object.Destroy(pool.parent);
				Pool.Clear();
		}
	}
}
