/*
 * Opened episodes list that re-raises the selection of any row as a single list-level event.
 */
using System;
using Traveling.Managers.Map;

namespace Traveling.UI.Map.Cheats.OpenedEpisodes
{
    public class MapCheatsOpenedEpisodesListView : ListBasedView<MapCheatsOpenedEpisodeItemView, MapEpisodeProgress>
    {
        public event Action<MapEpisodeProgress> OnEpisodeSelectedEvent = delegate {  };
        
        public override void UpdateView()
        {
            base.UpdateView();

            foreach (MapCheatsOpenedEpisodeItemView itemView in _items)
            {
                // Removing before adding keeps exactly one subscription per row, however often
                // UpdateView runs on the same items.
                itemView.OnSelectedEvent -= OnEpisodeSelectedCallback;
                itemView.OnSelectedEvent += OnEpisodeSelectedCallback;
            }
        }

        private void OnEpisodeSelectedCallback(MapEpisodeProgress model)
        {
            OnEpisodeSelectedEvent.Invoke(model);
        }
    }
}
