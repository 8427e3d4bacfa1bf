/*
 * Tooltip counterpart of the menu mediator registry: maps mediator and view types to a prefab
 * path, unloads views, and unmaps, remaps or returns mediators.
 */
using MVC.Mediator;
using MVC.Unity;


namespace Base.Managers
{
    public interface ITooltipMediatorManager
    {
        void Map<TMediator, TView>( string prefabPath, IMediatorProvider provider = null ) where TMediator : class where TView : class;

		void UnloadView<TMediator>() where TMediator : class;

        void UnMap<TMediator>() where TMediator : class;

        /// <summary>
        /// This overload takes a System.Type, so it serves types known only at run time.
        /// </summary>
        void UnMap( System.Type type );

        void ReMap( System.Type type );

        object Get( System.Type mediatorType );
    }
}
