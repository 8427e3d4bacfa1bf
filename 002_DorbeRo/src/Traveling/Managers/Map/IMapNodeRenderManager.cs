/*
 * Connects map nodes to their views: view types are bound to model types and mediator types, then
 * views attach to nodes and can be looked up in either direction. Camera frustum planes and bounds
 * are settable, FindClickedNodes returns a list of nodes for a click ray, and UpdateNode refreshes
 * a single node.
 */
using System.Collections.Generic;
using Traveling.UI.Map.Core;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public interface IMapNodeRenderManager : IInitializeManager
    {
        Plane[] CameraFrustum { get; set; }
        Bounds CameraBounds { get; set; }

        void DeInit();
        /// <summary>
        /// Event subscription is separate from initialization and DeInit, so callers decide when
        /// events start and stop arriving.
        /// </summary>
        void SubscribeToEvents();
        void UnsubscribeFromEvents();
        void BindView<TViewType, TModelType>();
        void BindMediator<TViewType, TMediatorType>();
        IMapNodeMediator GetMediator<TView>();
        void BindViewToNode(MapNodeView view, MapNode node);
        void UnbindViewFromNode(MapNodeView view, MapNode node);
        void RebindAllViews();
        void ClearAllViews();
        MapNode GetNodeByView(MapNodeView view);
        MapNodeView GetViewByNode(MapNode node);
        List<MapNode> FindClickedNodes(Ray clickRay);
        void UpdateNode(MapNode node);
    }
}
