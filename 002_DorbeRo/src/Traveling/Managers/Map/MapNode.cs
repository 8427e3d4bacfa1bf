/*
 * Defines a tree of map nodes, each with an id, world bounds, a runtime model and ordered
 * children, plus helpers to add children, test frustum visibility and search the tree. The
 * searches test a node's direct children before descending into any of them, and never test the
 * node they start from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public class MapNode
    {
        /// <summary>
        /// Takes two format arguments, e.g. string.Format(NODE_ID_FORMAT, "a", 3) gives Node_a_3.
        /// </summary>
        public const string NODE_ID_FORMAT = "Node_{0}_{1}";

        public MapNode(string id, Bounds bounds, MapModelBase model)
        {
            Id = id;
            Bounds = bounds;
            Model = model;
            ChildNodes = new List<MapNode>();
        }

        public string Id { get; private set; }
        public Bounds Bounds { get; set; }
        public MapModelBase Model { get; set; }
        public List<MapNode> ChildNodes { get; private set; }
    }

    public static class MapNodeExtensions
    {
        /// <summary>
        /// Tests only this node's own bounds against the frustum planes, and never consults the
        /// children.
        /// </summary>
        public static bool IsVisible(this MapNode rootNode, Plane[] cameraFrustum)
        {
            return GeometryUtility.TestPlanesAABB(cameraFrustum, rootNode.Bounds);
        }

        /// <summary>
        /// Returns the new child so callers can keep building beneath it.
        /// </summary>
        public static MapNode AddChild(this MapNode rootNode, string id, Bounds bounds, MapModelBase model)
        {
            var childNode = new MapNode(id, bounds, model);
            rootNode.ChildNodes.Add(childNode);

            return childNode;
        }

        /// <summary>
        /// Returns the first match among the direct children in list order. Failing that, it
        /// repeats the search inside each child's subtree in turn and returns the first hit, or
        /// null if nothing matches.
        /// </summary>
        public static MapNode FindChildWideRecursive(this MapNode rootNode, System.Func<MapNode, bool> predicate)
        {
            var childNodeCount = rootNode.ChildNodes.Count;

            for (var index = 0; index < childNodeCount; index++)
            {
                var childNode = rootNode.ChildNodes[index];
                if (predicate(childNode))
                {
                    return childNode;
                }
            }

            for (var index = 0; index < childNodeCount; index++)
            {
                var childNode = rootNode.ChildNodes[index];
                var result = childNode.FindChildWideRecursive(predicate);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// deep limits how many levels below rootNode are scanned: 1 checks direct children only,
        /// and 2 adds grandchildren. Recursion stops only when deep - 1 equals 0, so passing 0 or a
        /// negative value counts down through -1, -2 and so on, and the whole tree is scanned.
        /// </summary>
        public static void FindChildrenWideRecursive(this MapNode rootNode, System.Func<MapNode, bool> predicate,
            int deep, List<MapNode> filteredNodes)
        {
            var childNodeCount = rootNode.ChildNodes.Count;

            for (var index = 0; index < childNodeCount; index++)
            {
                var childNode = rootNode.ChildNodes[index];
                if (predicate(childNode))
                {
                    filteredNodes.Add(childNode);
                }
            }

            if (deep - 1 == 0)
            {
                return;
            }


            for (var index = 0; index < childNodeCount; index++)
            {
                var childNode = rootNode.ChildNodes[index];
                FindChildrenWideRecursive(childNode, predicate, deep - 1, filteredNodes);
            }
        }
    }
}
