/*
 * Shows one episode's id and asset name, and turns a press of the add button into
 * OnOpenClickedEvent carrying the current model.
 */
using System;
using TMPro;
using Traveling.Managers.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.UI.Map.Cheats.AvailableEpisodes
{
    public class MapCheatsAvailableEpisodeItemView : BaseView<MapEpisodeMeta>
    {
        [SerializeField] private TextMeshProUGUI _episodeIdText;
        [SerializeField] private TextMeshProUGUI _episodeAssetName;
        [SerializeField] private Button _addButton;

        public event Action<MapEpisodeMeta> OnOpenClickedEvent = _ => { };

        public override void UpdateView()
        {
            if (Model == null)
                return;

            _episodeIdText.text = Model.Id;
            _episodeAssetName.text = Model.AssetName;

            // Removing the listener before adding it keeps a single listener on the button, no
            // matter how often UpdateView runs.
            _addButton.onClick.RemoveListener(OnOpenClickedCallback);
            _addButton.onClick.AddListener(OnOpenClickedCallback);
        }

        private void OnOpenClickedCallback()
        {
            OnOpenClickedEvent(Model);
        }
    }
}
