/*
 * Builds and clears the map's node graph under RootNode and gives lookups for episode, caption,
 * chest and player nodes, or for any node matching a predicate. AddChildNode attaches a node with
 * its bounds and model; isAddToOrigin defaults to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public interface IMapNodeManager
    {
        event Action<Vector3> OnEpisodeTrunkChangedEvent;
        event Action OnGraphGeneratedEvent;
        event Action OnGraphClearedEvent;

        Vector3 EpisodeOrigin { get; }
        Vector3 EpisodesTrunk { get; }
        MapNode RootNode { get; }

        void GenerateGraph();
        void ClearGraph();

        List<MapNode> GetEpisodeCaptionNodes();
        List<MapNode> GetEpisodeNodes();
        MapNode GetPlayerNode();
        List<MapNode> GetChestNodes();
        MapNode GetNode(Func<MapNode, bool> predicate);
        MapNode AddChildNode(string id, Bounds bounds, MapModelBase model, bool isAddToOrigin = true);
    }
}
