/*
 * Node view with settable Unity Bounds and an active flag.
 */
using UnityEngine;

namespace Traveling.UI.Map.Core
{
    public interface IMapNodeView
    {
        Bounds Bounds { get; set; }
        bool IsActive { get; set; }
    }
}
