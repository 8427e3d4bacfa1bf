using System.Collections.Generic;
using UnityEngine;

namespace DorbeRo.Match2Editor.Common
{
    /// <summary>
    /// The editor's shared data: the episode list and the timed episodes, read from the editor's
    /// files the first time they are asked for after being cleared. Until the editor has saved its
    /// own episode list, the list shipped under Resources/Fallback is used.
    /// </summary>
    public class GameDataManager
    {
        public const string EPISODES_FILE = "Fallback/Episode";
        public const string LAST_EPISODE_FILE = "LastEpisode";

        private static GameDataManager _instance;

        private List<JsonEpisode> _episodesJson;
        private LastEpisodeJson _lastEpisode;

        public static GameDataManager Instance
        {
            get { return _instance ?? (_instance = new GameDataManager()); }
        }

        public List<JsonEpisode> episodesJson
        {
            get
            {
                if (_episodesJson == null)
                {
                    string data = EditorDataConvert.LoadData(EPISODES_FILE);
                    if (string.IsNullOrEmpty(data))
                    {
                        var fallback = Resources.Load<TextAsset>(EPISODES_FILE);
                        data = fallback != null ? fallback.text : null;
                    }
                    _episodesJson = string.IsNullOrEmpty(data) ? null : EditorDataConvert.Deserialize<List<JsonEpisode>>(data);
                }
                return _episodesJson;
            }
            set { _episodesJson = value; }
        }

        public LastEpisodeJson lastEpisode
        {
            get
            {
                if (_lastEpisode == null)
                {
                    string data = EditorDataConvert.LoadData(LAST_EPISODE_FILE);
                    _lastEpisode = string.IsNullOrEmpty(data) ? new LastEpisodeJson() : EditorDataConvert.Deserialize<LastEpisodeJson>(data);
                }
                return _lastEpisode;
            }
            set { _lastEpisode = value; }
        }
    }
}
