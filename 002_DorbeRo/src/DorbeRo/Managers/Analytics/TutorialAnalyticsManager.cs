/*
 * Turns tutorial progress into one-time analytics reports. Callers pass a tutorial state, or the
 * manager derives one from the current level or popup type through fixed lookup tables. Each
 * distinct state's integer value is sent to the analytic manager at most once. The sent values
 * live in _reportedEvents, which GetSaveDTO writes out and ApplySaveDTO restores, so states are
 * not re-sent after a reload.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace;
using Injection;
using DorbeRo.Managers.Analytics.TutorialAnalytics;

namespace DorbeRo.Managers.Analytics
{
    public sealed class TutorialAnalyticsManager : ISavableManager
    {
        /// <summary>
        /// Keyed by _lastLevelResultManager.Level; levels missing from the table, such as 2 or 4,
        /// report nothing on map load.
        /// </summary>
        private static readonly Dictionary<int, AnalyticsTutorialState.MapLoaded> MapLoadedStateIndexes =
            new Dictionary<int, AnalyticsTutorialState.MapLoaded>
        {
            {0, AnalyticsTutorialState.MapLoaded.MapFirstLoaded},
            {1, AnalyticsTutorialState.MapLoaded.MapSecondLoaded},
            {3, AnalyticsTutorialState.MapLoaded.MapThirdLoaded},
        };

        /// <summary>
        /// Keyed by Match2SelectedIndex, with each state naming a level one higher than its key;
        /// index 0 has no entry, so its start click goes unreported.
        /// </summary>
        private static readonly Dictionary<int, AnalyticsTutorialState.PopUpTutorial> LevelStartTutorialIndexes =
            new Dictionary<int, AnalyticsTutorialState.PopUpTutorial>
        {
            {1, AnalyticsTutorialState.PopUpTutorial.Level_2_LevelStartPlayClicked},
            {2, AnalyticsTutorialState.PopUpTutorial.Level_3_LevelStartPlayClicked},
            {3, AnalyticsTutorialState.PopUpTutorial.Level_4_LevelStartPlayClicked},
            {4, AnalyticsTutorialState.PopUpTutorial.Level_5_LevelStartPlayClicked},
            {5, AnalyticsTutorialState.PopUpTutorial.Level_6_LevelStartPlayClicked},
            {6, AnalyticsTutorialState.PopUpTutorial.Level_7_LevelStartPlayClicked},
        };

        /// <summary>
        /// Same keying as the start table but covering indexes 0 to 6, so index 0 maps to the level
        /// 1 completion click.
        /// </summary>
        private static readonly Dictionary<int, AnalyticsTutorialState.PopUpTutorial> LevelCompleteTutorialIndexes =
           new Dictionary<int, AnalyticsTutorialState.PopUpTutorial>()
       {
            {0, AnalyticsTutorialState.PopUpTutorial.Level_1_LevelCompleteNextClicked},
            {1, AnalyticsTutorialState.PopUpTutorial.Level_2_LevelCompleteNextClicked},
            {2, AnalyticsTutorialState.PopUpTutorial.Level_3_LevelCompleteNextClicked},
            {3, AnalyticsTutorialState.PopUpTutorial.Level_4_LevelCompleteNextClicked},
            {4, AnalyticsTutorialState.PopUpTutorial.Level_5_LevelCompleteNextClicked},
            {5, AnalyticsTutorialState.PopUpTutorial.Level_6_LevelCompleteNextClicked},
            {6, AnalyticsTutorialState.PopUpTutorial.Level_7_LevelCompleteNextClicked},
       };
        
        
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        
        /// <summary>
        /// Holds the integer value of every state already sent. All tutorial enums share this list,
        /// so a state whose number equals one already sent from another enum is skipped.
        /// </summary>
        private List<int> _reportedEvents = new List<int>();
        
        public event Action OnChange = () => { };

        public void TryReportFirstLoading()
        {
            SendTutorialToAnalytics(AnalyticsTutorialState.Loading.FirstLoadingScreen);
        }

        public void TryReportMapLoadedState()
        {
            var level = _lastLevelResultManager.Level;
            
            if (!MapLoadedStateIndexes.ContainsKey(level))
                return;
            
            SendTutorialToAnalytics(MapLoadedStateIndexes[level]);
        }

        public void TryReportMapTutorialState(AnalyticsTutorialState.MapTutorial state)
        {
            SendTutorialToAnalytics(state);
        }
        public void TryReportLevelTutorialState(AnalyticsTutorialState.LevelTutorial state)
        {
            SendTutorialToAnalytics(state);
        }

        public void TryReportPopUpTutorialState(AnalyticsTutorialState.PopUpTypeTutorial popUpType)
        {
            // The index is read up front, but only the level start and completion cases use it; a
            // popup type matching no case sends nothing.
            var level = _match2Bridge.Match2SelectedIndex;
            
            switch (popUpType)
            {
                    case AnalyticsTutorialState.PopUpTypeTutorial.WelcomeMessage:
                        SendTutorialToAnalytics(AnalyticsTutorialState.PopUpTutorial.MapWelcomeMessagePlayClicked);
                        break;
                    case AnalyticsTutorialState.PopUpTypeTutorial.LevelStart:
                        if (!LevelStartTutorialIndexes.ContainsKey(level))
                            return;
						
                        SendTutorialToAnalytics(LevelStartTutorialIndexes[level]);
                        break;
                    case AnalyticsTutorialState.PopUpTypeTutorial.LevelComplete:
                        if (!LevelCompleteTutorialIndexes.ContainsKey(level))
                            return;
						
                        SendTutorialToAnalytics(LevelCompleteTutorialIndexes[level]);
                        break;
            }
        }

        private void SendTutorialToAnalytics<T> (T value)
        {
            // An enum converts to its underlying integer, e.g. a state with value 5 becomes 5, and
            // that number is the de-duplication key.
            var stateToReport = Convert.ToInt32(value);
            if(_reportedEvents.Contains(stateToReport))
                return;

            // The value is recorded only after the send call returns, so a send that throws leaves
            // the state reportable again.
            _analyticManager.TutorialStarted(stateToReport);
            _reportedEvents.Add(stateToReport);
        }

        public void Reset()
        {
            // Replaces the list instead of clearing it, so a DTO already returned by GetSaveDTO
            // keeps its contents.
            _reportedEvents = new List<int>();
        }

        public object GetSaveDTO()
        {
            // The DTO holds the live list, so states reported after this call also appear in it
            // until Reset or ApplySaveDTO swaps the list.
            return new TutorialAnalyticsSaveDTO
            {
                ReportedEvents = _reportedEvents
            };
        }

        public void ApplySaveDTO(object save)
        {
            var saveData = save as TutorialAnalyticsSaveDTO;

            if (saveData != null)
            {
                _reportedEvents = saveData.ReportedEvents;
            }
            else
            {
                // A missing or differently typed save starts from an empty list, making every
                // state reportable again.
                Reset();
            }
        }

        [Serializable]
        private class TutorialAnalyticsSaveDTO
        {
            public List<int> ReportedEvents { get; set; }
        }
    }
}
