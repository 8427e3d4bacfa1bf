/*
 * Drives the player icon on the hill climb map from the manager's current level. On Mediate, the
 * icon is placed at the last completed point and then listens for flow state changes. When the
 * flow enters Idle, the icon jumps to the point at the current level, playing Fly and then Idle
 * when the jump ends. UnMediate stops listening, aborts any running jump and destroys the icon
 * object before the base cleanup.
 */
using Injection;
using DorbeRo.UI.Windows;

namespace Traveling.HillClimb
{
    public class HillClimbMapPlayerIconMediator : BaseMediatorWithData<HillClimbMapPlayerIconView, 
        HillClimbMapPlayerIconData>
    {
        private const string IdleAnimationName = "Idle";
        
        private const string FlyAnimationName = "Fly";
        
        [Inject]
        private IHillClimbManager _hillClimbManager;
        
        [Inject]
        private IHillClimbStateFlowManager _hillClimbStateFlowManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            PlaceToPoint();
            _hillClimbStateFlowManager.OnStateChangedEvent += AnimateIcon;
        }

        public override void UnMediate()
        {
            _hillClimbStateFlowManager.OnStateChangedEvent -= AnimateIcon;

            // Aborting first keeps the jump's end callback from running on an object that is about
            // to be destroyed.
            Target.AbortJump();
            
            UnityEngine.Object.Destroy(Target.gameObject);
            
            base.UnMediate();
        }

        private void AnimateIcon(HillClimbFlowStates state)
        {   
            // No jump happens at level 0, and none happens when the level is past the last index.
            // With 5 points and level 2, the icon jumps to index 2.
            if (state != HillClimbFlowStates.Idle ||
                _hillClimbManager.Level.Equals(0) || 
                Data.pointsPosition.Length <= _hillClimbManager.Level)
            {
                return;
            }
            
            Jump(Data.pointsPosition[_hillClimbManager.Level]);
            // Plays Fly a second time after Jump has already started it.
            Target.PlayAnimation(FlyAnimationName);
        }

        private void PlaceToPoint()
        {
            // Allows Level to equal Length, because then the index used is Level - 1, which is
            // still valid.
            if (Data.pointsPosition.Length < _hillClimbManager.Level)
            {
                return;
            }
            
            Target.PlayAnimation(IdleAnimationName);
            
            // Level 0 maps to point 0, and any other level maps to the point before it. For
            // example, level 3 places the icon at index 2.
            var level = _hillClimbManager.Level.Equals(0) ? 
                _hillClimbManager.Level :
                _hillClimbManager.Level - 1;
            
            Target.PlaceTo(Data.pointsPosition[level]);
        }
        
        private void Jump(UnityEngine.Vector3 to)
        {
            Target.PlayAnimation(FlyAnimationName);
            Target.Jump(to, () => Target.PlayAnimation(IdleAnimationName));
        }
    }
}
