using System.Collections.Generic;

namespace Match2.Services
{
	/// <summary>
	/// Board views pooled by resource id, each handed out linked to its entity.
	/// </summary>
	public interface IViewsPoolService<TEntityType, TViewType>
	{
		void Fill(Dictionary<string, int> preloadViews);
		TViewType Create(string id, string skin = null);
		TViewType Get(TEntityType linkedEntity);
		void Push(TEntityType entityToUnlink, string id);
		void ClearUnusedViews();
	}
}
