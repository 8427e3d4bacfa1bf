/*
 * Map facade that loads and unloads the map and answers progress queries: the furthest level, the
 * furthest opened and passed levels, the furthest opened episode and the next episode ids. Clicks
 * on points, info points and chests come in through the Raise methods and go out as events. A
 * passed level reports its index, and an opened episode reports a string and an int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public interface IMapManager: IMapLoadableManager
    {
        event Action OnMapLoadedEvent;
        event Action OnMapUnloadedEvent;
        event Action<MapPoint> OnPointClickedEvent;
        event Action<MapNode> OnInfoPointClickedEvent;
        event Action<MapChest> OnChestClickedEvent;
        event Action<int> OnLevelPassedEvent;
        event Action<string, int> OnEpisodeOpenedEvent;

        bool IsMapLoaded { get; }
        MapEpisodeProgress MaxOpenedEpisode { get; }
        MapPointProgress MaxLevel { get; }
        MapPointProgress MaxOpenedLevel { get; }
        MapPointProgress MaxPassedLevel { get; }
        List<string> NextEpisodesIds { get; }

        void OpenEpisode(string id);
        /// <summary>
        /// Episode progress is looked up by level index here, not by episode id.
        /// </summary>
        MapPointProgress GetLevelProgress(int levelIndex);
        MapEpisodeProgress GetEpisodeProgress(int levelIndex);
        void ReportLevelProgress(MapPointProgress progress);
        void ReportInfoPointProgress(MapInfoPointProgress progress);

        void RaiseOnPointClicked(MapPoint mapPoint);
        void RaiseOnInfoPointClicked(MapNode node);
        void RaiseOnChestClicked(MapChest mapChest);
    }
}
