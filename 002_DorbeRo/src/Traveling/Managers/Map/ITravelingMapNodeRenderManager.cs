/*
 * Adds episode views to node rendering: it binds an episode view to an asset id, binds its
 * decoration views to the episode node, and announces each loaded episode and the point when all
 * are loaded.
 */
using System;
using Traveling.UI.Map;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public interface ITravelingMapNodeRenderManager: IInitializeManager, IMapNodeRenderManager
    {
        event Action<string> OnEpisodeLoadedEvent;

        event Action OnAllEpisodesLoadedEvent;
        void BindEpisodeView(string assetId, MapEpisodeView episodeView);
        void UnBindEpisodeView(MapEpisodeView episodeView);

        void BindEpisodeDecorationViews(MapEpisodeView episodeView, MapNode episodeNode);
        void UnBindEpisodeDecorationViews(MapNode episodeNode);
    }
}
