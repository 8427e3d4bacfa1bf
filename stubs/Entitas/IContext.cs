// Stand-in for Entitas (ECS library): the context interfaces, untyped and typed by entity.
namespace Entitas {

    public interface IContext {
        void DestroyAllEntities();
        void Reset();
    }

    public interface IContext<TEntity> : IContext where TEntity : class, IEntity {
        TEntity CreateEntity();
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }
}
