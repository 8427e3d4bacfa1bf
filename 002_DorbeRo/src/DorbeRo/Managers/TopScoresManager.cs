/*
 * Implements the top-scores event, HUD icon and lose-warning interfaces with fixed values.
 * Availability and activity are constantly false, and the icon and lose-warning flags derive from
 * IsActive, so both stay off. The expiry stamp is converted from a fixed calendar date through
 * DateOptions. Cup ticket counts come from a literal table.
 */
using System;
using System.Collections.Generic;
using Injection;
using Traveling.HillClimb;
using DorbeRo.FlowChart;
using DorbeRo.Utils.Time;

namespace DorbeRo.Managers
{
    public sealed class TopScoresManager : IEventManager, IHUDIconPresentedManager, ILoseWarningManager, ISavableManager,
        ITopScoresManager
    {
        #region IChangeListenerObserver implementation
        /// <summary>
        /// Events start with empty handlers, so raising them without subscribers does not throw.
        /// </summary>
        public event Action OnChange = () => { };
        #endregion
        
        #region IEventManager implementation
        public event Action OnAvailabilityChanged = () => { };
        public event Action OnActivityChanged = () => { };
        #endregion
        
        #region IHudIconManager implementation
        /// <summary>
        /// Listeners receive the interface type that changed, as RaiseOnChange shows.
        /// </summary>
        public event Action<Type> OnIconAvailabilityChangedEvent = (a) => { };
        #endregion
        
        [Inject] private global::Traveling.HillClimb.IHillClimbManager _hillClimbManager;
        
        #region ITopScoresManager implementation
        /// <summary>
        /// The stamp is recomputed on every read through DateOptions.ConvertToTimestamp.
        /// </summary>
        public long ExpireTimeStamp
        {
            get { return DateOptions.ConvertToTimestamp(new DateTime(2019,5,2)); }
        }
        
        public bool IsPendingReward { get { return false; }}

        /// <summary>
        /// A new list is built on every read, in order Crystal 1, Bronze 2, Silver 3, Gold 5
        /// tickets, so callers may change it without affecting others.
        /// </summary>
        public List<KeyValuePair<TopScoresCup, int>> TicketsForCups
        {
            get
            {
                return new List<KeyValuePair<TopScoresCup, int>>
                {
                    new KeyValuePair<TopScoresCup, int>(TopScoresCup.Crystal,1),
                    new KeyValuePair<TopScoresCup, int>(TopScoresCup.Bronze,2),
                    new KeyValuePair<TopScoresCup, int>(TopScoresCup.Silver,3),
                    new KeyValuePair<TopScoresCup, int>(TopScoresCup.Gold,5),
                };
            }
        }

        public void ReportIntroduced(bool value)
        {
            // IsIntroduced is set only here, and TopScoresSaveDTO has no fields, so the flag lasts
            // only for the current session.
            IsIntroduced = true;
        }
        #endregion
        
        #region ISavableManager implementation
        public object GetSaveDTO()
        {
            return new TopScoresSaveDTO();
        }

        public void ApplySaveDTO(object save)
        {
            // Any object that is not a TopScoresSaveDTO, null included, leads to Reset.
            var dto = save as TopScoresSaveDTO;

            if (dto != null)
            {
               
            }
            else Reset();
        }
        #endregion
        
        #region IResetManager implementation
        public void Reset()
        {
            
        }
        #endregion

        #region IEventManager implementation
        public bool IsIntroduced { get; private set; }
        
        public bool IsAvailable { get { return false; } }
        
        public bool IsActive { get { return false; } }
        
        public void RequestActivity()
        {

        }
        #endregion
        
        #region ITopScoresManager implementation
        public void ReportWin()
        {
            
        }

        public void ReportLose()
        {
           
        }

        public void ReportIntroduce()
        {
            
        }
        #endregion
        
        #region IHudIconManager implementation
        /// <summary>
        /// The icon follows IsActive directly.
        /// </summary>
        public bool IsIconAvailable { get { return IsActive; } }
        #endregion
        
        #region ILoseWarningManager implementation
        /// <summary>
        /// Hill-climb games suppress the warning even while the event is active.
        /// </summary>
        public bool IsLoseWarningAvailable { get { return IsActive && !_hillClimbManager.IsHillClimbGame; } }
        public string LoseWarningResourceId { get { return string.Empty; } }

        /// <summary>
        /// The warning payload is a plain string, returned as object.
        /// </summary>
        public object LoseWarningData
        {
            get { return "If you lose, you break cup"; }
        }

        public LocalesCategory LocalesCategory { get { return LocalesCategory.Default; } }
        
        public bool IsPreventProgressLose { get { return true; } }
        #endregion
        
        #region Implementation
        
        private void RaiseOnChange()
        {
            OnChange();
            OnIconAvailabilityChangedEvent(typeof(ITopScoresManager));
        }
        #endregion

    }
    
    [Serializable]
    public class TopScoresSaveDTO : ManagerSaveDTOBase
    {
    }
}
