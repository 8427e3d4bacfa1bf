/*
 * Keeps a level's move count, goal counters and star total, and announces each change through
 * listener-backed events. CreateConfig sets the moves and builds the goal rows from level data.
 * MinusMove and AddMove change the moves and lock or unlock board touch. The Match and Add goal
 * methods adjust counters until DecreaseGoal finds every goal at zero, fires OnCompleteGoal and
 * locks touch. FinishLevel marks the level done and advances the shared level number, and a static
 * Instance property lazily creates one shared object.
 */
using System.Collections.Generic;
using Match2.Data;
using UnityEngine;
using System;
using System.Linq;
using Match2.System;
using Match2;

namespace Match2.Services
{
    public class LevelControllerService : BaseService
    {          
        /// <summary>
        /// Backing field for Instance; it stays null until the getter first runs.
        /// </summary>
        private static LevelControllerService _instance = null;
        
        /// <summary>
        /// Moves left; set by CreateConfig, lowered by MinusMove and raised by AddMove.
        /// </summary>
        private int _countMove = 0;

        private int _maxCountMove = 0;

        /// <summary>
        /// Each public event below forwards add and remove to one of these listener objects, and
        /// the service raises them through SafeInvoke.
        /// </summary>
        private OneListener _onFinishLevel = new OneListener();
        private OneListener _onEndedMoves = new OneListener();
        private OneListener<int> _onEditCountMoves = new OneListener<int>();
        private OneListener<List<LevelGoalInfo>> _onUpdateLevelGoal = new OneListener<List<LevelGoalInfo>>();
        private OneListener<int> _onUpdateCountStars = new OneListener<int>();
        private OneListener _onCompleteGoal = new OneListener();
        private OneListener _onRetryGame = new OneListener();         

        /// <summary>
        /// Running star total; CreateConfig resets it to zero and AddCountStars raises it.
        /// </summary>
        private int countStars = 0;
        private bool _finishLevel = false;

        /// <summary>
        /// Goal rows for the current level; CreateConfig clears and rebuilds them, and the whole
        /// list is passed to OnUpdateLevelGoal listeners.
        /// </summary>
        public List<LevelGoalInfo> _levelGoal = new List<LevelGoalInfo>();

        /// <summary>
        /// Static, so every instance reads and writes the same level number.
        /// </summary>
        private static int _countLevel;
                        
        #region Event
        
        /// <summary>
        /// Creates the shared object on first read and returns that same object on every later
        /// read.
        /// </summary>
        public static LevelControllerService Instance 
        {
            get
            {
                if(_instance == null )
                {
                    _instance = new LevelControllerService();
                }
                return _instance;
            }
        }
        
        public event Action OnFinishLevel
        {
            add
            {
                _onFinishLevel.Add(value);
            }
            remove
            {
                _onFinishLevel.Remove(value);
            }
        }
        
        public event Action OnEndedMoves
        {
            add
            {
                _onEndedMoves.Add(value);
            }
            remove
            {
                _onEndedMoves.Remove(value);
            }
        }
        
        public event Action<int> OnEditCountMoves
        {
            add
            {
                _onEditCountMoves.Add(value);
            }
            remove
            {
                _onEditCountMoves.Remove(value);
            }
        }
        
        public event Action<List<LevelGoalInfo>> OnUpdateLevelGoal
        {
            add
            {
                _onUpdateLevelGoal.Add(value);
            }
            remove
            {
                _onUpdateLevelGoal.Remove(value);
            }
        }
        
        public event Action<int> OnUpdateCountStars
        {
            add
            {
                _onUpdateCountStars.Add(value);
            }
            remove
            {
                _onUpdateCountStars.Remove(value);
            }
        }
        
        public event Action OnCompleteGoal
        {
            add
            {
                _onCompleteGoal.Add(value);
            }
            remove
            {
                _onCompleteGoal.Remove(value);
            }
        }
        
        public event Action OnRetryGame
        {
            add
            {
                _onRetryGame.Add(value);
            }
            remove
            {
                _onRetryGame.Remove(value);
            }
        }
        
        /// <summary>
        /// Lets callers raise OnRetryGame; no other code in this service fires it.
        /// </summary>
        public void RetryGameEvent()
        {
            _onRetryGame.SafeInvoke();
        }

        #endregion
        
        #region Property

        public bool IsFinishLevel
        {
            get { return _finishLevel; }
        }

        public int CountLevel { get { return _countLevel; } set { _countLevel = value; } }
        public int MaxCountMove { get { return _maxCountMove; }}
        public int CountMove { get { return _countMove; } }
        public List<LevelGoalInfo> LevelGoal { get { return _levelGoal; } }

        public int CountStars => countStars;

        #endregion
        //getter&setter

        protected override void Initialize()
        {
            base.Initialize();
        }

        #region Dispose
        
        /// <summary>
        /// Drops every subscriber of the finish, ended-moves, move-count, goal-update and star
        /// listeners.
        /// </summary>
        public override void Dispose()
        {
            _onFinishLevel.RemoveAll();
            _onEndedMoves.RemoveAll();
            _onEditCountMoves.RemoveAll();
            _onUpdateLevelGoal.RemoveAll();
            _onUpdateCountStars.RemoveAll();    
        }
        
        #endregion  
        
        /// <summary>
        /// Resets state for a new level; the countLevel argument becomes both the move budget and
        /// the current moves. Each goal becomes a LevelGoalInfo row with CountGoal,
        /// CountGoalInstant and TargetGoal all starting at the goal count. The move-count event
        /// fires before the rows are built, and the goal event fires only after the merge below.
        /// </summary>
        public void CreateConfig(int countLevel, List<Data.LevelGoal> levelGoal)
        {
            _finishLevel = false;
            _levelGoal.Clear();
            _maxCountMove = countLevel;
            _countMove = countLevel;
            
            _onEditCountMoves.SafeInvoke(countLevel);
            
            foreach (var goal in levelGoal)
            {
                LevelGoalInfo levelGoalInfo = new LevelGoalInfo();
                levelGoalInfo.SpriteGoal = GetGoalSprite(goal);
                levelGoalInfo.CountGoal = goal.Count;
                levelGoalInfo.CountGoalInstant = goal.Count;
                levelGoalInfo.TargetGoal = goal.Count;
                levelGoalInfo.Color = goal.Element.Color;
                levelGoalInfo.Type = goal.Element.Type;

                _levelGoal.Add(levelGoalInfo);
            }
            
            // A BigDrop goal is folded into the Drop goal. With a Drop row at 3 and any BigDrop
            // row, the result is a single Drop row at 4 and the BigDrop row is removed. With no
            // Drop row, the BigDrop row is relabelled as Drop and keeps its own count.
            LevelGoalInfo bigDrop = _levelGoal.FirstOrDefault(x => x.Type == ElementTypes.BigDropElement);

            if (bigDrop != null)
            {
                LevelGoalInfo drop = _levelGoal.FirstOrDefault(x => x.Type == ElementTypes.DropElement);

                if (drop != null)
                {
                    drop.CountGoal++;
                    drop.CountGoalInstant++;
                    drop.TargetGoal++;
                    _levelGoal.Remove(bigDrop);
                }
                else
                {
                    bigDrop.Type = ElementTypes.DropElement;
                }
            }
            _onUpdateLevelGoal.SafeInvoke(_levelGoal);
            // Stars restart at zero without raising OnUpdateCountStars.
            countStars = 0;
            
        }
        
        /// <summary>
        /// Builds the sprite key from the goal. Cells use "cell" plus the lowercase color, super
        /// cells use their lowercase type plus "goal", generators use the lowercase GeneratorAim
        /// prefab name, and any other type uses its lowercase type name.
        /// </summary>
        private Sprite GetGoalSprite(Data.LevelGoal goal)
        {
            if (goal.Element.Type == ElementTypes.Cell)
                return SpriteServices.Instance.GetSprite("cell" + goal.Element.Color.ToString().ToLower());

            if (goal.Element.Type == ElementTypes.SuperCell)
                return SpriteServices.Instance.GetSprite(ElementTypes.SuperCell.ToString().ToLower() + "goal");

            if (goal.Element.Type == ElementTypes.Generator)
                return SpriteServices.Instance.GetSprite(PrefabType.GeneratorAim.ToString().ToLower());

            return SpriteServices.Instance.GetSprite(goal.Element.Type.ToString().ToLower());
        }
                        
        /// <summary>
        /// Does nothing at zero, so the count never drops below zero here. Each spent move fires
        /// the count event and the analytics call, and the step that reaches zero locks board
        /// touch.
        /// </summary>
        public void MinusMove()
        {
            if (_countMove > 0)
            {
                _countMove--;
                _onEditCountMoves.SafeInvoke(_countMove);
                Match2AnalyticsEvents.OnMoveUse();
                
                if (_countMove <= 0)
                {
                    _services.GameBoard.LockTouch = true;
                }
            }
        }

        public void EndedMoves()
        {
            _onEndedMoves.SafeInvoke();
        }
                
        /// <summary>
        /// Adds count as given and always unlocks board touch. Unlike MinusMove it raises no count
        /// event, so listeners see the new total only on a later change.
        /// </summary>
        public void AddMove(int count)
        {
            _countMove += count;
            _services.GameBoard.LockTouch = false;
            Match2AnalyticsEvents.OnMoveUse();
        }
        
        /// <summary>
        /// The star value added is the numeric value of typeStar; listeners receive the new total.
        /// </summary>
        public void AddCountStars(TypeStar typeStar, ElementTypes elementTypes)
        {   
            countStars += (int) typeStar;           
            _onUpdateCountStars.SafeInvoke(countStars);
        }
        
        /// <summary>
        /// Raises a goal counter by one only while it is still above zero, so a finished goal is
        /// never reopened; types without a goal row are ignored.
        /// </summary>
        public void AddGoal(ElementTypes type)
        {
            LevelGoalInfo goal = _levelGoal.FirstOrDefault(x => x.Type == type);

            if (goal != null && goal.CountGoal > 0)
            {
                goal.CountGoal++;

                _onUpdateLevelGoal.SafeInvoke(_levelGoal);
            }            
        }

        /// <summary>
        /// Lowers only CountGoalInstant, with no lower limit and no event; IsGoalComplete reads
        /// this counter when asked for the instant value.
        /// </summary>
        public void MatchInstantGoal(ElementTypes type)
        {
            LevelGoalInfo goal = _levelGoal.FirstOrDefault(x => x.Type == type);

            if (goal != null)
            {
                goal.CountGoalInstant--;
            }
        }

        public void MatchGoal(ElementTypes type)
        {
            LevelGoalInfo goal = _levelGoal.FirstOrDefault(x => x.Type == type);

            if (goal != null)
            {
                DecreaseGoal(goal);
            }
        }

        /// <summary>
        /// Matches by color. When no row has that color, the null goal still reaches DecreaseGoal,
        /// where it changes nothing.
        /// </summary>
        public void MatchGoal(ElementColors type)
        {
            LevelGoalInfo goal = _levelGoal.FirstOrDefault(x => x.Color == type);

            DecreaseGoal(goal);
        }

        /// <summary>
        /// Returns early once no goal is above zero, so OnCompleteGoal fires only on the call that
        /// clears the last one. For example, with rows at 1 and 0, lowering the first row to 0
        /// refreshes listeners and plays the goal sound. It then finds nothing left, fires
        /// OnCompleteGoal and locks touch.
        /// </summary>
        private void DecreaseGoal(LevelGoalInfo goal)
        {
            if (_levelGoal.Find(x => x.CountGoal > 0) == null)
            {
                return;
            }

            if (goal != null && goal.CountGoal > 0)
            {
                goal.CountGoal--;

                _onUpdateLevelGoal.SafeInvoke(_levelGoal);

                if (goal.CountGoal <= 0)
                {
                    _services.SoundService.Play(SoundName.GoalComplete);
                }
            }

            if (_levelGoal.Find(x => x.CountGoal > 0) == null)
            {
                _onCompleteGoal.SafeInvoke();
                IsActiveMatch2(false);
            }
        }

        /// <summary>
        /// With Match2Events.AutoIncrement set, the static level number steps up and wraps after
        /// 500: 499 becomes 500, and 500 becomes 1. Daily task progress is reported in either case.
        /// </summary>
        public void FinishLevel()
        {
            _finishLevel = true;
            _onFinishLevel.SafeInvoke();

            if (Match2Events.AutoIncrement)
            {
                if (_countLevel < 500)
                {
                    _countLevel++;
                  
                }
                else
                {
                    _countLevel = 1;
                }
            }                     
            
            Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.BeatLevels);
        }

        /// <summary>
        /// True allows touch on the board and false blocks it.
        /// </summary>
        public void IsActiveMatch2(bool value)
        {
            _services.GameBoard.LockTouch = !value;            
        }

        /// <summary>
        /// Expects the entity to have an elementType component. A row matches on type, and any
        /// color the entity carries, as color or elementColor, must equal the row's color. An
        /// entity with neither color component matches any row of its type.
        /// </summary>
        public bool IsGoal(GameEntity entity)
        {                        
            foreach (var e in _levelGoal)
            {
                if (e.Type == entity.elementType.Value)
                {
                    if (entity.hasColor && entity.color.Value != e.Color)
                    {
                        continue;
                    }

                    if (entity.hasElementColor && entity.elementColor.Value != e.Color)
                    {
                        continue;
                    }

                    return true;
                }
            }

            return false;
        }

        public bool IsGoal(ElementTypes type)
        {
            foreach (var e in _levelGoal)
            {
                if (e.Type == type)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any row of this type is at or below zero. checkInstantValue switches the check
        /// from CountGoal to CountGoalInstant, which only MatchInstantGoal lowers.
        /// </summary>
        public bool IsGoalComplete(ElementTypes goalType, bool checkInstantValue = false)
        {
            for (int i = 0; i < _levelGoal.Count; i++)
            {
                var goal = _levelGoal[i];
                int targetCount = checkInstantValue ? goal.CountGoalInstant : goal.CountGoal;

                if (goal.Type == goalType && targetCount <= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }    
}
