/*
 * Contract for map info points: opened and passed events, the selected node, and an availability
 * refresh.
 */
using System;
using Traveling.Managers.Map;

namespace DorbeRo.Managers
{
    public interface IInfoPointsManager
    {
        event Action<MapInfoPoint> OnInfoPointOpenedEvent;
        event Action<MapInfoPoint> OnInfoPointPassedEvent;
        MapNode SelectedInfoPointNode { get; }
        void UpdateInfoPointsAvailability();
    }
}
