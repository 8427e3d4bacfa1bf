/*
 * Savable map progress: episodes with their points and info points, the furthest opened, passed
 * and overall points, and the next episode ids. Reports update points and info points, and opening
 * an episode or passing a point raises an event. Progress can also be built from legacy save data
 * keyed by int or from the server's completed-level DTOs.
 */
using System;
using System.Collections.Generic;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace Traveling.Managers.Map
{
    public interface IMapProgressManager: ISavableManager
    {
        event Action<string, int> OnEpisodeOpenedEvent;
        event Action<int> OnPointPassedEvent;
        
        List<MapEpisodeProgress> Episodes { get; }
        List<string> NextEpisodesIds { get; }
        MapEpisodeProgress MaxOpenedEpisode { get; }
        MapPointProgress MaxPoint { get; }
        MapPointProgress MaxOpenedPoint { get; }
        MapPointProgress MaxPassedPoint { get; }

        void OpenEpisode(string id);
        MapEpisodeProgress GetEpisodeById(string id);
        MapPointProgress GetPoint(int levelIndex);
        void ReportPoint(MapPointProgress progress);
        MapInfoPointProgress GetInfoPoint(string id);
        void ReportInfoPoint(MapInfoPointProgress progress);
        void CheckEmbeddedEpisodes();
        bool IsEpisodeOpen(string id);
        void ConvertAndApplyLegacyProgress(Dictionary<int, EpisodeSaveData> completed);
        void ConvertAndApplyServerProgress(List<CompletedLevelDTO> responseCompletedLevels);
        /// <summary>
        /// Produces the same CompletedLevelDTO list type that ConvertAndApplyServerProgress
        /// accepts.
        /// </summary>
        List<CompletedLevelDTO> GenerateServerSaveDTO();
        /// <summary>
        /// Lets callers fire a change notification explicitly.
        /// </summary>
        void RaiseOnChanged();

        MapEpisodeProgress GetEpisodeByLevelIndex(int levelIndex);
    }
}
