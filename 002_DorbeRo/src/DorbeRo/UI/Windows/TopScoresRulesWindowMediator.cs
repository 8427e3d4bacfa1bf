/*
 * Shows the top-scores rules window with fixed rule texts and the ticket count for each cup, and
 * reports through the sequence data how the user left it. Continue completes the sequence; closing
 * by the icon aborts it.
 */
using System.Linq;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Managers;

namespace DorbeRo.UI.Windows
{
    public sealed class TopScoresRulesWindowMediator : BaseWindowMediator<TopScoresRulesWindowView, TopScoresRulesWindowData>
    {
        [Inject] private ITopScoresManager _topScoresManager;  
        
        public override void ShowStart()
        {
            base.ShowStart();
            
            if (Data != null)
            {
                // Tags the sequence data with this window's id each time it is shown.
                Data.SetWindow(Base.Managers.WindowId.TOPSCORES_RULES);
            }

            Target.MainRulesDescriptionText = "Collect tickets to win competition";
            Target.DetailRulesDescriptionText =  "Less tries to beat the level brings more tickets!";
            // One string per entry of TicketsForCups, in its enumeration order, using only each
            // entry's Value.
            Target.CupTicketsTexts = _topScoresManager.TicketsForCups.Select(vp => vp.Value.ToString()).ToArray();
            Target.OnContinueClickedEvent += OnContinueClickedCallback;
        }

        public override void HideEnd()
        {
            base.HideEnd();
            Target.OnContinueClickedEvent -= OnContinueClickedCallback;
        }

        private void OnContinueClickedCallback()
        {
            if (Data != null)
            {
                // Completion is raised first; this path calls Close, not CloseByIconClick, so the
                // abort is not raised as well.
                Data.RaiseOnSequenceCompleted();
            }
            
            Close();
        }

        public override void CloseByIconClick()
        {   
            if (Data != null)
            {
                Data.RaiseOnSequenceAborted();
            }
            
            base.CloseByIconClick();
        }

    }
}
