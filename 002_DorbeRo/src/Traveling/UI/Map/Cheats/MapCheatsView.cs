/*
 * Window view for the map cheats, with three lists: episodes that can be opened next, opened
 * episodes, and the levels of the selected episode. It forwards open and level-change clicks as
 * its own events. It keeps the selected opened episode across model updates so the level list
 * stays on that episode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Traveling.Enumerators;
using Traveling.Managers.Map;
using Traveling.UI.Map.Cheats.AvailableEpisodes;
using Traveling.UI.Map.Cheats.OpenedEpisodes;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Map.Cheats
{
    public class MapCheatsView : BaseWindowView
    {
        /// <summary>
        /// Both events start with an empty delegate, so Invoke works with no subscriber.
        /// </summary>
        public event Action<MapEpisodeMeta> OnAddAvailableEpisodeClickedEvent = delegate { };
        public event Action<MapPointProgress> OnLevelChangedEvent = delegate { };
        
        [SerializeField]
        private MapCheatsAvailableEpisodesListView _availableEpisodesListView = default;
        
        [SerializeField]
        private MapCheatsOpenedEpisodesListView _openedEpisodesListView = default;

        [SerializeField]
        private MapCheatsLevelsListView _levelsListView = default;

        private MapEpisodeProgress _selectedEpisode = default;

        protected override string ShowAnimationName => AnimationConstants.SHOW;

        protected override string HideAnimationName => AnimationConstants.HIDE;

        /// <summary>
        /// The lists are initialised once here, before OnEnable subscribes to their events.
        /// </summary>
        private void Awake()
        {
            _availableEpisodesListView.Init();
            _openedEpisodesListView.Init();
            _levelsListView.Init();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _availableEpisodesListView.OnOpenEpisodeClickedEvent += OnOpenAvailableEpisodeClickedCallback;
            _openedEpisodesListView.OnEpisodeSelectedEvent += OnSelectOpenedEpisodeClickedCallback;
            _levelsListView.OnLevelChangedEvent += OnLevelChangedCallback;
        }

        /// <summary>
        /// Removes exactly what OnEnable added, so toggling the window never stacks handlers.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            
            _availableEpisodesListView.OnOpenEpisodeClickedEvent -= OnOpenAvailableEpisodeClickedCallback;
            _openedEpisodesListView.OnEpisodeSelectedEvent -= OnSelectOpenedEpisodeClickedCallback;
            _levelsListView.OnLevelChangedEvent -= OnLevelChangedCallback;
        }

        public void SetModel(List<MapEpisodeMeta> episodesMeta, List<MapEpisodeProgress> episodesProgress, List<string> nextEpisodesIds)
        {
            // Only metas whose id is in nextEpisodesIds are offered for opening.
            _availableEpisodesListView.SetModel(episodesMeta.Where(e => nextEpisodesIds.Contains(e.Id)).ToList());
            _openedEpisodesListView.SetModel(episodesProgress);

            // The selection is looked up again by id in the new progress list so the level list
            // shows the current point objects. If the episode is no longer there, Find gives null
            // and the levels list becomes empty.
            if (_selectedEpisode != null)
            {
                _selectedEpisode = episodesProgress.Find(e => e.Id == _selectedEpisode.Id);
            }
            
            _levelsListView.SetModel(_selectedEpisode != null ? _selectedEpisode.Points : new List<MapPointProgress>());
            
            UpdateView();
        }

        private void UpdateView()
        {
            _availableEpisodesListView.UpdateView();
            _openedEpisodesListView.UpdateView();
            _levelsListView.UpdateView();
        }

        private void OnOpenAvailableEpisodeClickedCallback(MapEpisodeMeta model)
        {
            OnAddAvailableEpisodeClickedEvent.Invoke(model);
        }

        /// <summary>
        /// Remembers the choice so later SetModel calls keep showing this episode's levels.
        /// </summary>
        private void OnSelectOpenedEpisodeClickedCallback(MapEpisodeProgress model)
        {
            _selectedEpisode = model;
            _levelsListView.SetModel(model.Points);
        }

        private void OnLevelChangedCallback(MapPointProgress progress)
        {
            OnLevelChangedEvent.Invoke(progress);
        }
    }
}
