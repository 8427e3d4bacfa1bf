/*
 * Owns the map's node tree and answers type-based queries over it. GenerateGraph replaces the root
 * with a fresh node, lets the virtual GenerateChildNodes fill it, then raises
 * OnGraphGeneratedEvent. ClearGraph drops the root and resets the stacking positions to zero.
 * AddChildNode can stack each new node on a running EpisodesTrunk height, so nodes sit end to end
 * along Y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public class MapNodeManager : IMapNodeManager
    {
        public event Action<Vector3> OnEpisodeTrunkChangedEvent = delegate { };
        public event Action OnGraphGeneratedEvent = delegate { };
        public event Action OnGraphClearedEvent = delegate { };

        public MapNode RootNode { get; private set; }

        public Vector3 EpisodeOrigin { get; private set; }
        public Vector3 EpisodesTrunk { get; private set; }

        public void GenerateGraph()
        {
            // The root has zero-size bounds at the origin and a plain MapModelBase, and searches
            // never test it.
            RootNode = new MapNode("Map", new Bounds(), new MapModelBase());

            GenerateChildNodes();

            OnGraphGeneratedEvent();
        }

        /// <summary>
        /// Empty here; this is the hook for adding nodes between root creation and
        /// OnGraphGeneratedEvent.
        /// </summary>
        protected virtual void GenerateChildNodes()
        {
        }

        public void ClearGraph()
        {
            RootNode = null;
            // Both positions return to zero, so the next graph stacks from the origin again.
            EpisodesTrunk = Vector3.zero;
            EpisodeOrigin = EpisodesTrunk;

            OnGraphClearedEvent();
        }

        /// <summary>
        /// RootNode is null until GenerateGraph has run. With isAddToOrigin, the incoming center is
        /// discarded and the box sits on the trunk: with the trunk at y 0, a box of height 10 gets
        /// center y 5 and the trunk moves to 10, then a box of height 4 gets center y 12 and the
        /// trunk moves to 14. Every node attaches directly to the root.
        /// </summary>
        public MapNode AddChildNode(string id, Bounds bounds, MapModelBase model, bool isAddToOrigin = true)
        {
            if (isAddToOrigin)
            {
                var offset = new Vector3(0, bounds.extents.y, 0);
                var offsetSize = new Vector3(0, bounds.size.y, 0);

                var origin = EpisodesTrunk + offset;
                EpisodesTrunk = EpisodesTrunk + offsetSize;

                bounds = new Bounds(origin, bounds.size);
                OnEpisodeTrunkChangedEvent(EpisodesTrunk);
            }

            return RootNode.AddChild(id, bounds, model);
        }

        public List<MapNode> GetEpisodeNodes()
        {
            var episodeNodes = new List<MapNode>();

            // A node without a model is logged and skipped. Depth 0 scans every level, and the
            // exact GetType comparison used here and in the queries below does not match
            // subclasses.
            RootNode.FindChildrenWideRecursive(n =>
            {
                if (n.Model == null)
                {
                    Debug.LogError("Null model error! " + n.Id);
                    return false;
                }

                return n.Model.GetType() == typeof(MapEpisode);
            }, 0, episodeNodes);

            return episodeNodes;
        }

        public List<MapNode> GetEpisodeCaptionNodes()
        {
            var captionsNodes = new List<MapNode>();

            RootNode.FindChildrenWideRecursive(n => n.Model.GetType() == typeof(MapEpisodeCaption), 0, captionsNodes);

            return captionsNodes;
        }

        public MapNode GetPlayerNode()
        {
            return RootNode.FindChildWideRecursive(c => c.Model.GetType() == typeof(MapPlayer));
        }

        public List<MapNode> GetChestNodes()
        {
            var chestNodes = new List<MapNode>();

            RootNode.FindChildrenWideRecursive(n => n.Model.GetType() == typeof(MapChest), 0, chestNodes);

            return chestNodes;
        }

        public MapNode GetNode(Func<MapNode, bool> predicate)
        {
            return RootNode.FindChildWideRecursive(predicate);
        }
    }
}
