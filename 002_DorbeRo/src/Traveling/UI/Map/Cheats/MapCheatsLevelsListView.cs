/*
 * Forwards changes from any level row as OnLevelChangedEvent. Each row is re-subscribed after
 * base.UpdateView, with remove-then-add preventing duplicate subscriptions.
 */
using System;
using Traveling.Managers.Map;

namespace Traveling.UI.Map.Cheats
{
    public class MapCheatsLevelsListView : ListBasedView<MapCheatsLevelItemView, MapPointProgress>
    {
        public event Action<MapPointProgress> OnLevelChangedEvent = _ => { };

        public override void UpdateView()
        {
            base.UpdateView();
            
            foreach (var item in _items)
            {
                item.OnChangedEvent -= OnChangedCallback;
                item.OnChangedEvent += OnChangedCallback;
            }
        }

        private void OnChangedCallback(MapPointProgress progress)
        {
            OnLevelChangedEvent(progress);
        }
    }
}
