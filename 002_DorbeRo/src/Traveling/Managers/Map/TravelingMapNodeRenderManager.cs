/*
 * Extends the base render manager for the traveling map. Init binds each map model type to its
 * view and mediator types. Each generated episode requests its prefab from the episode views
 * manager, and each loaded prefab is bound to its episode node together with the decoration views
 * inside it. A counter of pending loads drives OnAllEpisodesLoadedEvent. Clearing the graph clears
 * all views, unloading a prefab unbinds it, and info point state changes replace the node's model
 * and refresh its view.
 */
using System;
using System.Collections.Generic;
using Injection;
using MVC.Unity;
using Traveling.Actions.Map;
using Traveling.UI.Map;
using Traveling.UI.Map.Core;
using Traveling.UI.Map.NodeViews.Decoration;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
  public class TravelingMapNodeRenderManager : MapNodeRenderManager, IInitializeManager, IMapNodeRenderManager, ITravelingMapNodeRenderManager
  {
    [Inject]
    private IMapMetaManager _mapMetaManager;

    [Inject]
    private IMapEpisodeViewsManager _mapEpisodeViewsManager;

    [Inject]
    private IInfoPointsManager _infoPointsManager;

    public event Action<string> OnEpisodeLoadedEvent = delegate { };
    public event Action OnAllEpisodesLoadedEvent = delegate { };
    private int _queuedEpisodesCount;

    /// <summary>
    /// Each model type gets a view type, and that view type gets a mediator; calling Init twice
    /// throws on the duplicate bindings.
    /// </summary>
    public override void Init()
    {
      BindView<MapEpisodeView, MapEpisode>();
      BindMediator<MapEpisodeView, MapEpisodeMediator>();

      BindView<MapEpisodeCaptionView, MapEpisodeCaption>();
      BindMediator<MapEpisodeCaptionView, MapEpisodeCaptionMediator>();

      BindView<MapDecorationView, MapDecoration>();
      BindMediator<MapDecorationView, MapDecorationMediator>();

      BindView<MapPointView, MapPoint>();
      BindMediator<MapPointView, MapPointMediator>();

      BindView<MapInfoPointView, MapInfoPoint>();
      BindMediator<MapInfoPointView, MapInfoPointMediator>();

      BindView<MapPlayerView, MapPlayer>();
      BindMediator<MapPlayerView, MapPlayerMediator>();

      BindView<MapChestView, MapChest>();
      BindMediator<MapChestView, MapChestMediator>();
    }

    public override void SubscribeToEvents()
    {
      // The cast below needs the injected node manager to be a TravelingMapNodeManager, or it
      // throws InvalidCastException.
      base.SubscribeToEvents();
      ((TravelingMapNodeManager)_mapNodeManager).OnEpisodeGeneratedEvent += LoadEpisodeView;
      _mapNodeManager.OnGraphClearedEvent += OnGraphClearedCallback;
      _infoPointsManager.OnInfoPointOpenedEvent += UpdateInfoPoint;
      _infoPointsManager.OnInfoPointPassedEvent += UpdateInfoPoint;
      _mapEpisodeViewsManager.OnViewLoadedEvent += OnEpisodeLoadedCallback;
      _mapEpisodeViewsManager.OnViewUnloadedEvent += OnEpisodeViewUnLoadedCallback;
    }

    public override void UnsubscribeFromEvents()
    {
      base.UnsubscribeFromEvents();
      ((TravelingMapNodeManager)_mapNodeManager).OnEpisodeGeneratedEvent -= LoadEpisodeView;
      _mapNodeManager.OnGraphClearedEvent -= OnGraphClearedCallback;
      _infoPointsManager.OnInfoPointOpenedEvent -= UpdateInfoPoint;
      _infoPointsManager.OnInfoPointPassedEvent -= UpdateInfoPoint;
      _mapEpisodeViewsManager.OnViewLoadedEvent -= OnEpisodeLoadedCallback;
      _mapEpisodeViewsManager.OnViewUnloadedEvent -= OnEpisodeViewUnLoadedCallback;
    }

    /// <summary>
    /// Runs on OnEpisodeGeneratedEvent; each request raises the pending count that
    /// OnEpisodeLoadedCallback lowers.
    /// </summary>
    private void LoadEpisodeView(string episodeId)
    {
      MapNode episodeNode = _mapNodeManager.FindEpisode(episodeId);
      var model = (MapEpisode) episodeNode.Model;
      var meta = model.Meta;
      var assetName = meta.AssetName;
      _queuedEpisodesCount++;
      _mapEpisodeViewsManager.LoadMapEpisodeView(assetName, true, PrefabPriority.High);
    }

    private void OnEpisodeLoadedCallback(string assetId, MapEpisodeView view)
    {
      BindEpisodeView(assetId, view);
      _queuedEpisodesCount--;
      OnEpisodeLoadedEvent(assetId);
      // Fires after the last pending load: with three episodes queued, the third callback takes
      // the count from 1 to 0.
      if (_queuedEpisodesCount == 0)
      {
        OnAllEpisodesLoadedEvent();
      }
    }
    
    private void OnEpisodeViewUnLoadedCallback(string assetId, MapEpisodeView view)
    {
      UnBindEpisodeView(view);
    }

    private void OnGraphClearedCallback()
    {
      ClearAllViews();
    }

    private void UpdateInfoPoint(MapInfoPoint infoPoint)
    {
      // The node is found by progress id, and the replacement model is a copy of the incoming one.
      var node = _mapNodeManager.FindInfoPoint(infoPoint.Progress.Id);
      var oldModel = (MapInfoPoint) node.Model;
      var model = new MapInfoPoint(infoPoint);
      // The view state is remapped only when the progress state changed; otherwise the copied
      // state stays. Closed maps to Locked, Opened to NewInfo and Passed to Idle.
      if (oldModel.Progress.State != infoPoint.Progress.State)
      {
        switch (infoPoint.Progress.State)
        {
          case MapInfoPointStates.Closed:
            model.State = MapInfoPoint.States.Locked;
            break;
          case MapInfoPointStates.Opened:
            model.State = MapInfoPoint.States.NewInfo;
            break;
          case MapInfoPointStates.Passed:
            model.State = MapInfoPoint.States.Idle;
            break;
        }
      }
      // Replacing the model and then calling UpdateNode rechecks visibility and pushes the new
      // model through the mediator.
      node.Model = model;
      UpdateNode(node);
    }

    /// <summary>
    /// The asset id resolves to episode metadata and then to the episode node; the episode view is
    /// bound before its decorations.
    /// </summary>
    public void BindEpisodeView(string assetId, MapEpisodeView episodeView)
    {
      var meta = _mapMetaManager.GetEpisodeByAssetId(assetId);
      var episodeNode = _mapNodeManager.FindEpisode(meta.Id);
      BindViewToNode(episodeView, episodeNode);
      BindEpisodeDecorationViews(episodeView, episodeNode);
    }

    public void UnBindEpisodeView(MapEpisodeView episodeView)
    {
      // Decorations are released before the episode view, and GetNodeByView needs the view to be
      // registered exactly once.
      var episodeNode = GetNodeByView(episodeView);
      UnBindEpisodeDecorationViews(episodeNode);
      UnbindViewFromNode(episodeView, episodeNode);
    }

    public void BindEpisodeDecorationViews(MapEpisodeView episodeView, MapNode episodeNode)
    {
      // Includes inactive children. Decoration views pair with nodes by index, so both orders must
      // stay the same between binds.
      MapDecorationView[] decorations = episodeView.GetComponentsInChildren<MapDecorationView>(true);
      // Decoration nodes kept from an earlier bind of this episode are reused in order.
      var existingNodes = new List<MapNode>();
      episodeNode.FindChildrenWideRecursive(node => node.Model is MapDecoration, -1, existingNodes);
      for (int i = 0; i < decorations.Length; i++)
      {
        var decorationViewOld = decorations[i];
        if (i < existingNodes.Count)
        {
          var existingModel = (MapDecoration)existingNodes[i].Model;
          // Stored bounds are episode-relative; adding the episode center places the view in map
          // space.
          decorationViewOld.Bounds = new Bounds(episodeNode.Bounds.center + existingModel.OriginBounds.center, existingModel.OriginBounds.size);
          BindViewToNode(decorationViewOld, existingNodes[i]);
          continue;
        }
        // On the first bind the model is built from the view's own bounds, and the node is created
        // with the shifted bounds.
        MapDecoration decorationModel = ((TravelingMapNodeManager)_mapNodeManager).RuntimeModelsFactory.CreateDecoration(decorationViewOld.Bounds);
        decorationViewOld.Bounds = new Bounds(episodeNode.Bounds.center + decorationModel.OriginBounds.center, decorationModel.OriginBounds.size);
        var decorationNode = episodeNode.AddChild(string.Format("Node_{0}_{1}", "Decoration", decorationViewOld.name), decorationViewOld.Bounds, decorationModel);
        BindViewToNode(decorationViewOld, decorationNode);
      }
    }

    public void UnBindEpisodeDecorationViews(MapNode episodeNode)
    {
      var decorationNodes = new List<MapNode>();
      episodeNode.FindChildrenWideRecursive(node => node.Model is MapDecoration, -1, decorationNodes);
      for (int j = 0; j < decorationNodes.Count; j++)
      {
        MapNode decorationNode = decorationNodes[j];
        MapNodeView decorationView = GetViewByNode(decorationNode);
        var decironModel = (MapDecoration)decorationNode.Model;
        // Restores the view's episode-relative bounds, undoing the shift applied at bind time.
        decorationView.Bounds = decironModel.OriginBounds;
        UnbindViewFromNode(decorationView, decorationNode);
      }
    }
  }
}
