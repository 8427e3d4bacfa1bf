/*
 * One row of the opened episodes list. It shows an episode's id and open index and, through
 * Unity's pointer click handler, reports the row's episode when tapped.
 */
using System;
using Traveling.Managers.Map;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Traveling.UI.Map.Cheats.OpenedEpisodes
{
    public class MapCheatsOpenedEpisodeItemView : BaseView<MapEpisodeProgress>, IPointerClickHandler
    {
        public event Action<MapEpisodeProgress> OnSelectedEvent = delegate {  };
        
        [SerializeField]
        private TMPro.TextMeshProUGUI _episodeIdText = default;
        
        [SerializeField]
        private TMPro.TextMeshProUGUI _episodeIndex = default;
        
        public override void UpdateView()
        {
            // With no model assigned the texts are left as they were.
            if (Model == null)
            {
                return;
            }
            
            _episodeIdText.text = Model.Id;
            _episodeIndex.text = Model.OpenIndex.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnSelectedEvent.Invoke(Model);
        }
    }
}
