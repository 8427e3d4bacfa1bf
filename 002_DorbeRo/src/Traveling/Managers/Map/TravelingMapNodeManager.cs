/*
 * Builds the traveling map graph from episode metadata and player progress, and adds treasure
 * chests to it. For each episode, in progress order, a caption node and then an episode node are
 * added; one trailing caption with no episode and a player node follow. Episode nodes hold point
 * and info-point children placed relative to the episode's center. Caption, player and chest nodes
 * borrow a pooled view only to read its size, returning it at the end of the callback. Each
 * generated episode raises OnEpisodeGeneratedEvent, and GenerateChests raises
 * OnChestGeneratedEvent after pushing new chest nodes to the render manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Injection;
using Traveling.Actions.Map;
using Traveling.UI.Map;
using Traveling.UI.Map.Core;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Managers.SocialServiceConnection;
using DorbeRo.Traveling.TreasureChest;

namespace Traveling.Managers.Map
{
  public class TravelingMapNodeManager : MapNodeManager
  {
    [Inject]
    private IMapNodeManager _mapNodeManager;

    [Inject]
    private IMapPoolManager _mapPoolManager;

    [Inject]
    private IMapMetaManager _mapMetaManager;

    [Inject]
    private IMapProgressManager _mapProgressManager;

    [Inject]
    private IMapNodeRenderManager _nodeRenderManager;

    [Inject]
    private ITreasureChestManager _treasureChestManager;

    [Inject]
    private IPlayerManager _playerManager;

    [Inject]
    private ISocialServiceConnection _facebookManager;

    public event Action<string> OnEpisodeGeneratedEvent = delegate { };
    public event Action OnChestGeneratedEvent = delegate { };
    /// <summary>
    /// Creates the runtime models; it can be replaced through the property, and the render manager
    /// reads it to create decoration models.
    /// </summary>
    private MapRuntimeModelsFactory _runtimeModelsFactory = new MapRuntimeModelsFactory();

    public MapRuntimeModelsFactory RuntimeModelsFactory
    {
      get { return _runtimeModelsFactory; }
      set { _runtimeModelsFactory = value; }
    }

    protected override void GenerateChildNodes()
    {
      var episodesMeta = _mapMetaManager.EpisodesMeta;
      var episodesProgress = _mapProgressManager.Episodes;
      MapEpisodeMeta meta = null;
      MapEpisodeProgress episodeProgress = null;
      // Episodes follow progress order, not metadata order; Find returns null for a progress id
      // with no metadata.
      for (int i = 0; i < episodesProgress.Count; i++)
      {
        episodeProgress = episodesProgress[i];
        meta = episodesMeta.Find((e)=>e.Id == episodeProgress.Id);
        GenerateCaptionNode(meta);
        GenerateEpisodeNode(meta, episodeProgress);
      }
      // A final caption with null meta gets the Airport suffix in its name and closes the list.
      GenerateCaptionNode(null);
      GeneratePlayerNode();
    }

    private void GenerateCaptionNode(MapEpisodeMeta meta)
    {
      // The pooled view is only a size template: the mediator is applied to it, its Bounds become
      // the node bounds, and it goes straight back to the pool.
      _mapPoolManager.GetNodeView(typeof(MapEpisodeCaptionView), view =>
      {
        var mediator = new MapEpisodeCaptionMediator();
        var model = RuntimeModelsFactory.CreateEpisodeCaption(meta);
        mediator.Update(view, model);
        var nodeName = string.Format("Node_{0}_{1}", "EpisodeCaption", meta != null ? meta.Id : "Airport");
        _mapNodeManager.AddChildNode(nodeName, view.Bounds, model, true);
        _mapPoolManager.RetrieveNodeView(typeof(MapEpisodeCaptionView), view);
      });
    }

    /// <summary>
    /// Appends an episode after the graph has been built. The last node from GetEpisodeCaptionNodes
    /// gets this episode's caption model, the episode node follows, and a new caption with null
    /// meta is added after it. Find yields null when the id has no progress entry.
    /// </summary>
    public void AddEpisode(string id)
    {
      var meta = _mapMetaManager.GetEpisodeById(id);
      var progress = _mapProgressManager.Episodes.Find((e)=>e.Id == id);
      var lastNode = _mapNodeManager.GetEpisodeCaptionNodes().Last();
      lastNode.Model = RuntimeModelsFactory.CreateEpisodeCaption(meta);
      GenerateEpisodeNode(meta, progress);
      GenerateCaptionNode(null);
    }
    
    private void GenerateEpisodeNode(MapEpisodeMeta meta, MapEpisodeProgress progress)
    {
      var model = RuntimeModelsFactory.CreateEpisode(meta, progress);
      // The episode node's bounds come straight from metadata, and its center is the origin for
      // every child below.
      var episodeNode = _mapNodeManager.AddChildNode(string.Format("Node_{0}_{1}", "Episode", meta.Id), meta.Bounds.ToNativeBounds(), model, true);
      var parentBounds = episodeNode.Bounds;
      Vector3 parentCenter = parentBounds.center;

      // Добавление подузлов точек.
      List<MapPointMeta> points = meta.Points;
      List<MapPointProgress> pointsPregress = progress.Points;
      if (points != null)
      {
        for (int i = 0; i < points.Count; i++)
        {
          MapPointMeta pointMeta = points[i];
          // Progress is matched by level number and is null when nothing matches; the factory
          // receives it as is.
          MapPointProgress pointProgress =
            pointsPregress.Find(p => p.LevelNumber == pointMeta.LevelNumber);
          MapBoundsMeta pointMetaBounds = pointMeta.Bounds;
          string pointNodeName = string.Format("Node_{0}_{1}", "Point", i.ToString());
          // Point metadata centers are offsets from the episode center: center (1,2,0) in an
          // episode centered at (10,0,0) gives a point at (11,2,0).
          Bounds pointBounds = new Bounds(parentCenter + pointMetaBounds.Center.ToNativeVector3(), pointMetaBounds.Size.ToNativeVector3());
          var pointModel = RuntimeModelsFactory.CreatePoint(pointMeta, pointProgress);
          episodeNode.AddChild(pointNodeName, pointBounds, pointModel);
        }
      }
      
      // Добавление подузлов информационных точек.
      List<MapInfoPointMeta> infoPoints = meta.InfoPoints;
      List<MapInfoPointProgress> infoPointsPregress = progress.InfoPoints;
      if (infoPoints != null)
      {
        for (int i = 0; i < infoPoints.Count; i++)
        {
          MapInfoPointMeta infoPointMeta = infoPoints[i];
          MapInfoPointProgress infoPointProgress = infoPointsPregress.Find(p => p.Id == infoPointMeta.Id);
          MapBoundsMeta pointMetaBounds = infoPointMeta.Bounds;
          string nodeName = string.Format("Node_{0}_{1}", "InfoPoint", i.ToString());
          Bounds bounds = new Bounds(parentCenter + pointMetaBounds.Center.ToNativeVector3(),
            pointMetaBounds.Size.ToNativeVector3());
          var infoPointModel = RuntimeModelsFactory.CreateInfoPoint(infoPointMeta, infoPointProgress);
          // Stored so click tests can shift the info point's episode-relative collision polygon
          // into map space.
          infoPointModel.EpisodeOffset = parentCenter;
          episodeNode.AddChild(nodeName, bounds, infoPointModel);
        }
      }

      // Raised once per episode node, after all its children exist.
      OnEpisodeGeneratedEvent(meta.Id);
    }

    private void GeneratePlayerNode()
    {
      _mapPoolManager.GetNodeView(typeof(MapPlayerView), (view) =>
      {
        var model = RuntimeModelsFactory.CreatePlayer(_playerManager.Level);
        model.State = MapPlayer.ViewStates.Idle;
        // With no user data the icon sprite is null.
        model.IconSprite = _facebookManager.GetUserData() != null ? _facebookManager.GetUserData().photo : null;
        _mapNodeManager.AddChildNode(string.Format("Node_{0}_{1}", "Player", 0), view.Bounds, model, false);
        _mapPoolManager.RetrieveNodeView(typeof(MapPlayerView), view);
      });
    }

    public void GenerateChests()
    {
      // The chest view only supplies the chest size; the whole generation runs inside the pool
      // callback.
      _mapPoolManager.GetNodeView(typeof(MapChestView), (view) =>
      {
        var newNodes = new List<MapNode>();
        foreach (var chestAndLevelPair in _treasureChestManager.GetChestsLevels())
        {
          ChestType chestType = chestAndLevelPair.Key;
          int levelIndex = chestAndLevelPair.Value;
          // Chests for levels the player has passed are skipped: at player level 5, a chest at
          // level 3 is skipped and one at level 5 is kept.
          if (_playerManager.Level > levelIndex)
          {
            continue;
          }
          // SingleOrDefault throws if more than one episode has a point with this level index; a
          // chest whose level is in no episode is skipped.
          var episode = _mapProgressManager.Episodes.SingleOrDefault(e => e.Points.Any(p => p.LevelIndex == levelIndex));
          if (episode == null)
          {
            continue;
          }
          MapNode episodeNode = _mapNodeManager.FindEpisode(episode.Id);
          MapChest chestModel = RuntimeModelsFactory.CreateChest(chestType, levelIndex);
          chestModel.AnimationOffset = UnityEngine.Random.Range(0f, 2f);
          MapNode pointNode = _mapNodeManager.FindPoint(levelIndex);
          UnityEngine.Vector3 pointCenter = pointNode.Bounds.center;
          // The chest sits on top of the point: a point center y of 10 with a chest view height of
          // 4 gives a chest center y of 12.
          UnityEngine.Vector3 chestCenter = new UnityEngine.Vector3(pointCenter.x, pointCenter.y + view.Bounds.size.y / 2, pointCenter.z);
          MapNode existingChestNode = _mapNodeManager.FindChestNode(levelIndex);
          // Repeated calls add no second chest for a level that already has one, though the model
          // and lookups above are still built.
          if (existingChestNode == null)
          {
            newNodes.Add(episodeNode.AddChild("Chest", new Bounds(chestCenter, view.Bounds.size), chestModel));
          }
        }
        // New chest nodes go through UpdateNode so visible ones get a view right away.
        for (int i = 0; i < newNodes.Count; i++)
        {
          MapNode node = newNodes[i];
          _nodeRenderManager.UpdateNode(node);
        }
        _mapPoolManager.RetrieveNodeView(typeof(MapChestView), view);
        OnChestGeneratedEvent();
      });
    }
  }
}
