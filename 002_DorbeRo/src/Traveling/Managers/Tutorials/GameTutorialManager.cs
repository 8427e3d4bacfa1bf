/*
 * Chooses and runs the per-level match-2 tutorial and keeps the list of completed tutorial IDs for
 * saving. CurrentTutorialID is the player's level only when the selected match-2 index equals it.
 * StartTutorial maps that zero-based ID to a Level_N_Tutorial action, where ID n gives level n+1,
 * and IDs without an entry finish at once. OnComplete records the ID and fires TutorialCompleted.
 * DisableCell and DisableAllCells gray out board cells through the cleanup manager.
 * _completedTutorials stays null until Reset or ApplySaveDTO runs, so one of them must come first.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using DefaultNamespace;
using Injection;
using Match2;
using MVC.Managers;
using Traveling.Managers.Tutorials;
using Traveling.Managers.Tutorials.Steps.Game;
using Traveling.UI.Components;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using TutorialAnalyticsManager = DorbeRo.Managers.Analytics.TutorialAnalyticsManager;

namespace Traveling.Managers.Tutorials
{
    public class GameTutorialManager : ISavableManager, IGameTutorialManager
    {
        [Inject]
        private TutorialCameraComponent _tutorialCameraComponent;

        [Inject]
        private ITutorialCleanupManager _tutorialCleanupManager;

        [Inject]
        private IMatch2AnalyticsManager _match2AnalyticsManager;
        
        [Inject]
        private IAnalyticManager _analyticManager;
        
        [Inject]
        private IWindowsManager _windowsManager;
        
        [Inject]
        private IPlayerManager _playerManager;
        
        [Inject]
        private ActionManager _actionManager;
        
        [Inject]
        private IMatch2Bridge _match2Bridge;
        
        [Inject]
        private TutorialAnalyticsManager _tutorialAnalyticsManager;
        
        /// <summary>
        /// Zero-based tutorial IDs recorded as done. The list is shared by reference with the save
        /// DTO in both directions.
        /// </summary>
        private List<int> _completedTutorials;
        /// <summary>
        /// Set by StartTutorial and Reset. OnComplete does not read it and recomputes
        /// CurrentTutorialID instead.
        /// </summary>
        private int _tutorialID; 
        
        private readonly OneListener _changeListener = new OneListener();
        private readonly OneListener _tutorialCompleted = new OneListener();

        /// <summary>
        /// Returns -1 whenever the selected index differs from the player's level. Example: at
        /// level 3, selecting index 3 gives 3, while selecting index 2 gives -1.
        /// </summary>
        public int CurrentTutorialID
        {
            get { return _playerManager.Level == _match2Bridge.Match2SelectedIndex ? _playerManager.Level : -1; }
        }
        
        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }
        
        public event Action TutorialCompleted
        {
            add => _tutorialCompleted.Add(value);
            remove => _tutorialCompleted.Remove(value);
        }

        public void StartTutorial()
        {
            _tutorialID = CurrentTutorialID;
            
            MVC.Managers.ActionBase action = null;
            // Only the listed IDs have tutorials; ID 7 or 9, for example, falls to default.
            switch (_tutorialID)
            {
                case 0:
                    action = new Level_1_Tutorial();
                    break;
                
                case 1:
                    action = new Level_2_Tutorial();
                    break;
                
                case 2:
                    action = new Level_3_Tutorial();
                    break;
                
                case 3:
                    action = new Level_4_Tutorial();
                    break;
                
                case 4:
                    action = new Level_5_Tutorial();
                    break;
                
                case 5:
                    action = new Level_6_Tutorial();
                    break;
                
                case 6:
                    action = new Level_7_Tutorial();
                    break;
                
                case 8:
                    action = new Level_9_Tutorial();
                    break;
                
                case 10:
                    action = new Level_11_Tutorial();
                    break;
                
                case 12:
                    action = new Level_13_Tutorial();
                    break;
                
                case 13:
                    action = new Level_14_Tutorial();
                    break;
                
                case 17:
                    action = new Level_18_Tutorial();
                    break;
                
                case 22:
                    action = new Level_23_Tutorial();
                    break;
                
                case 30:
                    action = new Level_31_Tutorial();
                    break;
                
                case 32:
                    action = new Level_33_Tutorial();
                    break;
                
                case 45:
                    action = new Level_46_Tutorial();
                    break;
                
                case 60:
                    action = new Level_61_Tutorial();
                    break;
                
                case 80:
                    action = new Level_81_Tutorial();
                    break;
                
                case 100:
                    action = new Level_101_Tutorial();
                    break;
                
                case 120:
                    action = new Level_121_Tutorial();
                    break;
                
                case 140:
                    action = new Level_141_Tutorial();
                    break;
                
                case 180:
                    action = new Level_181_Tutorial();
                    break;
                
                case 220:
                    action = new Level_221_Tutorial();
                    break;
                
                case 260:
                    action = new Level_261_Tutorial();
                    break;
                
                case 300:
                    action = new Level_301_Tutorial();
                    break;
                
                case 340:
                    action = new Level_341_Tutorial();
                    break;
                
                case 380:
                    action = new Level_381_Tutorial();
                    break;
                
                case 420:
                    action = new Level_421_Tutorial();
                    break;
                
                case 460:
                    action = new Level_461_Tutorial();
                    break;

                default:
                    // _tutorialID becomes -1, and because action is still null, the else branch
                    // below runs.
                    _tutorialID = -1;
                    break;
            }
            
            if (action != null)
            {
                _tutorialCameraComponent.IsActive = true;
                _windowsManager.BackDisabled = true;
                action.COMPLETE += OnComplete;
                _actionManager.AddAction(action);
                // This analytics flag is set only when a tutorial action was actually queued.
                _match2AnalyticsManager.WasTutorialOnLevel = true;
            }
            else
            {
                // With no tutorial, OnComplete(true) still runs. TutorialCompleted fires, and
                // CurrentTutorialID, which may be -1 or an ID without a tutorial, is added to the
                // completed list.
                OnComplete(true); 
            }
        }

        /// <summary>
        /// Returns false only when CurrentTutorialID is above 0 and levelIndex is not recorded; the
        /// check uses the current ID, not levelIndex. Example: with CurrentTutorialID 4 and the
        /// list {0, 1}, levelIndex 4 gives false and levelIndex 1 gives true. With
        /// CurrentTutorialID 0 or -1, every levelIndex gives true.
        /// </summary>
        public bool IsTutorialComplete(int levelIndex)
        {
            if (CurrentTutorialID > 0 && !_completedTutorials.Contains(levelIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// OnComplete adds each ID at most once, so one Remove clears an ID it recorded.
        /// </summary>
        public void RemoveTutorialFromComplete(int levelIndex)
        {
            if(_completedTutorials.Contains(levelIndex))
            {
                _completedTutorials.Remove(levelIndex);
            }
        }

        private void OnComplete(bool isComplete)
        {
            // A false flag still re-enables back navigation and fires TutorialCompleted; it only
            // skips recording. CurrentTutorialID is read again here, so it reflects the level and
            // selection at completion time.
            if (isComplete)
            {
                if (!_completedTutorials.Contains(CurrentTutorialID))
                {
                    _completedTutorials.Add(CurrentTutorialID);
                }
            }
            
            _windowsManager.BackDisabled = false;
            _tutorialCompleted.Invoke();
        }

        public void DisableCell(int x, int y)
        {
            // Positions the lookup returns no cell for are skipped.
            var cell = Match2Events.GetGameObjectElementByMatrixPos(x, y);
            if (cell)
            {
                var renderers = cell.GetComponentsInChildren<SpriteRenderer>();

                for (int i = 0; i < renderers.Length; i++)
                {
                    // Each renderer's current material goes to the cleanup manager before it is
                    // replaced, so the material stored is the one from before graying.
                    _tutorialCleanupManager.AddForCleanup(renderers[i], renderers[i].material);
                    renderers[i].material = _tutorialCameraComponent.GrayMaterial;
                }
            }
        }

        public void DisableAllCells()
        {
            // Covers a fixed 9 by 9 board, with x and y from 0 to 8, giving 81 positions visited
            // row by row.
            List<Vector2> tiles = new List<Vector2>();

            for (int y = 0; y <= 8; y++)
            {
                for (int x = 0; x <= 8; x++)
                {
                    tiles.Add(new Vector2(x, y));
                }
            }

            for (int i = 0; i <  tiles.Count; i++)
            {
                DisableCell((int)tiles[i].x, (int)tiles[i].y);
            }
        }

        /// <summary>
        /// ApplySaveDTO also calls this when the save object is not a GameTutorialSaveDTO.
        /// </summary>
        public void Reset()
        {
            _completedTutorials = new List<int>();
            _tutorialID = 0;
        }

        public object GetSaveDTO()
        {
            // The DTO shares the same list object rather than a copy.
            return new GameTutorialSaveDTO()
            {
                CompletedTutorials = _completedTutorials
            };
        }

        public void ApplySaveDTO(object save)
        {
            if (save is GameTutorialSaveDTO saveDto)
            {
                _completedTutorials = saveDto.CompletedTutorials;
            }
            else
            {
                Reset();
            }
        }
    }
}
