/*
 * Relays clicks from every episode row as one list-level OnOpenEpisodeClickedEvent.
 */
using System;
using Traveling.Managers.Map;

namespace Traveling.UI.Map.Cheats.AvailableEpisodes
{
    public class MapCheatsAvailableEpisodesListView : ListBasedView<MapCheatsAvailableEpisodeItemView, MapEpisodeMeta>
    {
        public event Action<MapEpisodeMeta> OnOpenEpisodeClickedEvent = _ => { };

        public override void UpdateView()
        {
            base.UpdateView();

            foreach (var item in _items)
            {
                // Rows may have just been created by base.UpdateView. Remove-then-add gives each
                // row exactly one subscription.
                item.OnOpenClickedEvent -= OnOpenEpisodeClickedCallback;
                item.OnOpenClickedEvent += OnOpenEpisodeClickedCallback;
            }
        }

        private void OnOpenEpisodeClickedCallback(MapEpisodeMeta model)
        {
            OnOpenEpisodeClickedEvent(model);
        }
    }
}
