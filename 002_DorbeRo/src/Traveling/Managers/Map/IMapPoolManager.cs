/*
 * Pool for map node views: a view type is bound to a prefab id, requested by Type with delivery
 * through a callback, and handed back through RetrieveNodeView. DestroyViewInstances removes
 * created instances.
 */
using System;
using Traveling.UI.Map;
using Traveling.UI.Map.Core;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public interface IMapPoolManager: IInitializeManager
    {
        void BindView<T>(string prefabId) where T : MapNodeView;
        void UnBindView<T>() where T : MapNodeView;
        void ClearViewBindings();
        void GetNodeView(Type type, Action<IPoolableMapNodeView> callback);
        void RetrieveNodeView(Type type, IPoolableMapNodeView nodeView);
        void DestroyViewInstances();
    }
}
