/*
 * Loads and unloads episode views by asset id, either synchronously or not and with a
 * PrefabPriority, and reports each view with its id through loaded and unloaded events.
 */
using System;
using MVC.Unity;
using Traveling.UI.Map;

namespace Traveling.Managers.Map
{
    public interface IMapEpisodeViewsManager
    {
        event Action<string, MapEpisodeView> OnViewLoadedEvent;
        event Action<string, MapEpisodeView> OnViewUnloadedEvent;

        void LoadMapEpisodeView(string episodeAssetId, bool isSync, PrefabPriority priority);
        void UnLoadMapEpisodeView(string episodeAssetId);
        void UnloadAllEpisodes();
    }
}
