/*
 * Extends the MVC HUD mediator manager in two ways. Every CHANGE_STATE event of the game state
 * manager drives ChangeState, and each mapped HUD gets a HUDPrefabProvider built from its prefab
 * path and state list.
 */
using Base.Managers;
using MVC;
using MVC.HUD;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;

namespace DorbeRo.Configurations
{
    public class HUDMediatorManager : MVC.HUD.HUDMediatorManager
    {
        public HUDMediatorManager(IMediatorContext context, IStateListener stateListener, IGameStateManager stateManager) : base(context, stateListener)
        {
            stateManager.CHANGE_STATE += StateListenerChange;
        }

        private void StateListenerChange(GameState state)
        {
            ChangeState(state);
        }

        /// <summary>
        /// Unlike the map manager, this passes the state list on, which HUDPrefabProvider needs for
        /// IsContainsState.
        /// </summary>
        protected override IMonoBehaviourTargetPrefabProvider ProviderFatory<TTarget>(string prefabPath, State[] stateList)
        {
            return new HUDPrefabProvider<TTarget>(prefabPath, stateList);
        }
    }
}
