/*
 * Mediates a single level-goal tile. On Mediate it fills the view's icon, count and done state
 * from the goal data, and UpdateData refreshes only the count and done state. A static-blocker
 * goal also loads a butterfly prefab asynchronously and wraps it in an inner mediator, which is
 * placed into the view's inner slot. Drop-type goals swap the icon for one taken from the map
 * point currently selected in the match-2 bridge. UnMediate releases the inner mediator before the
 * base teardown.
 */
using Base.UI.Components.Services.Icon;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Icon;
using Injection;
using Managers.Map;
using Traveling.Managers.Map;
using DorbeRo.VO;
using DorbeRo.Managers;
using Match2.Data;
using Match2.Services;
using Managers;

namespace DorbeRo.UI.Windows
{
    public class TargetElementMediator : BaseMediatorWithData<TargetElementView, TargetElementDataVO>
    {
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager = null;
        [Inject]
        private IIconService _iconService = null;
        [Inject]
        private IMapProgressManager _mapProgressManager = null;
        [Inject]
        private IMatch2Bridge _match2Bridge = null;

        /// <summary>
        /// Set only when the butterfly prefab finishes loading, so it is null for other goal types
        /// and until that callback runs.
        /// </summary>
        private MVC.Mediator.IMediator _innerMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // Runs after base.Mediate so that Data and Target are already assigned.
            InitializeView();
        }

        public override void UnMediate()
        {
            if (_innerMediator != null)
                _innerMediator.UnMediate();

            base.UnMediate();
        }

        public override void UpdateData(object value)
        {
            base.UpdateData(value);
            UpdateView();
        }

        /// <summary>
        /// Builds a new GoalInfo on each read, pairing this tile's GameObject with its goal data.
        /// </summary>
        public GoalInfo GetGoalInfo
        {
            get
            {
                return new GoalInfo()
                {
                    obj = Target.gameObject,
                    LevelGoalInfo = Data.GoalVO
                };
            }
        }
        
        private void InitializeView()
        {
            Target.SetIcon(Data.GoalVO.SpriteGoal);
            Target.SetCountText(Data.DisplayCount.ToString());
            Target.SetIsDone(Data.IsDone);

            if(Data.GoalVO.Type == ElementTypes.StaticBlocker)
            {
                _loadPrefabHelpManager.LoadPrefab("IMAGE - BUTTERFLY", SetButterflyInner, MVC.Unity.PrefabPriority.Normal);
                // The scale is set at once, without waiting for the prefab load to finish.
                Target.SetScale(new UnityEngine.Vector2(1.1f, 1.07f));
            }

            if(Data.GoalVO.Type == ElementTypes.DropElement || Data.GoalVO.Type == ElementTypes.BigDropElement)
            {
                MapPointProgress point = _mapProgressManager.GetPoint(_match2Bridge.Match2SelectedIndex);
                // Assigns an async sprite, overriding the SpriteGoal icon set above for both drop
                // element types.
                Target.SpriteIcon.AsyncSprite = _iconService.GetCactusItemIcon(point);
            }
        }

        private void UpdateView()
        {
            Target.SetCountText(Data.DisplayCount.ToString());
            Target.SetIsDone(Data.IsDone);
        }

        private void SetButterflyInner(MVC.Unity.PrefabResult result)
        {
            OnInnerLoaded<ButterflyInnerMediator, ButterflyInnerView>(result);
        }

        private void OnInnerLoaded<TMediator, TView>(MVC.Unity.PrefabResult result)
            where TMediator : MVC.Mediator.IMediator
            where TView: UnityEngine.MonoBehaviour
        {
            // InitView receives Target.SetInner to place the loaded object, and its returned
            // mediator is kept for UnMediate.
            _innerMediator = _loadPrefabHelpManager.InitView<TMediator, TView>(result, Target.SetInner);
        }
    }
}
