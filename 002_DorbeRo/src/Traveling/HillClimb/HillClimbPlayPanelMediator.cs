/*
 * Runs the hill-climb play button. It shows the current level plus the
 * CURRENT_LEVEL_TO_VISIBLE_LEVEL offset, refreshes that number whenever the hill-climb flow
 * returns to Idle, and opens the level-start window with a tap sound on click. The button's own
 * GameObject is deactivated during Mediate when a reward can be taken.
 */
using Base.Managers;
using Base.UI;
using Managers;
using DorbeRo.Managers;
using DorbeRo.Enums;
using Injection;
using DorbeRo.UI.HUD;

namespace Traveling.HillClimb
{
	public class HillClimbPlayPanelMediator : BaseHudMediator<PlayPanelView>
	{
		[Inject]
		private IHillClimbStateFlowManager _hillClimbStateFlowManager;
		[Inject]
		private IHillClimbManager _hillClimbManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private ISoundManager _soundManager;

        public override void Mediate(object value)
		{
			base.Mediate(value);
			Target.ClickedSignal += OnPlayPanelClick;
            _hillClimbStateFlowManager.OnStateChangedEvent += OnMainFlowStateChangedCallback;
			UpdateView();

			// While a reward is available the button is hidden, although it stays subscribed to
			// clicks and flow changes.
			if (_hillClimbManager.CanTakeReward)
			{	
				Target.gameObject.SetActive(false);
			}
		}

		public override void UnMediate()
		{
			Target.ClickedSignal -= OnPlayPanelClick;
			_hillClimbStateFlowManager.OnStateChangedEvent -= OnMainFlowStateChangedCallback;
			base.UnMediate();
		}

        private void OnMainFlowStateChangedCallback(HillClimbFlowStates state)
		{
			// Only a return to Idle refreshes the level text. Other flow states are ignored.
			if (state.Equals(HillClimbFlowStates.Idle))
			{
                UpdateView();    
			}
		}
        
        private void UpdateView()
		{
			Target.SetLevelText((_hillClimbManager.Level + DorbeRo.Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL).ToString());
		}    

		private void OnPlayPanelClick()
		{
            _soundManager.Play(AudioNames.TapButtonSound);
            
			_windowsManager.Open(WindowId.HILL_CLIMB_LEVEL_START, null);
		}
	}
}
