/*
 * Keeps scene views in step with the nodes of the map graph: a node gets a view while it lies
 * inside the camera frustum and loses it when it leaves. Setting CameraFrustum walks the graph
 * from the root, and UpdateNode rechecks a single node. BindView maps model types to view types
 * and BindMediator maps view types to mediator types, and these must be registered before any node
 * is bound; a mediator copies a node's model onto its view. Poolable views come from and return to
 * the pool manager, while other views are attached from outside with BindViewToNode and only
 * switched on and off here. Clicks are matched against the bounds of clickable views and the
 * collision polygons of info points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Injection;
using Traveling.UI.Map.Core;
using UnityEngine;
using DorbeRo.Managers;
using Object = System.Object;
using UnityObject = UnityEngine.Object;

namespace Traveling.Managers.Map
{
  public class MapNodeRenderManager : IInitializeManager, IMapNodeRenderManager
  {
    [Inject]
    protected IMapNodeManager _mapNodeManager;

    [Inject]
    protected IMapPoolManager _mapPoolManager;

    private Plane[] _cameraFrustum;

    /// <summary>
    /// Keyed by model type, value is view type; Add throws ArgumentException on a second binding
    /// for the same model type.
    /// </summary>
    private readonly Dictionary<Type, Type> _viewBindings = new Dictionary<Type, Type>();
    /// <summary>
    /// Keyed by view type, value is mediator type, read lazily when a mediator is first needed.
    /// </summary>
    private readonly Dictionary<Type, Type> _mediationBindings = new Dictionary<Type, Type>();
    /// <summary>
    /// Nodes that currently own a view. A non-poolable view stays here while inactive, so being in
    /// this dictionary alone does not mean the node is bound; see IsNodeBinded.
    /// </summary>
    protected readonly Dictionary<MapNode, MapNodeView> _views = new Dictionary<MapNode, MapNodeView>();
    /// <summary>
    /// One mediator instance per view type, shared by every view of that type.
    /// </summary>
    private readonly Dictionary<Type, IMapNodeMediator> _mediators = new Dictionary<Type, IMapNodeMediator>();

    public Plane[] CameraFrustum
    {
      get { return _cameraFrustum; }
      // Every assignment triggers a visibility pass over the graph, binding and unbinding views as
      // needed.
      set
      {
        _cameraFrustum = value;
        UpdateNodesVisibilityRecursive(_mapNodeManager.RootNode, CameraFrustum);
      }
    }

    public Bounds CameraBounds { get; set; }

    public virtual void Init()
    {
    }

    public virtual void DeInit()
    {
    }

    public virtual void SubscribeToEvents()
    {
    }

    public virtual void UnsubscribeFromEvents()
    {
    }

    public void BindView<TViewType, TModelType>()
    {
      _viewBindings.Add(typeof(TModelType), typeof(TViewType));
    }

    public void BindMediator<TViewType, TMediatorType>()
    {
      _mediationBindings.Add(typeof(TViewType), typeof(TMediatorType));
    }

    /// <summary>
    /// Creates the mediator on first request and caches it; throws KeyNotFoundException if no
    /// mediator type was bound for TView, and the as cast stores null if the bound type is not an
    /// IMapNodeMediator.
    /// </summary>
    public IMapNodeMediator GetMediator<TView>()
    {
      var type = typeof(TView);
      if (!_mediators.ContainsKey(type))
      {
        object instance = Activator.CreateInstance(_mediationBindings[type]);
        IMapNodeMediator mediator = instance as IMapNodeMediator;
        _mediators.Add(type, mediator);
      }
      return _mediators[type];
    }

    /// <summary>
    /// Visibility is rechecked first so a node that just left the frustum is unbound;
    /// BindNodeToView then attaches or reuses a view and pushes the model through its mediator.
    /// </summary>
    public void UpdateNode(MapNode node)
    {
      UpdateNodeVisibility(node);
      BindNodeToView(node);
    }

    private IMapNodeMediator GetMediator(MapNodeView view)
    {
      var type = view.GetType();
      if (!_mediators.ContainsKey(type))
      {
        object instance = Activator.CreateInstance(_mediationBindings[type]);
        IMapNodeMediator mediator = instance as IMapNodeMediator;
        _mediators.Add(type, mediator);
      }
      return _mediators[type];
    }
    
    /// <summary>
    /// A node counts as bound only if it has a view and that view is active.
    /// </summary>
    private bool IsNodeBinded(MapNode node)
    {
      return _views.ContainsKey(node) && _views[node].IsActive;
    }

    private void BindNodeToView(MapNode node)
    {
      // An existing entry is reactivated; otherwise a view is only created for poolable view
      // types, so a non-poolable view must already have been registered through BindViewToNode.
      MapNodeView view = null;
      if (_views.ContainsKey(node))
      {
        view = _views[node];
        view.IsActive = true;
      }
      else
      {
        // Models whose type has no bound view type get no view.
        if (!_viewBindings.ContainsKey(node.Model.GetType()))
        {
          return;
        }
        Type viewType = _viewBindings[node.Model.GetType()];
        if (typeof(IPoolableMapNodeView).IsAssignableFrom(viewType)) // Если вьюшка поддерживает пул.
        {
          if (_views.ContainsKey(node))
          {
            view = _views[node];
          }
          else
          {
            // The view is recorded and mediated below only if the pool invokes this callback
            // before GetNodeView returns; otherwise view is still null at the check.
            _mapPoolManager.GetNodeView(viewType, (nodeView) =>
              {
                view = (MapNodeView) nodeView;
                _views.Add(node, view);
              });
          }
        }
      }
      if (view != null)
      {
        MediateViewModel(node, view);
      }
    }

    private void MediateViewModel(MapNode node, MapNodeView view)
    {
      // Bounds are copied before mediation so the mediator sees the node's current placement.
      view.Bounds = node.Bounds;
      IMapNodeMediator mediator = GetMediator(view);
      mediator.Update(view, node.Model);
    }
    
    /// <summary>
    /// The indexers throw if the node has no view or its model type has no view binding. Poolable
    /// views leave _views and go back to the pool; non-poolable ones stay registered but inactive,
    /// ready to be reactivated.
    /// </summary>
    private void UnbindNodeFromView(MapNode node)
    {
      MapNodeView view = _views[node];
      Type viewType = _viewBindings[node.Model.GetType()];
      if (typeof(IPoolableMapNodeView).IsAssignableFrom(viewType))
      {
        _views.Remove(node);
        _mapPoolManager.RetrieveNodeView(view.GetType(), (IPoolableMapNodeView) view);
      }
      else
      {
        view.IsActive = false;
      }
    }

    /// <summary>
    /// Add throws if the node already has a view. The view starts active only if the node is inside
    /// the current frustum.
    /// </summary>
    public void BindViewToNode(MapNodeView view, MapNode node)
    {
      _views.Add(node, view);
      view.Bounds = node.Bounds;
      view.IsActive = node.IsVisible(CameraFrustum);
    }

    public void UnbindViewFromNode(MapNodeView view, MapNode node)
    {
      view.IsActive = false;
      _views.Remove(node);
    }

    public void RebindAllViews()
    {
      
    }

    public void ClearAllViews()
    {
      // Iterates over a copy because UnbindNodeFromView removes poolable entries from _views,
      // which would break enumeration of the live dictionary.
      Dictionary<MapNode, MapNodeView> views = new Dictionary<MapNode, MapNodeView>(_views);
      foreach (var node in views.Keys)
      {
        UnbindNodeFromView(node);
      }
    }

    /// <summary>
    /// Only nodes that currently own a view are tested. A node that passes both the bounds test and
    /// the info-point polygon test is added twice.
    /// </summary>
    public List<MapNode> FindClickedNodes(Ray clickRay)
    {
      List<MapNode> filteredNodes = new List<MapNode>();
      foreach (MapNode node in _views.Keys)
      {
        if (_views[node] is IClickableMapNodeView)
        {
          if (node.Bounds.IntersectRay(clickRay))
          {
            filteredNodes.Add(node);
          }
        }
        TryFindClickedInfoPoints(clickRay, node, filteredNodes);
      }
      return filteredNodes;
    }

    private void TryFindClickedInfoPoints(Ray clickRay, MapNode node, List<MapNode> filteredNodes)
    {
      // Polygon points are relative to the episode; EpisodeOffset shifts them into map space, and
      // only the x and y of the ray origin are compared.
      MapInfoPoint ip = node.Model as MapInfoPoint;
      if (ip != null && ip.Meta.CollisionShapePoints != null && ip.Meta.CollisionShapePoints.Count > 0)
      {
        Vector2[] points = ip.Meta.CollisionShapePoints.Select(p => new Vector2(p.X + ip.EpisodeOffset.x, p.Y + ip.EpisodeOffset.y)).ToArray();
        if (ContainsPoint(points, clickRay.origin))
        {
          filteredNodes.Add(node);
        }
      }
    }

    /// <summary>
    /// Even-odd ray casting that counts edges crossed by a horizontal ray going right from p.
    /// Square (0,0),(2,0),(2,2),(0,2) with p (1,1): only edge (2,0)-(2,2) spans y=1 with its
    /// crossing x=2 beyond p.x, so inside flips once to true.
    /// </summary>
    private bool ContainsPoint(Vector2[] points, Vector2 p)
    {
      int j = points.Length - 1;
      bool inside = false;
      for (int i = 0; i < points.Length; j = i++)
      {
        // The half-open y test skips horizontal edges, so the division never has a zero
        // denominator, and it counts a vertex shared by two edges only once.
        if (((points[i].y <= p.y && p.y < points[j].y) ||
             (points[j].y <= p.y && p.y < points[i].y)) &&
            (p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x))
        {
          inside = !inside;
        }
      }
      return inside;
    }

    public MapNode GetNodeByView(MapNodeView view)
    {
      // Single throws unless exactly one node maps to this view.
      return _views.Single(n => n.Value == view).Key;
    }

    public MapNodeView GetViewByNode(MapNode node)
    {
      return _views[node];

    }

    /// <summary>
    /// Only children whose visibility disagrees with their binding change. A visible child is
    /// always descended into. A child that just became invisible is unbound and also descended
    /// into, so descendants still holding views are rechecked. An invisible child that was already
    /// unbound is skipped with its whole subtree.
    /// </summary>
    private void UpdateNodesVisibilityRecursive(MapNode rootNode, Plane[] cameraFrustum)
    {
      if (_mapNodeManager.RootNode == null)
      {
        return;
      }
      for (int i = 0; i < rootNode.ChildNodes.Count; i++)
      {
        MapNode node = rootNode.ChildNodes[i];
        bool isVisible = node.IsVisible(cameraFrustum);
        bool isBinded = this.IsNodeBinded(node);
        if (isVisible != isBinded)
        {
          if (isVisible)
          {
            this.BindNodeToView(node);
          }
          else
          {
            this.UnbindNodeFromView(node);
            this.UpdateNodesVisibilityRecursive(node, cameraFrustum);
          }
        }
        if (isVisible)
        {
          this.UpdateNodesVisibilityRecursive(node, cameraFrustum);
        }
      }
    }

    /// <summary>
    /// Single-node form of the same check, without visiting children.
    /// </summary>
    private void UpdateNodeVisibility(MapNode node)
    {
      bool isVisible = node.IsVisible(this.CameraFrustum);
      bool isBinded = this.IsNodeBinded(node);
      if (isVisible != isBinded)
      {
        if (isVisible)
        {
          BindNodeToView(node);
        }
        else
        {
          UnbindNodeFromView(node);
        }
      }
    }
  }
}
