/*
 * Looks up map nodes by the type and id of their model, and moves a node by rewriting its bounds
 * center while keeping its size.
 */
using Traveling.Managers.Map;
using UnityEngine;

namespace Traveling.Actions.Map
{
    public static class TBMapNodeExtensions
    {
        public static MapNode FindPoint(this IMapNodeManager mgr, int index)
        {
            // Nodes whose model is not a MapPoint fail the type check, so only level points can
            // match.
            return mgr.GetNode(e =>
            {
                var mapPoint = e.Model as MapPoint;
                return mapPoint != null && mapPoint.Progress.LevelIndex == index;
            });
        }

        public static MapNode FindInfoPoint(this IMapNodeManager mgr, string id)
        {
            return mgr.GetNode(e =>
            {
                var mapInfoPoint = e.Model as MapInfoPoint;
                return mapInfoPoint != null && mapInfoPoint.Progress.Id == id;
            });
        }

        public static MapNode FindEpisode(this IMapNodeManager mgr, string episodeId)
        {
            // Searches only the episode node collection rather than every node.
            return mgr.GetEpisodeNodes().Find(e =>
            {
                var mapEpisode = e.Model as MapEpisode;
                return mapEpisode != null && mapEpisode.Progress.Id == episodeId;
            });
        }

        public static MapNode FindChestNode(this IMapNodeManager mgr, int level)
        {
            return mgr.GetChestNodes().Find(e =>
            {
                var mapChest = e.Model as MapChest;
                return mapChest != null && mapChest.Level == level;
            });
        }

        public static void LerpPosition(this MapNode node, Vector3 oldPos, Vector3 newPos, float time)
        {
            // Vector3.Lerp clamps time to 0..1. Example: time 0.5 between (0,0,0) and (2,0,4)
            // places the node at (1,0,2).
            node.SetPosition(Vector3.Lerp(oldPos, newPos, time));
        }

        public static void SetPosition(this MapNode node, Vector3 pos)
        {
            // Bounds is a struct, so the whole value is rebuilt and assigned back, carrying the
            // old size over unchanged.
            node.Bounds = new Bounds(pos, node.Bounds.size);
        }

        public static Vector3 GetPosition(this MapNode node)
        {
            return node.Bounds.center;
        }
    }
}
