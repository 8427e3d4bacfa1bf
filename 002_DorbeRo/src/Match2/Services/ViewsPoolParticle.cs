/*
 * Particle pool whose views sit under a new ViewsPoolParticle object, placed beneath the scene's
 * Match2Container. That container must be active in the scene when the pool is built.
 */
using UnityEngine;

namespace Match2.Services
{
	public class ViewsPoolParticle : AbstractParticlePool
	{
		public GameObject parent;

		public ViewsPoolParticle(PrefabServices prefabService, Contexts contexts) : base(prefabService)
		{
			parent = new GameObject("ViewsPoolParticle");
			parent.transform.SetParent(GameObject.Find("Match2Container").transform);
		}

		protected override Transform GetParentForViews()
		{
			return parent.transform;
		}
	}
}
