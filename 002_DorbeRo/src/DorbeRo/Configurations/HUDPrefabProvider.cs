/*
 * Prefab provider for HUD views that registers itself with its mediator and answers whether the
 * current game state is among the states it was given.
 */
using System.Linq;
using Base.Managers;
using Injection;
using MVC;
using MVC.HUD;
using MVC.Unity;

namespace DorbeRo.Configurations
{
    public sealed class HUDPrefabProvider<T> : MVC.HUD.HUDPrefabProvider<T>, IStatePrefabTargetProvider where T : UnityEngine.MonoBehaviour
    {
        [Inject]
        private IGameStateManager _tbGameStateManager;

        private readonly State[] StateList;

        public HUDPrefabProvider(string prefabPath, State[] stateList) : base(prefabPath)
        {
            StateList = stateList;
        }

        protected override void ProvideStates()
        {
            base.ProvideStates();
            // Runs after the base work, so the mediator can then query IsContainsState on this
            // provider.
            HudMediator.StatePrefabTargetProvider = this;
        }


        /// <summary>
        /// False for a null or empty list; otherwise true if any listed State's Any check accepts
        /// the manager's current state.
        /// </summary>
        public bool IsContainsState { get { return StateList != null && StateList.Any(s => s.Any(_tbGameStateManager.Current)); } }
    }
}
