/*
 * Prefab item pool whose views sit under a new ViewsPoolPrefab object, placed beneath the scene's
 * Match2Container. That container must be active when the pool is built.
 */
using UnityEngine;

namespace Match2.Services
{
	public class ViewsPoolPrefab : AbstractPrefabPool
	{
		public GameObject parent;

		public ViewsPoolPrefab(PrefabServices prefabService, Contexts contexts) : base(prefabService)
		{
			parent = new GameObject("ViewsPoolPrefab");
			parent.transform.SetParent(GameObject.Find("Match2Container").transform);
		}

		public override Transform GetParentForViews()
		{
			return parent.transform;
		}
	}
}
