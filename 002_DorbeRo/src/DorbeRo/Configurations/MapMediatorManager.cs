/*
 * Mediator manager for the map: it forwards each CHANGE_STATE event of the game state manager to
 * ChangeState and builds a MapPrefabProvider for each mapping.
 */
using Base.Managers;
using MVC;
using MVC.Mediator;
using MVC.Unity;
using UnityEngine;

namespace DorbeRo.Configurations
{
    public class MapMediatorManager : StatePrefabMediatorManager
    {
        public MapMediatorManager(IMediatorContext context, IStateListener stateListener, IGameStateManager stateManager) : base(context, stateListener)
        {
            stateManager.CHANGE_STATE += StateListenerChange;
        }

        private void StateListenerChange(GameState state)
        {
            ChangeState(state);
        }

        protected override IMonoBehaviourTargetPrefabProvider ProviderFatory<TTarget>(string prefabPath, State[] stateList)
        {
            // The state list is dropped here, because MapPrefabProvider takes only the prefab
            // path.
            return new MapPrefabProvider<TTarget>(prefabPath);
        }
    }
}
