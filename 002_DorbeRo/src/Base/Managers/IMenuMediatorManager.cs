/*
 * Registry that binds mediator and view types to a prefab path, unloads views, and unmaps or
 * remaps mediators.
 */
namespace Base.Managers
{
    public interface IMenuMediatorManager
    {
        /// <summary>
        /// Both type arguments must be reference types, and the provider defaults to null when
        /// omitted.
        /// </summary>
        void Map<TMediator, TView>( string prefabPath, MVC.Mediator.IMediatorProvider provider = null ) where TMediator : class where TView : class;

        void UnloadView<TMediator>() where TMediator : class;
        
        void UnMap<TMediator>() where TMediator : class;
        
        void ReMap( System.Type type );
    
		object Get( System.Type mediatorType );
    }
}
