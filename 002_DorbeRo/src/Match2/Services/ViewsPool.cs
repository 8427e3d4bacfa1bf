/*
 * Board item views pool whose views sit under a new ItemViewsPool object, placed beneath the
 * scene's Match2Container. That container must exist and be active when the pool is built, because
 * GameObject.Find returns only active objects.
 */
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
	public class ViewsPool : AbstractViewsPool<GameEntity, BaseItemView>
	{
		public GameObject parent;
		public ViewsPool(PrefabServices prefabService, Contexts contexts) : base(prefabService, contexts)
		{
			parent = new GameObject("ItemViewsPool");
			parent.transform.SetParent(GameObject.Find("Match2Container").transform);
		}

		protected override Transform GetParentForViews()
		{
			return parent.transform;
		}
	}
}
