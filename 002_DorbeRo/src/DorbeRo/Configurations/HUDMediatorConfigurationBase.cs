/*
 * Base for HUD configurations: subclasses implement Config and register mappings through Map,
 * which forwards every argument unchanged to the injected HUD mediator manager.
 */
using Injection;
using MVC;
using MVC.Configurations;
using MVC.HUD;
using MVC.Unity;
using UnityEngine;

namespace DorbeRo.Configurations
{
    public abstract class HUDMediatorConfigurationBase : IConfigurable
    {
        [Inject]
        private HUDMediatorManager _mediatorManager;

        public abstract void Config(Context.IContext context);

        /// <summary>
        /// Usable only after injection has filled _mediatorManager. The type parameter named
        /// IHUDMediator must be a class implementing IHUDMediator&lt;TTarget&gt; for a
        /// MonoBehaviour view type.
        /// </summary>
        protected void Map<IHUDMediator, TTarget>(string prefabPath, StateAction stateAction, State[] states, State[] unloadStates)
            where IHUDMediator : class, IHUDMediator<TTarget>
            where TTarget : MonoBehaviour
        {
            _mediatorManager.Map<IHUDMediator, TTarget>(prefabPath, stateAction, states, unloadStates);
        }
    }
}
