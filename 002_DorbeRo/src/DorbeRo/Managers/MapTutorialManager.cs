/*
 * Picks which map tutorial is due, if any, and runs it as an action on the shared ActionManager.
 * GetCurrentTutorial checks a fixed priority list against the completed list, the player level,
 * the star-chest state and config thresholds. StartTutorial turns the chosen ID into an action,
 * turns on the tutorial camera and disables back navigation while it runs. OnComplete undoes both
 * settings, records the ID and notifies OnChange and then tutorialComplete. CompletedTutorials is
 * the only saved state and stays null until Reset or ApplySaveDTO assigns it, so one of them must
 * run first.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Traveling.Managers.Tutorials.Steps;
using Base.Managers;
using Injection;
using MVC.Managers;
using Traveling.Managers.Tutorials;
using Traveling.UI.Components;
using DorbeRo.VO;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.Configs;

namespace DorbeRo.Managers
{
    public class MapTutorialManager : ISavableManager, IMapTutorialManager
    {
        [Inject]
        private TutorialCameraComponent _tutorialCameraComponent;

        [Inject]
        private IPlayerManager _playerManager;
        
        [Inject]
        private ILocalDataManager _localDataManager;
        
        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private ActionManager _actionManager;
        
        [Inject]
        private IStarChestManager _starChestManager;
        
        [Inject]
        private IAnalyticManager _analyticManager;
        
        [Inject]
        private TutorialAnalyticsManager _tutorialAnalyticsManager;
        
        /// <summary>
        /// StartTutorial sets this and OnComplete reads it to know which ID to record, so it must
        /// stay unchanged while a tutorial runs.
        /// </summary>
        private TutorialIDS _currentTutorialId;
        
        // Listeners
        private readonly OneListener _tutorialComplete = new OneListener();
        private readonly OneListener _changeListener = new OneListener();

        public event Action tutorialComplete
        {
            add => _tutorialComplete.Add(value);
            remove => _tutorialComplete.Remove(value);
        }
        
        public event Action OnChange
        {
            add => _changeListener.Add(value);
            remove => _changeListener.Remove(value);
        }

        /// <summary>
        /// Only Reset and ApplySaveDTO assign this; after a load it is the save DTO's own list
        /// object.
        /// </summary>
        public List<TutorialIDS> CompletedTutorials { get; private set; }

        /// <summary>
        /// Adds the ID at most once and does not raise OnChange.
        /// </summary>
        public void CompleteTutorial(TutorialIDS tutorialID)
        {
            if (!CompletedTutorials.Contains(tutorialID))
            {
                CompletedTutorials.Add(tutorialID);
            }
        }
        
        /// <summary>
        /// Neither list is read here or stored in the save DTO; Reset replaces both with empty
        /// lists.
        /// </summary>
        public List<MetaTutorialProgressItem> MetaTutorial { get; set; }
        public List<TutorialVO> Tutorial { get; set; }

        /// <summary>
        /// The first unfinished tutorial whose condition holds wins, even if later ones are also
        /// due. Example: at level 5, with StarChest done, no chest ready and a config
        /// powerUpTutorial of 4, the first two checks fail and Powerups is returned. Returns none
        /// when nothing matches.
        /// </summary>
        public TutorialIDS GetCurrentTutorial()
        {
            if (!CompletedTutorials.Contains(TutorialIDS.StarChest) && _playerManager.Level >= 2)
            {
                return TutorialIDS.StarChest;
            }
            
            // Requires both a chest ready to open and a StarChestsOpen count of zero.
            if (!CompletedTutorials.Contains(TutorialIDS.StarChestOpen) && _starChestManager.ReadyToOpen && _starChestManager.StarChestsOpen == 0)
            {
                return TutorialIDS.StarChestOpen;
            }
            
            if (!CompletedTutorials.Contains(TutorialIDS.Powerups) && _playerManager.Level >= _localDataManager.Config.powerUpTutorial)
            {
                return TutorialIDS.Powerups;
            }
        
            if (!CompletedTutorials.Contains(TutorialIDS.Postcard) && _playerManager.Level >= _localDataManager.Config.postcardTutorial)
            {
                return TutorialIDS.Postcard;
            }
            
            if (!CompletedTutorials.Contains(TutorialIDS.Team) && _playerManager.Level >= _localDataManager.Config.teamTutorial)
            {
                return TutorialIDS.Team;
            }
            
            return TutorialIDS.none;
        }

        public void StartTutorial()
        {
            _currentTutorialId = GetCurrentTutorial();

            // With no tutorial due, listeners get tutorialComplete here, once, and nothing else
            // runs.
            if (_currentTutorialId == TutorialIDS.none)
            {
                _tutorialComplete.Invoke();
                return;
            }
            
            ActionBase action = null;
            // An ID without a case leaves action null and ends in the else branch with
            // tutorialComplete, the same as none.
            switch (_currentTutorialId)
            {
                case TutorialIDS.StarChest:
                    action = new StarChestTutorial();
                    break;
                
                case TutorialIDS.StarChestOpen:
                    action = new StarChestOpenTutorial();
                    break;
                
                case TutorialIDS.Powerups:
                    action = new PowerUpsLevelStartTutorial();
                    break;
                
                case TutorialIDS.Postcard:
                    action = new PostcardsTutorial();
                    break;
                
                case TutorialIDS.Team:
                    action = new TeamsTutorial();
                    break;
            }
            
            if (action != null)
            {
                // Both settings stay on until OnComplete resets them when the action raises
                // COMPLETE.
                _tutorialCameraComponent.IsActive = true;
                _windowsManager.BackDisabled = true;
                action.COMPLETE += OnComplete;
                _actionManager.AddAction(action);
            }
            else
            {
                _tutorialComplete.Invoke();
            }
        }

        /// <summary>
        /// Fires OnChange before tutorialComplete, so change listeners see the updated list first.
        /// The ID is appended for either value of success.
        /// </summary>
        private void OnComplete(bool success)
        {
            CompletedTutorials.Add(_currentTutorialId);
            _windowsManager.BackDisabled = false;
            _tutorialCameraComponent.IsActive = false;
            _changeListener.Invoke();
            _tutorialComplete.Invoke();
        }

        public object GetSaveDTO()
        {
            // The DTO holds the same list object, not a copy, so later changes to
            // CompletedTutorials show up in it.
            var dto = new TutorialSaveDTO();
            dto.CompletedTutorials = CompletedTutorials;

            return dto;
        }

        public void ApplySaveDTO(object save)
        {
            // Any other object, including null, falls back to Reset and gives an empty completed
            // list.
            if (save is TutorialSaveDTO dto)
            {
                CompletedTutorials = dto.CompletedTutorials;
            }
            else
            {
                Reset();
            }
        }

        public void Reset()
        {
            MetaTutorial = new List<MetaTutorialProgressItem>();
            Tutorial = new List<TutorialVO>();
            CompletedTutorials = new List<TutorialIDS>();
        }
    }
}
