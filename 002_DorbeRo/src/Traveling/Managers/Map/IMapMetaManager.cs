/*
 * Early-initialized store of episode metadata, searchable by episode id, by asset id, or by the id
 * of an info point in the episode.
 */
using System.Collections.Generic;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public interface IMapMetaManager : IEarlyInitializeManager
    {
        List<MapEpisodeMeta> EpisodesMeta { get; }

        MapEpisodeMeta GetEpisodeById(string id);
        MapEpisodeMeta GetEpisodeByAssetId(string id);
        string GetEpisodeIdByInfoPointId(string infoPointId);
    }
}
